using System.Collections.Generic;
using System.IO;

namespace Shellx
{
    /// <summary>
    /// Settings kept in data/config.ini as key=value lines. Each setter stores its value and
    /// writes the file at once.
    /// </summary>
    public static partial class Config
    {
        private const string ini_path = "data/config.ini";

        public static string ini_ping_run = "1";
        public static string ini_ping_color = "1";
        public static string ini_list_run = "0";
        public static string ini_list_index = "2";
        public static string ini_fz = "0";
        public static string ini_Color = "1";

        public static void Open_ini()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(ini_path))
            {
                foreach (string line in File.ReadAllLines(ini_path))
                {
                    int at = line.IndexOf('=');
                    if (at > 0)
                    {
                        values[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
                    }
                }
            }
            ini_ping_run = Read(values, "ping_run", "1");
            ini_ping_color = Read(values, "ping_color", "1");
            ini_list_run = Read(values, "list_run", "0");
            ini_list_index = Read(values, "list_index", "2");
            ini_fz = Read(values, "fz", "0");
            ini_Color = Read(values, "Color", "1");
        }

        private static string Read(Dictionary<string, string> values, string key, string fallback)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : fallback;
        }

        public static void Set_list_run(string value)
        {
            ini_list_run = value;
            Save();
        }

        public static void Set_list_index(string value)
        {
            ini_list_index = value;
            Save();
        }

        public static void Set_Color(string value)
        {
            ini_Color = value;
            Save();
        }

        public static void Set_fz(string value)
        {
            ini_fz = value;
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(ini_path, new string[]
            {
                "ping_run=" + ini_ping_run,
                "ping_color=" + ini_ping_color,
                "list_run=" + ini_list_run,
                "list_index=" + ini_list_index,
                "fz=" + ini_fz,
                "Color=" + ini_Color
            });
        }
    }
}
