/*
 * A WPF user control that lists ComputerMessage items in a ListView with toolbar submenus, and
 * passes its button, menu and list events to static methods of MainWindow. Static events connect
 * static callers to instances: the constructor subscribes the instance's handlers through
 * Execute_ini, the static _Exec methods raise the events, and Execute_remove unsubscribes them.
 * The constructor then sizes the grid columns from the SQLite table list and builds the mark,
 * group and style submenus. Each submenu item carries a Name and a DataContext string, and the
 * item reaches the MainWindow click handlers as sender.
 */
using Shellx.Model;
using Shellx.Tool;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Shellx.View.control
{
    /// <summary>
    /// ShowListView.xaml interaction logic
    /// </summary>
    public partial class ShowListView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Static events shared by every instance; each constructed view adds its handlers here, and
        /// MainWindow removes those of the view it replaces, so an _Exec call reaches the current view.
        /// </summary>
        public static event Execute_btnMark_add menu_btnMark_add;
        public static event Execute_btnGroup_add menu_btnGroup_add;
        public static event Execute_btnStyle_add menu_btnStyle_add;
        public static event Execute_btnconnect menu_btnconnect;
        public static event Execute_btnEdit menu_btnEdit;
        public static event Execute_btnDelete menu_btnDelete;
        public static event Execute_btnMark menu_btnMark;
        public static event Execute_btnGroup menu_btnGroup;
        public static event Execute_btnUp menu_btnUp;
        public static event Execute_btnDown menu_btnDown;
        /// <summary>
        /// Called once from the constructor, so each instance adds exactly one handler per static
        /// event. The static events hold a reference to this instance, so it stays reachable and
        /// answers every _Exec call until Execute_remove runs.
        /// </summary>
        private void Execute_ini()
        {
            ShowListView.menu_btnMark_add += new Execute_btnMark_add(btnMark_add);
            ShowListView.menu_btnGroup_add += new Execute_btnGroup_add(btnGroup_add);
            ShowListView.menu_btnStyle_add += new Execute_btnStyle_add(btnStyle_add);
            ShowListView.menu_btnconnect += new Execute_btnconnect(btnconnect_IsEnabled);
            ShowListView.menu_btnEdit += new Execute_btnEdit(btnEdit_IsEnabled);
            ShowListView.menu_btnDelete += new Execute_btnDelete(btnDelete_IsEnabled);
            ShowListView.menu_btnMark += new Execute_btnMark(btnMark_IsEnabled);
            ShowListView.menu_btnGroup += new Execute_btnGroup(btnGroup_IsEnabled);
            ShowListView.menu_btnUp += new Execute_btnUp(btnUp_IsEnabled);
            ShowListView.menu_btnDown += new Execute_btnDown(btnDown_IsEnabled);
        }

        /// <summary>
        /// Removes the handlers that Execute_ini added, so a replaced view is no longer reached or kept.
        /// </summary>
        public void Execute_remove()
        {
            // Removing with a freshly built delegate works because delegates compare equal by
            // target and method; if this instance was never subscribed, each removal does nothing.
            ShowListView.menu_btnMark_add -= new Execute_btnMark_add(btnMark_add);
            ShowListView.menu_btnGroup_add -= new Execute_btnGroup_add(btnGroup_add);
            ShowListView.menu_btnStyle_add -= new Execute_btnStyle_add(btnStyle_add);
            ShowListView.menu_btnconnect -= new Execute_btnconnect(btnconnect_IsEnabled);
            ShowListView.menu_btnEdit -= new Execute_btnEdit(btnEdit_IsEnabled);
            ShowListView.menu_btnDelete -= new Execute_btnDelete(btnDelete_IsEnabled);
            ShowListView.menu_btnMark -= new Execute_btnMark(btnMark_IsEnabled);
            ShowListView.menu_btnGroup -= new Execute_btnGroup(btnGroup_IsEnabled);
            ShowListView.menu_btnUp -= new Execute_btnUp(btnUp_IsEnabled);
            ShowListView.menu_btnDown -= new Execute_btnDown(btnDown_IsEnabled);
        }

        /// <summary>
        /// Each _Exec method raises its static event without a null check, so at least one
        /// ShowListView must be subscribed or the call throws NullReferenceException; with several
        /// subscribed views, every one of them runs its handler.
        /// </summary>
        public static void menu_btnconnect_Exec(bool style)
        {
            ShowListView.menu_btnconnect(style);
        }

        public static void menu_btnEdit_Exec(bool style)
        {
            ShowListView.menu_btnEdit(style);
        }

        public static void menu_btnDelete_Exec(bool style)
        {
            ShowListView.menu_btnDelete(style);
        }

        public static void menu_btnMark_Exec(bool style)
        {
            ShowListView.menu_btnMark(style);
        }

        public static void menu_btnGroup_Exec(bool style)
        {
            ShowListView.menu_btnGroup(style);
        }

        public static void menu_btnUp_Exec(bool style)
        {
            ShowListView.menu_btnUp(style);
        }

        public static void menu_btnDown_Exec(bool style)
        {
            ShowListView.menu_btnDown(style);
        }

        /// <summary>
        /// The handlers that these events reach: true enables the toolbar button and false disables
        /// it, on this instance only.
        /// </summary>
        public void btnconnect_IsEnabled(bool style)
        {
            btnconnect.IsEnabled = style;
        }

        public void btnEdit_IsEnabled(bool style)
        {
            btnEdit.IsEnabled = style;
        }

        public void btnDelete_IsEnabled(bool style)
        {
            btnDelete.IsEnabled = style;
        }

        public void btnMark_IsEnabled(bool style)
        {
            btnMark.IsEnabled = style;
        }

        public void btnGroup_IsEnabled(bool style)
        {
            btnGroup.IsEnabled = style;
        }


        public void btnUp_IsEnabled(bool style)
        {
            btnUp.IsEnabled = style;
        }

        public void btnDown_IsEnabled(bool style)
        {
            btnDown.IsEnabled = style;
        }


        /// <summary>
        /// Rebuilds the mark submenu on every subscribed view; headers are resolved once when an
        /// entry is built, so a rebuild is what picks up new resource text.
        /// </summary>
        public static void menu_btnMark_add_Exec()
        {
            ShowListView.menu_btnMark_add();
        }

       /// <summary>
       /// colour_close is a translucent grey and colour_show a translucent white (alpha 80 of 255);
       /// in the three submenus the grey one lands on the entry that matches the current setting.
       /// </summary>
       public SolidColorBrush colour_close = new SolidColorBrush(Color.FromArgb(80, 155, 155, 155));
        public SolidColorBrush colour_show = new SolidColorBrush(Color.FromArgb(80, 255, 255, 255));
        /// <summary>
        /// Entries are built in a fixed order: Close, Show, a separator, then six mark entries
        /// whose DataContext runs from "0" to "5", each with its own fixed background. Every entry
        /// shares bjGroup_Click, so the clicked item, passed on as sender, is the only thing that
        /// tells them apart.
        /// </summary>
        public  void btnMark_add()
        {
            //这里来添加我们的项

            btnMark.Items.Clear();//添加之前先清空我们的项
            MenuItem item = new MenuItem();
            item.Name = "btnCloseMark";
            item.DataContext = "Close";
            // FindResource returns the current text as a value, not a live reference, and throws
            // if the key is missing from the merged dictionaries.
            item.Header = Application.Current.FindResource("btnCloseMark");
            item.Click += bjGroup_Click;
            item.Foreground = new SolidColorBrush(Colors.Red);
            item.Icon = char.ConvertFromUtf32(0xe635);

            // Worked case: with Config.ini_Color "1" the Close entry gets white and the Show entry
            // below gets grey; any other value, empty included, swaps them.
            if (Config.ini_Color == "1")
            {
                item.Background = colour_show;
            }
            else
            {
                item.Background = colour_close;
            }
            btnMark.Items.Add(item);
            MenuItem item1 = new MenuItem();
            item1.Name = "btnShowMark";
            item1.DataContext = "Show";
            item1.Header = Application.Current.FindResource("btnShowMark");
            item1.Click += bjGroup_Click;
            item1.Foreground = new SolidColorBrush(Colors.Green);
            item1.Icon = char.ConvertFromUtf32(0xe634);
            if (Config.ini_Color == "1")
            {
                item1.Background = colour_close;
            }
            else
            {
                item1.Background = colour_show;
            }
            btnMark.Items.Add(item1);
            btnMark.Items.Add(new Separator());
            MenuItem item2 = new MenuItem();
            // All six mark entries share the Name fzGroup; only DataContext separates them, so
            // code reading the clicked item has to go by DataContext.
            item2.Name = "fzGroup";
            item2.DataContext = "0";
            // The header joins the TB_Mark resource text with a suffix: "-NULL" for the entry with
            // DataContext "0", and "-1" to "-5" for the others.
            item2.Header = string.Format("{0}-NULL",Application.Current.FindResource("TB_Mark"));
            item2.Click += bjGroup_Click;
            item2.Icon = char.ConvertFromUtf32(0xe663);
            item2.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            btnMark.Items.Add(item2);
            MenuItem item3 = new MenuItem();
            item3.Name = "fzGroup";
            item3.DataContext = "1";
            item3.Header = string.Format("{0}-1", Application.Current.FindResource("TB_Mark"));
            item3.Click += bjGroup_Click;
            item3.Icon = char.ConvertFromUtf32(0xe663);
            item3.Background = new SolidColorBrush(Color.FromRgb(219, 112, 147));
            btnMark.Items.Add(item3);
            MenuItem item4 = new MenuItem();
            item4.Name = "fzGroup";
            item4.DataContext = "2";
            item4.Header = string.Format("{0}-2", Application.Current.FindResource("TB_Mark"));
            item4.Click += bjGroup_Click;
            item4.Icon = char.ConvertFromUtf32(0xe663);
            item4.Background = new SolidColorBrush(Color.FromRgb(153, 50, 204));
            btnMark.Items.Add(item4);
            MenuItem item5 = new MenuItem();
            item5.Name = "fzGroup";
            item5.DataContext = "3";
            item5.Header = string.Format("{0}-3", Application.Current.FindResource("TB_Mark"));
            item5.Click += bjGroup_Click;
            item5.Icon = char.ConvertFromUtf32(0xe663);
            item5.Background = new SolidColorBrush(Color.FromRgb(100, 149, 237));
            btnMark.Items.Add(item5);
            MenuItem item6 = new MenuItem();
            item6.Name = "fzGroup";
            item6.DataContext = "4";
            item6.Header = string.Format("{0}-4", Application.Current.FindResource("TB_Mark"));
            item6.Click += bjGroup_Click;
            item6.Icon = char.ConvertFromUtf32(0xe663);
            item6.Background = new SolidColorBrush(Color.FromRgb(64, 224, 208));
            btnMark.Items.Add(item6);
            MenuItem item7 = new MenuItem();
            item7.Name = "fzGroup";
            item7.DataContext = "5";
            item7.Header = string.Format("{0}-5", Application.Current.FindResource("TB_Mark"));
            item7.Click += bjGroup_Click;
            item7.Icon = char.ConvertFromUtf32(0xe663);
            item7.Background = new SolidColorBrush(Color.FromRgb(220, 220, 220));
            btnMark.Items.Add(item7);
        }



        private void bjGroup_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_bjGroup_Exec(sender, e);
        }

        public static void menu_btnGroup_add_Exec()
        {
            ShowListView.menu_btnGroup_add();
        }
        /// <summary>
        /// Builds the same Close/Show pair as the mark menu, driven here by Config.ini_fz, and then
        /// adds one entry per row of table fz; every entry goes to fzGroup_Click.
        /// </summary>
        public void btnGroup_add()
        {
            btnGroup.Items.Clear();
            MenuItem item = new MenuItem();
            item.Name = "CloseGroup";
            item.DataContext = "Close";
            item.Header = Application.Current.FindResource("btnCloseGroup");
            item.Click += fzGroup_Click;
            item.Foreground = new SolidColorBrush(Colors.Red);
            item.Icon = char.ConvertFromUtf32(0xe635);

            if (Config.ini_fz == "1")
            {
                item.Background = colour_show;
            }
            else
            {
                item.Background = colour_close;
            }
            btnGroup.Items.Add(item);
            MenuItem item1 = new MenuItem();
            item1.Name = "btnShowGroup";
            item1.DataContext = "Show";
            item1.Header = Application.Current.FindResource("btnShowGroup");
            item1.Click += fzGroup_Click;
            item1.Foreground = new SolidColorBrush(Colors.Green);
            item1.Icon = char.ConvertFromUtf32(0xe634);
            if (Config.ini_fz == "1")
            {
                item1.Background = colour_close;
            }
            else
            {
                item1.Background = colour_show;
            }
            btnGroup.Items.Add(item1);
            btnGroup.Items.Add(new Separator());

            string msg = "";
            var cmd = "select * from fz order by top asc";//查询所有分组并安排序升序排序
            var tb = SqlLiteHelper.GetDataTable(out msg, cmd);
            // A non-empty msg means the query failed; then only the fixed entries and the
            // separator remain, and no error is shown.
            if (msg == "")
            {
                for (int i = 0; i < tb.Rows.Count; i++)
                {
                    MenuItem item2 = new MenuItem();
                    item2.Name = "fzGroup";
                    // Because the query uses select *, the first column becomes the entry's
                    // DataContext and the second its header, so reordering the table's columns
                    // changes what each entry carries.
                    item2.DataContext = tb.Rows[i][0].ToString();
                    item2.Header = tb.Rows[i][1].ToString();
                    item2.Click += fzGroup_Click;
                    item2.Icon = char.ConvertFromUtf32(0xe613);
                    btnGroup.Items.Add(item2);
                }
            }
        }

        private void fzGroup_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_fzGroup_Exec(sender,e);
        }


        public static void menu_btnStyle_add_Exec()
        {
            ShowListView.menu_btnStyle_add();
        }
        /// <summary>
        /// Close/Show follow Config.ini_list_run. The three size entries carry DataContext "1", "2"
        /// and "3", and only the one equal to Config.ini_list_index is greyed, and only while
        /// ini_list_run is "1". Example: run "1" with index "2" greys Show and the medium entry;
        /// run "0" greys Close and no size entry.
        /// </summary>
        public void btnStyle_add()
        {
            btnStyle.Items.Clear();
            MenuItem item = new MenuItem();
            item.Name = "closeShowStyle";
            item.DataContext = "Close";
            item.Header = Application.Current.FindResource("btnCloseStyle");
            item.Click += msGroup_Click;
            item.Foreground = new SolidColorBrush(Colors.Red);
            item.Icon = char.ConvertFromUtf32(0xe635);
            if (Config.ini_list_run == "1")
            {
                item.Background = colour_show;
            }
            else
            {
                item.Background = colour_close;
            }
            btnStyle.Items.Add(item);
            MenuItem item1 = new MenuItem();
            item1.Name = "ShowStyle";
            item1.DataContext = "Show";
            item1.Header = Application.Current.FindResource("btnShowStyle");
            item1.Click += msGroup_Click;
            item1.Foreground = new SolidColorBrush(Colors.Green);
            item1.Icon = char.ConvertFromUtf32(0xe634);
            if (Config.ini_list_run == "1")
            {
                item1.Background = colour_close;
            }
            else
            {
                item1.Background = colour_show;
            }
            btnStyle.Items.Add(item1);
            btnStyle.Items.Add(new Separator());
            MenuItem item2 = new MenuItem();
            item2.Name = "ChangeMaxIcon";
            item2.DataContext = "1";
            item2.Header = Application.Current.FindResource("btnLarge");
            item2.Click += msGroup_Click;
            item2.Icon = char.ConvertFromUtf32(0xe601);
            // Size entries take their foreground from a hex colour string instead of a named
            // colour, and keep the default background unless they are greyed below.
            item2.Foreground = new BrushConverter().ConvertFrom("#326CF3") as Brush;
            if (Config.ini_list_run == "1")
            {
                if (Config.ini_list_index == "1")
                {
                    item2.Background = colour_close;
                }
            }
            btnStyle.Items.Add(item2);
            MenuItem item3 = new MenuItem();
            item3.Name = "ChangeMiddleIcon";
            item3.DataContext = "2";
            item3.Header = Application.Current.FindResource("btnMedium");
            item3.Click += msGroup_Click;
            item3.Icon = char.ConvertFromUtf32(0xe60b);
            item3.Foreground = new BrushConverter().ConvertFrom("#326CF3") as Brush;
            if (Config.ini_list_run == "1")
            {
                if (Config.ini_list_index == "2")
                {
                    item3.Background = colour_close;
                }
            }
            btnStyle.Items.Add(item3);
            MenuItem item4 = new MenuItem();
            item4.Name = "ChangeMinIcon";
            item4.DataContext = "3";
            item4.Header = Application.Current.FindResource("btnSmall");
            item4.Click += msGroup_Click;
            item4.Icon = char.ConvertFromUtf32(0xe61c);
            item4.Foreground = new BrushConverter().ConvertFrom("#326CF3") as Brush;
            if (Config.ini_list_run == "1")
            {
                if (Config.ini_list_index == "3")
                {
                    item4.Background = colour_close;
                }
            }
            btnStyle.Items.Add(item4);
        }

        private void msGroup_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_msGroup_Exec(sender, e);
        }


        public double OldMarkWidth = 0.0;

   

        /// <summary>
        /// Order matters: InitializeComponent must run first because every later step touches named
        /// XAML elements. DataContext is the control itself, so XAML bindings resolve against its
        /// own properties. ItemsSource is the caller's collection object, so additions and removals
        /// made there show up in the list.
        /// </summary>
        public ShowListView(ObservableCollection<ComputerMessage> ListS)
        {
            InitializeComponent();

            Execute_ini();
            this.DataContext = this;
            this.ListS = ListS;
            listView.ItemsSource = ListS;
            // A view built on a rebind gets the stored column widths and full submenus as well.
            list_Width();
            btnMark_add();
            btnGroup_add();
            btnStyle_add();
        }


        public ObservableCollection<ComputerMessage> ListS { get; set; }
        /// <summary>
        /// Returns the same inner ListView as GetListViewControl; both names give the one control.
        /// </summary>
        public ListView getListViewControl()
        {
            return this.listView;
        }

        public static void showMessage(string message)
        {

            MessageBox.Show(message);
        }


        string count = "asd";

        /// <summary>
        /// Passes straight to ListViewForGroup.DoGroup on this control's list, whose ItemsSource
        /// must already be set, as the constructor does.
        /// </summary>
        public void ShowListViewGroup(bool isGroup, string GroupingProperty)
        {
            ListViewForGroup.DoGroup(listView, isGroup, GroupingProperty);
        }

        /// <summary>
        /// A plain CLR property on a class with no change notification, so a binding does not see
        /// later assignments unless it is refreshed.
        /// </summary>
        public string Count
        {
            get { return count; }
            set { count = value; }
        }



        public System.Windows.Controls.ListView GetListViewControl()
        {
            return this.listView;
        }





        #region 菜单点击响应
        private void btnconnect_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_btnconnect_Exec();
        }

        /// <summary>
        /// New and Edit share one MainWindow entry point; OperType alone selects the mode.
        /// </summary>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_AddOrEditListViewDataSource_Exec(OperType.Add);
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_AddOrEditListViewDataSource_Exec(OperType.Edit);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Delete passes sender and event args on, unlike the other buttons here.
            MainWindow.menu_btnDelete_Click_Exec(sender,e);
        }

        //菜单向上，向下
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_upper_Exec();
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_lower_Exec();
        }

        //列表左键双击 链接列表中的服务器
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Runs the same connect path as the connect button.
            MainWindow.menu_btnconnect_Exec();
        }


        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            MainWindow.menu_listView1_Selected_Exec();

         
        }
        /// <summary>
        /// Capture changes fire both when the context menu gains and when it loses mouse capture,
        /// so MainWindow re-evaluates the selection as the menu opens and closes, just as it does
        /// on selection changes.
        /// </summary>
        private void ContextMenu_IsMouseCapturedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            MainWindow.menu_listView1_Selected_Exec();
        }


        #endregion


        //获取宽度信息
        public   string  find_list_data(string index)
        {
            string msg = "";
            string sql = string.Format("SELECT * FROM list  where i='{0}'", (index ?? "").Replace("'", "''"));
            System.Data.DataTable dt = SqlLiteHelper.GetDataTable(out msg, sql);
            string width = "100";
            if (dt.Rows.Count >= 1)
            {
                width = dt.Rows[0][3].ToString();
            }
            return width;
        }
        //更新列表显示宽度数据
        public   void list_Width()
        {
         
            // Maps stored rows to columns out of name order: 1 Name, 2 IP, 3 UserName, 4 Remark, 5
            // Ping, 6 Location. Convert.ToInt32 throws on a stored value such as "120.5" or on
            // text. Each column must also be named in XAML, or FindName returns null and the width
            // assignment throws.
            int width = Convert.ToInt32(find_list_data("1") );
            GridViewColumn gvc = (GridViewColumn)listView.FindName("Name_px");
            gvc.Width = width;
            GridViewColumn gvc1 = (GridViewColumn)listView.FindName("IP_px");
            gvc1.Width = Convert.ToInt32(find_list_data("2") );
            GridViewColumn gvc2 = (GridViewColumn)listView.FindName("UserName_px");
            gvc2.Width = Convert.ToInt32(find_list_data("3") );
            GridViewColumn gvc3 = (GridViewColumn)listView.FindName("Location_px");
            gvc3.Width = Convert.ToInt32(find_list_data("6") );
            GridViewColumn gvc4 = (GridViewColumn)listView.FindName("Ping_px");
            gvc4.Width = Convert.ToInt32(find_list_data("5") );
            GridViewColumn gvc5 = (GridViewColumn)listView.FindName("Remark_px");
            gvc5.Width = Convert.ToInt32(find_list_data("4") );
        }
    }
}
