using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace Shellx
{
    /// <summary>
    /// One row of the shell table: a server and how to log on to it.
    /// </summary>
    public class server_config
    {
        public string id = "";
        public string ip = "";
        public string user = "";
        public string password = "";
        public string name = "";
        public string bz = "";
        public string top = "";

        /// <summary>
        /// The server with that id, or one whose id is "" when there is none.
        /// </summary>
        public static server_config find_id_data(string id)
        {
            string err = "";
            DataTable table = SqlLiteHelper.GetDataTable(out err, "select * from shell where id=@id", new SQLiteParameter("@id", id));
            server_config server = new server_config();
            if (table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];
                server.id = row[0].ToString();
                server.ip = row[1].ToString();
                server.password = row[2].ToString();
                server.user = row[3].ToString();
                server.name = row[5].ToString();
                server.bz = row[6].ToString();
                server.top = row[11].ToString();
            }
            return server;
        }

        /// <summary>
        /// True for a dotted IPv4 address such as 192.168.1.10, false for host names.
        /// </summary>
        public static bool IsServerAddress(string ip)
        {
            Match match = Regex.Match(ip ?? "", @"\A(\d{1,3})\.(\d{1,3})\.(\d{1,3})\.(\d{1,3})\z");
            if (!match.Success)
            {
                return false;
            }
            for (int i = 1; i <= 4; i++)
            {
                if (int.Parse(match.Groups[i].Value) > 255)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the server after the last one, with no group and no mark, and sets its new id.
        /// </summary>
        public string insert(out string err)
        {
            DataTable table = SqlLiteHelper.GetDataTable(out err,
                "insert into shell (ip, password, user, name, bz, fz, Color, top) values (@ip, @password, @user, @name, @bz, '', '', (select ifnull(max(top), 0) + 1 from shell)); select last_insert_rowid()",
                Parameters());
            if (err == "" && table.Rows.Count > 0)
            {
                id = table.Rows[0][0].ToString();
            }
            return id;
        }

        public int update(out string err)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>(Parameters()) { new SQLiteParameter("@id", id) };
            return SqlLiteHelper.UpdateData(out err,
                "update shell set ip=@ip, password=@password, user=@user, name=@name, bz=@bz where id=@id", parameters.ToArray());
        }

        private SQLiteParameter[] Parameters()
        {
            return new SQLiteParameter[]
            {
                new SQLiteParameter("@ip", ip), new SQLiteParameter("@password", password),
                new SQLiteParameter("@user", user), new SQLiteParameter("@name", name), new SQLiteParameter("@bz", bz)
            };
        }
    }
}
