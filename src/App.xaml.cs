using System.Windows;

namespace Shellx
{
    public partial class App : Application
    {
        /// <summary>
        /// The data folder, the start checks, the settings and the database come before the main
        /// window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            run_ini.if_add_file();
            base.OnStartup(e);
        }
    }
}
