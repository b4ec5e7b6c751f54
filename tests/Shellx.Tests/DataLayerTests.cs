/*
 * Tests for the SQLite helper, the server record and the ini settings, each run in a throwaway
 * working directory. WorkingDirectoryTest makes a temp folder holding a data subfolder and a copy
 * of qqwry.dat, makes it the current directory, and on dispose restores the old directory and
 * deletes the folder. The database tests call SqlLiteHelper.Info first and then read rows through
 * GetDataTable, which reports failures through an out string that is empty on success. The config
 * tests check the defaults and that saved values come back after a reopen.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace Shellx.Tests
{
    /// <summary>
    /// Runs each test in a new empty working directory with a data folder and qqwry.dat, as the
    /// program's start leaves it.
    /// </summary>
    [Collection("working directory")]
    public abstract class WorkingDirectoryTest : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory in use
        /// before the switch below.
        /// </summary>
        private readonly string previous = Directory.GetCurrentDirectory();
        private readonly string folder;

        protected WorkingDirectoryTest()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every test gets its own
            // folder name.
            folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            // qqwry.dat must be deployed next to the test assembly; File.Copy throws if it is
            // missing, which fails the test before it runs.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "qqwry.dat"), Path.Combine(folder, "qqwry.dat"));
            // Switched last so that relative paths such as "data" resolve inside the new folder.
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // Restored first so the folder is no longer the process's current directory when it is
            // deleted.
            Directory.SetCurrentDirectory(previous);
            // The recursive delete also removes the database and ini files the test created.
            Directory.Delete(folder, true);
        }
    }

    public class DatabaseTests : WorkingDirectoryTest
    {
        /// <summary>
        /// Asserting an empty error text makes any SQL failure fail the test at the query that
        /// caused it.
        /// </summary>
        private static DataTable Query(string sql)
        {
            string err;
            DataTable table = SqlLiteHelper.GetDataTable(out err, sql);
            Assert.Equal("", err);
            return table;
        }

        [Fact]
        public void Info_creates_the_tables_and_seeds_the_list_columns_once()
        {
            SqlLiteHelper.Info();
            // The second call must not seed the list again: the count below stays 6, not 12.
            SqlLiteHelper.Info();

            Assert.Equal(0, Query("select * from shell").Rows.Count);
            Assert.Equal(0, Query("select * from fz").Rows.Count);
            DataTable list = Query("SELECT* FROM list order by top asc");
            Assert.Equal(6, list.Rows.Count);
            Assert.Equal("Name", list.Rows[0][1].ToString());
            Assert.Equal("Location", list.Rows[5][1].ToString());
            foreach (DataRow row in list.Rows)
            {
                Assert.True(Convert.ToInt32(row[3].ToString()) > 0);
            }
            Assert.NotNull(SqlLiteHelper.qq);
        }

        [Fact]
        public void A_server_is_added_read_back_ordered_and_updated()
        {
            SqlLiteHelper.Info();
            // The apostrophe in the password checks that quoting survives a write and a read; the
            // ip carries a port.
            server_config first = new server_config { ip = "10.0.0.5:3390", user = "admin", password = "p'w", name = "Web", bz = "rack 1" };
            string err;
            string id = first.insert(out err);
            Assert.Equal("", err);
            // Leaves password and bz unset, checking that a sparse record still inserts.
            server_config second = new server_config { ip = "db.local", user = "root", name = "Db" };
            second.insert(out err);

            server_config found = server_config.find_id_data(id);
            Assert.Equal(id, found.id);
            Assert.Equal("10.0.0.5:3390", found.ip);
            Assert.Equal("p'w", found.password);
            Assert.Equal("admin", found.user);
            Assert.Equal("Web", found.name);
            Assert.Equal("rack 1", found.bz);

            // Ordering by top puts the first insert first.
            DataTable shell = Query("select * from shell order by top asc");
            Assert.Equal(2, shell.Rows.Count);
            Assert.Equal(id, shell.Rows[0][0].ToString());
            Assert.Equal("admin", shell.Rows[0][3].ToString());
            Assert.Equal("Web", shell.Rows[0][5].ToString());
            Assert.Equal("rack 1", shell.Rows[0][6].ToString());
            Assert.Equal("", shell.Rows[0][9].ToString());
            Assert.Equal("", shell.Rows[0][10].ToString());
            Assert.Equal(second.id, shell.Rows[1][0].ToString());

            found.name = "Web 2";
            found.ip = "10.0.0.6";
            found.update(out err);
            Assert.Equal("", err);
            server_config updated = server_config.find_id_data(id);
            Assert.Equal("Web 2", updated.name);
            Assert.Equal("10.0.0.6", updated.ip);

            // An unknown id gives a record with an empty id, not null.
            Assert.Equal("", server_config.find_id_data("999").id);
        }

        [Fact]
        public void Bad_sql_gives_an_error_text_and_does_not_throw()
        {
            SqlLiteHelper.Info();
            string err;
            DataTable table = SqlLiteHelper.GetDataTable(out err, "select * from nowhere");
            Assert.NotEqual("", err);
            // A failed query still returns a table object, with no rows, rather than null.
            Assert.Equal(0, table.Rows.Count);
            SqlLiteHelper.UpdateData(out err, "update nowhere set x=1");
            Assert.NotEqual("", err);
        }
    }

    public class ConfigTests : WorkingDirectoryTest
    {
        [Fact]
        public void Without_a_file_the_defaults_are_read()
        {
            Config.Open_ini();
            Assert.Equal(new[] { "1", "1", "0", "2", "0", "1" },
                new[] { Config.ini_ping_run, Config.ini_ping_color, Config.ini_list_run, Config.ini_list_index, Config.ini_fz, Config.ini_Color });
        }

        [Fact]
        public void A_value_set_is_read_back_by_a_fresh_open()
        {
            Config.Open_ini();
            Config.Set_list_run("1");
            Config.Set_list_index("3");
            Config.Set_fz("1");
            Config.Set_Color("0");
            // Clearing the statics means the check below passes only if Open_ini really reloads
            // the values from the file.
            Config.ini_list_run = Config.ini_list_index = Config.ini_fz = Config.ini_Color = "";

            Config.Open_ini();
            Assert.Equal(new[] { "1", "3", "1", "0" },
                new[] { Config.ini_list_run, Config.ini_list_index, Config.ini_fz, Config.ini_Color });
        }
    }
}
