/*
 * Startup checks and small helpers for a Windows program. run_ini.if_add_file makes the program
 * folder the working directory and creates the data folder. It then runs ini_Load's checks before
 * Config.Open_ini and SqlLiteHelper.Info, so the relative paths used here resolve against the
 * program folder. ini_Load ends the process if the program runs from the temp folder, if a second
 * copy of the same executable is running, or if a required file is missing. PingHelp turns one
 * ping into short text, Msg appends lines to a daily log file, and two plain classes hold four
 * string properties each.
 */
using System;
using System.Windows.Forms;

namespace Shellx
{
    /// <summary>
    /// Holds only string properties with no checks, so any text, including null, can be stored.
    /// </summary>
    public class listView_list_Item
    {
        public string list { get; set; }
        public string px { get; set; }
        public string id { get; set; }
        public string top { get; set; }

    }

    public class listView_group_Item
    {
        public string fz { get; set; }
        public string sl { get; set; }
        public string id { get; set; }
        public string top { get; set; }
    }


    public class PingHelp
    {
        public static string PingHost(string host)
        {
            string str = "--";
            using System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            // Send blocks until a reply arrives or the default timeout passes; a host name that
            // cannot be resolved throws instead of returning a status.
            System.Net.NetworkInformation.PingReply reply = ping.Send(host); //执行ping命令返回结果

            if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
            {
                // On success the result is the reply's TTL as text, such as "64", not the
                // round-trip time. IPv6 replies carry no options, so they keep "--".
                if (reply.Options != null)
                    str = string.Format("{0}", reply.Options.Ttl);
            }
            else if (reply.Status == System.Net.NetworkInformation.IPStatus.TimedOut)
            {
                // Timeout and other failures read their text from the running WPF application's
                // resources, so Application.Current must exist and each key must hold a string.
                str = (string)System.Windows.Application.Current.FindResource("ping_over");
            }
            else
                str = (string)System.Windows.Application.Current.FindResource("ping_err");

            return str;
        }

    }

    class run_ini
    {
        

        public static void if_add_file()
        {
            // The program's own folder is the working directory, wherever it was started from.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            if (!System.IO.Directory.Exists("data"))
            {
                System.IO.Directory.CreateDirectory("data");
            }

            // Runs after the folder setup so that Config and the SQLite helper start only once
            // every check has passed.
            ini_Load();
            Config.Open_ini();
            SqlLiteHelper.Info();
        }



        private static void ini_Load()
        {
            // The comparison ignores case, and the temp path ends with a separator, so any folder
            // inside temp matches.
            if (System.Windows.Forms.Application.StartupPath.StartsWith(System.IO.Path.GetTempPath(), 

                StringComparison.OrdinalIgnoreCase))
            {

                System.Windows.Forms.MessageBox.Show("软件目前在系统临时文件夹中运行，软件数据将无法正常保存。\r\n如果您是在压缩软件中直接运行的软件，请先将软件从压缩包中全部解压缩后再运行。");
                Environment.Exit(1);
                return;
            }


            // The list includes this process itself, so a count of 1 means it is the only copy.
            int count = 0;   // 进程数量
            // 获取程序应用名称
            string processName =  
                System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            // 根据应用程序名称查询
            System.Diagnostics.Process[] myProcesses = 
                System.Diagnostics.Process.GetProcessesByName(processName);
            //遍历当前已经打开的所有同名应用程序 
            foreach (System.Diagnostics.Process sTemp in myProcesses)
            {
                //根据具体应用程序的路径来判断是否已经打开。
                if (sTemp.MainModule.FileName == Application.ExecutablePath)
                {
                    count++;
                }
            }
            // Two copies started from the same path give a count of 2 and the new one exits; a
            // copy started from another folder has a different path and does not count.
            if (count > 1)
            {

                System.Windows.Forms.MessageBox.Show("应用程序已经在运行中...");
                Environment.Exit(1);
                return;
            }
            // Paths are relative to the working directory, the program's folder. Only the first
            // missing file is reported before exiting.
            string path = "AxInterop.MSTSCLib.dll";
            if (!System.IO.File.Exists(path))
            {

                System.Windows.Forms.MessageBox.Show("AxInterop.MSTSCLib.dll" +
                   "    文件丢失");  Environment.Exit(1);  return;
            }

            path = "Interop.MSTSCLib.dll";
            if (!System.IO.File.Exists(path))
            {
              
                System.Windows.Forms.MessageBox.Show("Interop.MSTSCLib.dll" +
                   "    文件丢失");   Environment.Exit(1); return;
            }

            path = "SQLite.Interop.dll";
            if (!System.IO.File.Exists(path))
            {
                System.Windows.Forms.MessageBox.Show("SQLite.Interop.dll" +
                    "    文件丢失");    Environment.Exit(1);
                return;
            }

            path = "qqwry.dat";
            if (!System.IO.File.Exists(path))
            {
                System.Windows.Forms.MessageBox.Show("qqwry.dat" +
                    "    文件丢失");
                Environment.Exit(1);
                return;
            }
        }

    }

    public class Msg
    {
        public static void add(string name, string data)

        {
            // The same line goes to the trace listeners and to the file.
            System.Diagnostics.Trace.WriteLine(name + "---" + data);

            // A new file starts each day, named by the local date plus "_err.txt", in the working
            // directory.
            string str_path = string.Format("{0}_err.txt", System.DateTime.Now.ToString("yyyy-MM-dd"));

            // Append mode creates the file when it is missing and otherwise adds to its end.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(str_path, true);
           
                writer.WriteLine(name + "---" + data);
           
            writer.Close();

        }

    }
}
