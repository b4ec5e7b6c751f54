using System;
using System.Collections.Generic;
using System.Windows;
using AxMSTSCLib;

namespace Shellx
{
    public static partial class Config
    {
        /// <summary>
        /// The open remote-desktop session windows.
        /// </summary>
        public static List<link> host_list = new List<link>();
    }

    /// <summary>
    /// A remote-desktop session window, hosting the Remote Desktop control.
    /// </summary>
    public partial class link : Window
    {
        private readonly AxMsRdpClient7NotSafeForScripting rdp = new AxMsRdpClient7NotSafeForScripting();
        private readonly System.Drawing.Size form_size;
        private string shell_id = "";
        /// <summary>
        /// Address (address or address:port), user, password, display name, remark.
        /// </summary>
        private string[] server;

        public link()
        {
            InitializeComponent();
            formsHost.Child = rdp;
            form_size = new System.Drawing.Size((int)Width, (int)Height);
        }

        public void Server_Ini(string[] value)
        {
            server = value;
            Title = value[3];
        }

        /// <summary>
        /// The control can be set up only once it is shown, so the connection starts here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string[] address = server[0].Split(':');
            int port;
            rdp.Server = address[0];
            if (address.Length > 1 && int.TryParse(address[1], out port))
            {
                rdp.AdvancedSettings2.RDPPort = port;
            }
            rdp.UserName = server[1];
            rdp.AdvancedSettings2.ClearTextPassword = server[2];
            rdp.Connect();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            formsHost.Dispose();
            Config.host_list.Remove(this);
        }

        public void send_shell_id(string id)
        {
            shell_id = id;
        }

        public string get_shell_id()
        {
            return shell_id;
        }

        public void form_Location(System.Drawing.Point point)
        {
            Left = point.X;
            Top = point.Y;
        }

        public System.Drawing.Size get_form_size()
        {
            return form_size;
        }

        public void form_Size(System.Drawing.Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public static System.Drawing.Rectangle get_Bounds()
        {
            return System.Windows.Forms.Screen.PrimaryScreen.Bounds;
        }

        public static System.Drawing.Rectangle get_WorkingArea(System.Drawing.Rectangle rect)
        {
            return System.Windows.Forms.Screen.GetWorkingArea(rect);
        }

        /// <summary>
        /// Cascades the windows inside the area, each 40 px right of and below the last, starting
        /// again at the top left when one would leave the area.
        /// </summary>
        public static void list_form_window(System.Drawing.Rectangle area, link[] windows)
        {
            int x = area.Left;
            int y = area.Top;
            foreach (link window in windows)
            {
                if (x + window.Width > area.Right || y + window.Height > area.Bottom)
                {
                    x = area.Left;
                    y = area.Top;
                }
                window.Left = x;
                window.Top = y;
                x += 40;
                y += 40;
            }
        }

        /// <summary>
        /// Tiles the windows in a grid that fills the area. Returns false, moving nothing, when a
        /// cell would be smaller than 320 x 240.
        /// </summary>
        public static bool list_form_Tile(System.Drawing.Rectangle area, link[] windows)
        {
            int columns = (int)Math.Ceiling(Math.Sqrt(windows.Length));
            int rows = (int)Math.Ceiling(windows.Length / (double)columns);
            int width = area.Width / columns;
            int height = area.Height / rows;
            if (width < 320 || height < 240)
            {
                return false;
            }
            for (int i = 0; i < windows.Length; i++)
            {
                windows[i].Left = area.Left + i % columns * width;
                windows[i].Top = area.Top + i / columns * height;
                windows[i].Width = width;
                windows[i].Height = height;
            }
            return true;
        }
    }
}
