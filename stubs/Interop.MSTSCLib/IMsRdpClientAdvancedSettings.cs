// Stand-in for the Remote Desktop ActiveX control's interop assembly (Interop.MSTSCLib.dll, made on
// Windows from mstscax.dll). It holds only the members that the session window calls; the real
// assembly replaces it unchanged.
namespace MSTSCLib
{
    /// <summary>
    /// The connection settings that the session window sets.
    /// </summary>
    public interface IMsRdpClientAdvancedSettings
    {
        int RDPPort { get; set; }
        string ClearTextPassword { get; set; }
    }
}
