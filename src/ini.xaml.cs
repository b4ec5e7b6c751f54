using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using Shellx.Tool;

namespace Shellx
{
    /// <summary>
    /// Settings: the language, the groups (table fz) and the list-view columns (table list).
    /// </summary>
    public partial class ini : Window
    {
        public enum SoftwareLanguage
        {
            Chinese,
            English
        }

        public ini()
        {
            InitializeComponent();
            // The handler is attached after the current language is shown, so showing it
            // changes nothing.
            cmbLanguage.SelectedIndex = Properties.Settings.Default.Language == "znch" ? 0 : 1;
            cmbLanguage.SelectionChanged += cmbLanguage_SelectionChanged;
            load_fz();
            load_list();
        }

        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeLanguageHelper.ChangeLanguage(cmbLanguage.SelectedIndex == 0 ? SoftwareLanguage.Chinese : SoftwareLanguage.English);
            load_list();
        }

        private void message(string key)
        {
            CommonSettings.WinMessage((string)FindResource(key), (string)FindResource("msg_caption"));
        }

        #region 分组
        private void load_fz()
        {
            string err = "";
            DataTable table = SqlLiteHelper.GetDataTable(out err,
                "select id, name, top, (select count(*) from shell where shell.fz = cast(fz.id as text)) from fz order by top asc");
            List<listView_group_Item> items = new List<listView_group_Item>();
            foreach (DataRow row in table.Rows)
            {
                items.Add(new listView_group_Item { id = row[0].ToString(), fz = row[1].ToString(), top = row[2].ToString(), sl = row[3].ToString() });
            }
            listView_group.ItemsSource = items;
        }

        private listView_group_Item selected_fz()
        {
            return listView_group.SelectedItem as listView_group_Item;
        }

        private void listView_group_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selected_fz() != null)
            {
                txtGroup.Text = selected_fz().fz;
            }
        }

        private void btnGroupAdd_Click(object sender, RoutedEventArgs e)
        {
            if (txtGroup.Text.Trim() == "")
            {
                message("ini_group_null");
                return;
            }
            string err = "";
            SqlLiteHelper.UpdateData(out err, "insert into fz (name, top) values (@name, (select ifnull(max(top), 0) + 1 from fz))",
                new SQLiteParameter("@name", txtGroup.Text.Trim()));
            load_fz();
        }

        private void btnGroupRename_Click(object sender, RoutedEventArgs e)
        {
            if (selected_fz() == null)
            {
                return;
            }
            if (txtGroup.Text.Trim() == "")
            {
                message("ini_group_null");
                return;
            }
            string err = "";
            SqlLiteHelper.UpdateData(out err, "update fz set name=@name where id=@id",
                new SQLiteParameter("@name", txtGroup.Text.Trim()), new SQLiteParameter("@id", selected_fz().id));
            load_fz();
        }

        private void btnGroupDelete_Click(object sender, RoutedEventArgs e)
        {
            if (selected_fz() == null)
            {
                return;
            }
            string err = "";
            SqlLiteHelper.UpdateData(out err, "delete from fz where id=@id", new SQLiteParameter("@id", selected_fz().id));
            load_fz();
        }

        private void btnGroupUp_Click(object sender, RoutedEventArgs e)
        {
            move(listView_group, -1, "fz", "id", load_fz);
        }

        private void btnGroupDown_Click(object sender, RoutedEventArgs e)
        {
            move(listView_group, 1, "fz", "id", load_fz);
        }
        #endregion

        #region 列表列
        private void load_list()
        {
            string err = "";
            DataTable table = SqlLiteHelper.GetDataTable(out err, "select * from list order by top asc");
            // The header in the current language: column 2 under Chinese, column 1 otherwise.
            int header = Properties.Settings.Default.Language == "znch" ? 2 : 1;
            List<listView_list_Item> items = new List<listView_list_Item>();
            foreach (DataRow row in table.Rows)
            {
                items.Add(new listView_list_Item { id = row[0].ToString(), list = row[header].ToString(), px = row[3].ToString(), top = row[4].ToString() });
            }
            listView_list.ItemsSource = items;
        }

        private void listView_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            listView_list_Item item = listView_list.SelectedItem as listView_list_Item;
            if (item != null)
            {
                txtWidth.Text = item.px;
            }
        }

        private void btnWidth_Click(object sender, RoutedEventArgs e)
        {
            listView_list_Item item = listView_list.SelectedItem as listView_list_Item;
            if (item == null)
            {
                return;
            }
            int px;
            if (!int.TryParse(txtWidth.Text.Trim(), out px))
            {
                message("ini_width_err");
                return;
            }
            string err = "";
            SqlLiteHelper.UpdateData(out err, "update list set px=@px where i=@i", new SQLiteParameter("@px", px), new SQLiteParameter("@i", item.id));
            load_list();
        }

        private void btnListUp_Click(object sender, RoutedEventArgs e)
        {
            move(listView_list, -1, "list", "i", load_list);
        }

        private void btnListDown_Click(object sender, RoutedEventArgs e)
        {
            move(listView_list, 1, "list", "i", load_list);
        }
        #endregion

        /// <summary>
        /// Moves the selected row of a list one place by exchanging its sort position (top) with
        /// its neighbour's in the table, whose rows are keyed by the column key.
        /// </summary>
        private static void move(ListView view, int step, string table, string key, Action load)
        {
            int at = view.SelectedIndex;
            if (at < 0 || at + step < 0 || at + step >= view.Items.Count)
            {
                return;
            }
            dynamic item = view.Items[at];
            dynamic other = view.Items[at + step];
            string err = "";
            string sql = string.Format("update {0} set top=@top where {1}=@id", table, key);
            SqlLiteHelper.UpdateData(out err, sql, new SQLiteParameter("@top", (string)other.top), new SQLiteParameter("@id", (string)item.id));
            SqlLiteHelper.UpdateData(out err, sql, new SQLiteParameter("@top", (string)item.top), new SQLiteParameter("@id", (string)other.id));
            load();
            view.SelectedIndex = at + step;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
