using System;
using System.Data;
using System.Data.SQLite;

namespace Shellx
{
    /// <summary>
    /// The database data/server.db, in the working directory. Every call opens its own
    /// connection and reports failure through err ("" on success) instead of throwing.
    /// </summary>
    public class SqlLiteHelper
    {
        private const string connection_text = "Data Source=data/server.db";

        /// <summary>
        /// The IP location database qqwry.dat, opened by Info.
        /// </summary>
        public static QQWry qq;

        /// <summary>
        /// Creates the tables that are missing, seeds the list columns once and opens qqwry.dat.
        /// </summary>
        public static void Info()
        {
            string err = "";
            UpdateData(out err, "CREATE TABLE IF NOT EXISTS shell (id INTEGER PRIMARY KEY AUTOINCREMENT, ip TEXT, password TEXT, user TEXT, brand TEXT, name TEXT, bz TEXT, num TEXT, num_two TEXT, fz TEXT, Color TEXT, top INTEGER)");
            UpdateData(out err, "CREATE TABLE IF NOT EXISTS fz (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, top INTEGER)");
            UpdateData(out err, "CREATE TABLE IF NOT EXISTS list (i INTEGER PRIMARY KEY, EN TEXT, Property TEXT, px INTEGER, top INTEGER)");
            string[,] columns =
            {
                { "Name", "名称", "150" }, { "Address", "地址", "150" }, { "User", "用户", "100" },
                { "Remark", "备注", "150" }, { "Ping", "延迟", "80" }, { "Location", "位置", "150" }
            };
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                UpdateData(out err, "INSERT OR IGNORE INTO list (i, EN, Property, px, top) VALUES (@i, @en, @property, @px, @i)",
                    new SQLiteParameter("@i", i + 1), new SQLiteParameter("@en", columns[i, 0]),
                    new SQLiteParameter("@property", columns[i, 1]), new SQLiteParameter("@px", columns[i, 2]));
            }
            qq = new QQWry("qqwry.dat");
        }

        public static DataTable GetDataTable(out string err, string sql, params SQLiteParameter[] parameters)
        {
            err = "";
            DataTable table = new DataTable();
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connection_text))
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.AddRange(parameters);
                    new SQLiteDataAdapter(command).Fill(table);
                }
            }
            catch (Exception e)
            {
                err = e.Message;
                table = new DataTable();
            }
            return table;
        }

        /// <summary>
        /// Runs a statement and returns the number of rows it changed, -1 on failure.
        /// </summary>
        public static int UpdateData(out string err, string sql, params SQLiteParameter[] parameters)
        {
            err = "";
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connection_text))
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.AddRange(parameters);
                    connection.Open();
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                err = e.Message;
                return -1;
            }
        }
    }
}
