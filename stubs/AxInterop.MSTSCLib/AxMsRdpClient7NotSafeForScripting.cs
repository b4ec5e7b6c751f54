// Stand-in for the Remote Desktop ActiveX control's Windows Forms wrapper (AxInterop.MSTSCLib.dll,
// made on Windows from mstscax.dll). A plain Windows Forms control that shows what it was asked to
// connect to; it holds only the members that the session window calls, and the real assembly
// replaces it unchanged.
using System.Drawing;
using System.Windows.Forms;
using MSTSCLib;

namespace AxMSTSCLib
{
    public class AxMsRdpClient7NotSafeForScripting : Label
    {
        private readonly Settings settings = new Settings();

        public AxMsRdpClient7NotSafeForScripting()
        {
            TextAlign = ContentAlignment.MiddleCenter;
        }

        public string Server { get; set; }

        public string UserName { get; set; }

        public IMsRdpClientAdvancedSettings AdvancedSettings2
        {
            get { return settings; }
        }

        public void Connect()
        {
            Text = string.Format("{0}@{1}:{2}", UserName, Server, settings.RDPPort);
        }

        private class Settings : IMsRdpClientAdvancedSettings
        {
            public int RDPPort { get; set; } = 3389;
            public string ClearTextPassword { get; set; }
        }
    }
}
