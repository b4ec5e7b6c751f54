using System;
using System.Reflection;

namespace Shellx
{
    public class Info
    {
        /// <summary>
        /// Writes the program's version, the OS version and the machine name to the day's log.
        /// </summary>
        public static void exec()
        {
            Msg.add("Info", string.Format("version {0}, os {1}, machine {2}",
                Assembly.GetExecutingAssembly().GetName().Version, Environment.OSVersion, Environment.MachineName));
        }
    }
}
