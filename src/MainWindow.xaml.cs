/*
 * Runs the main host-list window: server rows from the SQLite tables shell and fz are loaded into
 * the static ListS collection, and two views are built over it, a column list and an icon grid,
 * with the bound main property choosing which one shows. The Style, Mark and Group menus are
 * rebuilt from Config flags and the fz table. Their clicks write Config or update shell rows, then
 * BindsListViewDataSource rebuilds ListS and both views and the handler reapplies grouping.
 * Per-server ping loops post replies through the captured UI context, and connect opens link
 * windows that are kept in Config.host_list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Shellx.Model;
using Shellx.Tool;
using Shellx.View.control;


namespace Shellx
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region 初始化列表
        /// <summary>
        /// Captured on the UI thread in the constructor. Ping continuations run on thread-pool
        /// threads, so UpdateUI posts through this context before it touches any row.
        /// </summary>
        readonly SynchronizationContext synchronizationContext;
        /// <summary>
        /// ping_run interrupts this thread whenever it is set, before it decides whether to start
        /// new ping loops.
        /// </summary>
        private Thread td_ping = null;
        /// <summary>
        /// Both view fields are static and are replaced with new instances on every
        /// BindsListViewDataSource call. The reference checks against main therefore compare with
        /// whichever instances the latest rebind created.
        /// </summary>
        private static ShowListView showListView;
        public static ShowNotSizeIcon showNotSizeIcon;
        /// <summary>
        /// Menu highlight brushes with alpha 80 of 255, so both are translucent. The menu builders
        /// paint the option now in effect with colour_close (grey) and the opposite toggle with
        /// colour_show (white).
        /// </summary>
        public SolidColorBrush colour_close = new SolidColorBrush(Color.FromArgb(80, 155, 155, 155));
        public SolidColorBrush colour_show = new SolidColorBrush(Color.FromArgb(80, 255, 255, 255));
        /// <summary>
        /// Backing field for isMax. Only BtnMaximize_Click changes it, so it tracks that button's
        /// toggles rather than reading WindowState.
        /// </summary>
        private bool maximized = false;
        /// <summary>
        /// 是否大小化
        /// </summary>
        public bool isMax
        { get { return maximized; } set { { if (maximized == value) return; maximized = value; OnPropertyChanged("isMax"); } } }

        /// <summary>
        /// Static and replaced on every rebind. Ping results find their row in it by server id.
        /// </summary>
        public static ObservableCollection<ComputerMessage> ListS { get; set; }
        /// <summary>
        /// Starts at the middle size until set_colour or msGroup_Click picks a size from
        /// ini_list_index.
        /// </summary>
        private int itemWidth = Properties.Settings.Default.itemWidthMiddle;
        /// <summary>
        /// Holds either showListView or showNotSizeIcon. Every handler compares main by reference
        /// with those static fields to decide which control's Items and SelectedItems to use.
        /// </summary>
        private object mainm;
        /// <summary>
        /// 设置主listview
        /// </summary>
        public object main
        {
            get { return mainm; }
            set
            {
                // Skips notification when the same view is assigned again. After a rebind the
                // views are new instances, so set_stzt still raises "main" and the displayed
                // content is swapped.
                if (Equals(mainm, value))
                    return;
                mainm = value;
                OnPropertyChanged("main");
            }
        }

        /// <summary>
        /// Item size for the icon view, taken from one of three Settings values. The window is its
        /// own DataContext, so bindings can reach this property.
        /// </summary>
        public int ItemWidth
        {
            get { return itemWidth; }
            set
            {
                if (itemWidth == value)
                    return;
                itemWidth = value;
                OnPropertyChanged("ItemWidth");
            }
        }
        #endregion
        #region 菜单绑定
        /// <summary>
        /// 关联主窗体菜单绑定事件
        /// </summary>
        public static event Execute_btnconnect menu_btnconnect;
        /// <summary>
        /// Each static event gets its handler from Execute_ini. The matching static _Exec wrapper
        /// raises it without a null check, so a wrapper called before any MainWindow constructor
        /// has run would throw NullReferenceException.
        /// </summary>
        public static event Execute_AddOrEditListViewDataSource menu_AddOrEditListViewDataSource;
        public static event Execute_btnDelete_Click menu_btnDelete_Click;
        public static event Execute_upper menu_upper;
        public static event Execute_lower menu_lower;
        public static event Execute_bjGroup_Click menu_bjGroup_Click;
        public static event Execute_fzGroup_Click menu_fzGroup_Click;
        public static event Execute_msGroup_Click menu_msGroup_Click;
        public static event Execute_listView1_Selected menu_listView1_Selected;
        public static event Execute_msg_Left_renew menu_msg_Left_renew;
        public static event Execute_Right_renew menu_Right_renew;
        /// <summary>
        /// Connects every static menu event to this instance's private handler. The constructor
        /// calls it before building views, so the wrappers already have a target during the first
        /// build.
        /// </summary>
        private void Execute_ini()
        {
            menu_btnconnect += new Execute_btnconnect(SelectListViewRunRdpc);
            menu_AddOrEditListViewDataSource += new Execute_AddOrEditListViewDataSource(AddOrEditListViewDataSource);
            menu_btnDelete_Click += new Execute_btnDelete_Click(btnDelete_Click);
            menu_upper += new Execute_upper(upper);
            menu_lower += new Execute_lower(lower);
            menu_bjGroup_Click += new Execute_bjGroup_Click(bjGroup_Click);
            menu_fzGroup_Click += new Execute_fzGroup_Click(fzGroup_Click);
            menu_msGroup_Click += new Execute_msGroup_Click(msGroup_Click);
            menu_listView1_Selected += new Execute_listView1_Selected(listView1_Selected);
            menu_msg_Left_renew += new Execute_msg_Left_renew(msg_Left_renew);
            menu_Right_renew += new Execute_Right_renew(msg_Right_renew);
        }
        /// <summary>
        /// Static entry points, one per event, that let code without a MainWindow reference run the
        /// window's handlers through the events above.
        /// </summary>
        public static void menu_listView1_Selected_Exec()
        {
            menu_listView1_Selected();
        }
        public static void menu_msGroup_Exec(object sender, RoutedEventArgs e)
        {
            menu_msGroup_Click(sender, e);
        }
        public static void menu_fzGroup_Exec(object sender, RoutedEventArgs e)
        {
            menu_fzGroup_Click(sender, e);
        }
        public static void menu_bjGroup_Exec(object sender, RoutedEventArgs e)
        {
            menu_bjGroup_Click(sender, e);
        }
        public static void menu_upper_Exec()
        {
            menu_upper();
        }

        public static void menu_lower_Exec()
        {
            menu_lower();
        }
        public static void menu_btnconnect_Exec()
        {
            menu_btnconnect();
        }
        public static void menu_AddOrEditListViewDataSource_Exec(OperType type)
        {
            menu_AddOrEditListViewDataSource(type);
        }
        public static void menu_btnDelete_Click_Exec(object sender, RoutedEventArgs e)
        {
            menu_btnDelete_Click(sender, e);
        }
        /// <summary>
        ///  渲染底部信息
        /// </summary>
        /// <param name="data"></param>
        public static void menu_msg_Left_renew_Exec(string data)
        {
            menu_msg_Left_renew(data);
        }
        public static void menu_Right_renew_Exec(string data)
        {
            menu_Right_renew(data);
        }
        /// <summary>
        /// Writes the status-bar texts. WPF controls belong to the UI thread, so callers of these
        /// and their _Exec wrappers must be on it.
        /// </summary>
        private void msg_Left_renew(string data)
        {
            this.msg_Left.Text = data;
        }
        private void msg_Right_renew(string data)
        {
            this.msg_Right.Text = data;
        }
        #endregion

        public MainWindow()
        {
            InitializeComponent();
            //获取当前线程的同步上下文
            synchronizationContext = SynchronizationContext.Current;
            // Events are wired first so that the menu wrappers can reach this instance while the
            // initial build runs.
            this.Execute_ini();
            // Binding to this window makes main, ItemWidth and isMax the binding sources.
            this.DataContext = this;
            // On first construction the static views are still null, so this sets main to null.
            // BindsListViewDataSource calls set_stzt again once both views exist.
            set_stzt();
            this.BindsListViewDataSource();


            // The menus are built after the bind because each builder compares main with the views
            // the bind has just created.
            this.update_bj();
            this.update_fz();
            this.update_ms();
            // Runs after the bind; it calls showListView.list_Width unconditionally, so the list
            // view must exist by then.
            set_colour();
            // Started after binding so receive finds items in the shown view.
            ping_run();
            red_list();
            try
            {
                Thread td = new Thread(Info.exec);
                // A background thread does not keep the process alive after the window closes.
                td.IsBackground = true;
                td.Start();
            }
            catch (Exception err)
            {
                // Only a failure to create or start the thread is caught here. Exceptions thrown
                // inside Info.exec run on the new thread and do not reach this block.
                Msg.add("Info.exec", "Abort err:" + err.Message);
            }
        }
        /// <summary>
        /// Reorders the list view's columns to the order of the list table. Each name in turn is
        /// moved to the end, so the last name moved ends up last. Example: columns [A, ico, B] with
        /// names [ico, B, A] become [A, B, ico], then [A, ico, B], then [ico, B, A]. Columns whose
        /// headers are not listed drift to the front. Nothing happens while the icon view is shown.
        /// </summary>
        public void red_list()
        {
            if (this.main == showListView)
            {
                List<string> grid_list = new List<string>();
                // "ico" goes first so the icon column leads all listed columns.
                grid_list.Add("ico");
                string err_text = "";
                string sql_text = "SELECT* FROM list order by top asc";
                DataTable myDataTable = SqlLiteHelper.GetDataTable(out err_text, sql_text);
                // The language setting decides which column of the list table holds the header
                // text: column 2 for "znch", column 1 otherwise.
                bool chinaAtLocale = Properties.Settings.Default.Language == "znch";
                // If the query fails, only the "ico" column is moved.
                if (err_text == "")
                {
                    for (int i = 0; i < myDataTable.Rows.Count; i++)
                    {
                        if (chinaAtLocale)
                        {
                            //返回本地语言在 字段Property中
                            string reset_value = myDataTable.Rows[i][2].ToString();
                            grid_list.Add(reset_value);
                        }
                        else
                        {
                            //返回国际语言在 字段 EN 中
                            string reset_value = myDataTable.Rows[i][1].ToString();
                            grid_list.Add(reset_value);
                        }
                    }

                }
                // Looks up the element named "listView" inside the view and assumes that it uses a
                // GridView.
                ListView lv = (ListView)showListView.FindName("listView");
                GridView gridview = (GridView)lv.View;
                int w = 0;
                foreach (string name in grid_list)
                {
                    w = 0;
                    foreach (GridViewColumn colTest in gridview.Columns)
                    {
                        // A column whose Header is null throws in ToString. The exception is
                        // swallowed and w still advances, so later positions stay correct.
                        try
                        {
                            if (name == colTest.Header.ToString())
                            {
                                // Moving a column changes the collection being enumerated. The
                                // break leaves the inner foreach before it could throw
                                // InvalidOperationException.
                                gridview.Columns.Move(w, gridview.Columns.Count - 1);
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        w++;
                    }
                }
            }
        }

        /// <summary>
        /// Stops any previous ping thread held in td_ping, then starts per-server loops through
        /// receive when the Config flags allow it.
        /// </summary>
        public void ping_run()
        {
            try
            {
                if (td_ping != null)
                {
                    td_ping.Interrupt();
                }
            }
            catch (Exception err)
            {
                Msg.add("ping_run", "Abort err:" + err.Message);
            }
            // Loops start only when ini_ping_run is "1" and the column list is the configured view
            // (ini_list_run "0").
            if (Config.ini_ping_run == "1")
            {
                try
                {
                    if (Config.ini_list_run == "0")
                    {
                        receive();
                    }
                }
                catch (Exception err)
                {
                    Msg.add("ping_run", "Start err:" + err.Message);
                }
            }
        }


        private void receive()
        {
            // Each visible item gets its own ping loop, keyed by its server id.
            IList drv_list = showListView.getListViewControl().Items;
            // The list view's Items are the default; the icon view's Items replace them only while
            // the icon view is shown.
            if (this.main == showNotSizeIcon)
            {
                drv_list = showNotSizeIcon.getListViewControl().Items;
            }
            for (int i = 0; i < drv_list.Count; i++)
            {
                ComputerMessage drv = drv_list[i] as ComputerMessage;
                // One independent loop is started for each item, and nothing here waits for them.
                this.startPingThread(drv);

            }
        }
        /// <summary>
        /// The loop keeps the server's id, so each reply reaches that server's row after a rebind.
        /// </summary>
        private async void startPingThread(ComputerMessage drv)
        {
            String id = drv.ID;
            String ipx = drv.IP;
            // Keeps everything before the first colon, so "host:3389" pings "host" and a value
            // without a port passes through whole.
            String ip = System.Text.RegularExpressions.Regex.Match(ipx, @"\A[^\:]+").Value;

            try
            {
                using Ping p = new Ping();
               
                // Task.Run puts the endless loop on a thread-pool thread, so Thread.Sleep never
                // blocks the UI. The await completes only after the loop breaks.
                await Task.Run(() =>
                {
                    while (true)
                    {
                        // Each send uses a 2000 ms timeout. The loop does not wait for the reply;
                        // the continuation handles it whenever it arrives.
                        Task<PingReply> task = p.SendPingAsync(ip, 2000);
                        //返回结果
                        task.ContinueWith(o =>
                        {
                            //延迟时间
                            string Time_to = "--";
                            //返回结果
                            if (o.Result.Status == IPStatus.Success)
                            {
                                // Round-trip time in milliseconds as text, e.g. "23". UpdateUI
                                // parses it back into a number to choose a colour.
                                Time_to = o.Result.RoundtripTime.ToString();
                            }
                            else
                            {
                                //REM：数据类型:Reason、 TimedOut(超时)、TtlExpired、
                                Time_to = o.Result.Status.ToString();
                            }
                            //调用ui渲染方法
                            this.UpdateUI(id, Time_to);

                        });
                        //等待8
                        Thread.Sleep(8000);
                        //如果停止运行
                        if (Config.ini_ping_run == "0")
                        {
                            break;
                        }
                    }
                });
            }
            catch (Exception err)
            {
                Msg.add("startPingThread", "err:" + err.Message);
                //异常
            }
        }


        /// <summary>
        /// Turns one ping result into row text and colour on the UI thread. Numbers become "N ms"
        /// with a green-to-orange band, a timeout becomes the "ping_over" resource in red, and the
        /// row is then found by id.
        /// </summary>
        public void UpdateUI(string id, string Time_to)
        {
            //synchronizationContext.Post 是异步非阻塞；synchronizationContext.Send 是同步阻塞模式；synchronizationContext.OperationStarted 标记操作启动的方法
            synchronizationContext.Post(o =>
            {
                string pingcolor = Config.ini_ping_color;
                // Colour is written only when ini_ping_color is "1" or the reply timed out.
                // Otherwise the row keeps its current Ping_Rgb, which is "" on freshly built rows.
                bool IsPing_Color = false;
                //红色如果true
                string Time_sColor = "#FF0000";
                //超时判断
                if (pingcolor == "1")
                {
                    IsPing_Color = true;
                }
                if (Time_to.Contains("TimedOut")) //如果超时
                {
                    Time_to = (string)Application.Current.FindResource("ping_over");
                    IsPing_Color = true;
                }
                else
                {
                    int i = 0;
                    try
                    {
                        // A non-numeric status other than TimedOut fails to convert and is logged.
                        // i stays 0, so the lowest band is chosen.
                        i = Convert.ToInt32(Time_to);
                    }
                    catch (Exception e)
                    {
                        Msg.add("receive", " ToInt32 err:" + e.Message);
                    }
                    // The bands are checked in order and each match overwrites the previous one,
                    // so shared edges take the higher band. For example 30 gives #00CD66, 50 gives
                    // #00EE76, 100 gives #54FF9F and 200 gives #F4A460.
                    if (i <= 50)
                    {
                        Time_sColor = "#00CD66";
                    }
                    if (i >= 50 && i <= 100)
                    {
                        Time_sColor = "#00EE76";
                    }
                    if (i >= 100 && i <= 150)
                    {
                        Time_sColor = "#54FF9F";
                    }
                    if (i >= 150 && i <= 200)
                    {
                        Time_sColor = "	#FFF68F";
                    }
                    if (i >= 200)
                    {
                        Time_sColor = "#F4A460";
                    }
                    Time_to = string.Format("{0} ms", Time_to);
                }
                // The row is looked up by id in whatever ListS holds when the post runs; a deleted
                // server has none.
                ComputerMessage row = ListS.FirstOrDefault(m => m.ID == id);
                if (row == null)
                {
                    return;
                }
                // Ping and Ping_Rgb are set on the row object itself, so both views built over
                // ListS show the same value.
                row.Ping = Time_to;
                if (IsPing_Color)
                {
                    row.Ping_Rgb = Time_sColor;
                }
            }, Time_to);
        }

        /// <summary>
        /// ini_list_run "0" selects the column list; any other value selects the icon view.
        /// </summary>
        private void set_stzt()
        {
            if (Config.ini_list_run == "0")
            {
                this.main = showListView;
            }
            else
            {
                this.main = showNotSizeIcon;
            }
        }
        /// <summary>
        /// 设置颜色
        /// </summary>
        private void set_colour()
        {
            //大小化
            if (Config.ini_list_run == "1")
            {
                if (Config.ini_list_index == "1")
                {
                    ItemWidth = Properties.Settings.Default.itemMaxSize;
                }
                if (Config.ini_list_index == "2")
                {
                    ItemWidth = Properties.Settings.Default.itemWidthMiddle;
                }
                if (Config.ini_list_index == "3")
                {
                    ItemWidth = Properties.Settings.Default.itemMinSize;
                }
            }
            //分组
            if (Config.ini_fz == "1")
            {
                if (this.main == showListView)
                {
                    showListView.ShowListViewGroup(true, "Kind");
                }
            }
            // Column widths are recalculated whether or not the list view is the one shown.
            showListView.list_Width();
        }

     

        /// <summary>
        /// 更新样式
        /// </summary>
        private void update_ms()
        {
            // Clearing first keeps repeated rebuilds from piling up duplicate items.
            this.btnStyle.Items.Clear();
            //关闭
            MenuItem closeShowStyle = new MenuItem();
            closeShowStyle.Name = "closeShowStyle";
            // DataContext carries the command that msGroup_Click reads: "Close", "Show", or a size
            // index "1" to "3".
            closeShowStyle.DataContext = "Close";
            closeShowStyle.Header = Application.Current.FindResource("btnCloseStyle");
            closeShowStyle.Click += new RoutedEventHandler(this.msGroup_Click);
            closeShowStyle.Foreground = new SolidColorBrush(Colors.Red);
            closeShowStyle.Icon = char.ConvertFromUtf32(0xe635);
            // In icon mode (ini_list_run "1") Show gets the grey brush and Close the white one; in
            // list mode the other way round.
            if (Config.ini_list_run == "1")
            {
                closeShowStyle.Background = this.colour_show;
            }
            else
            {
                closeShowStyle.Background = this.colour_close;
            }
            this.btnStyle.Items.Add(closeShowStyle);
            //显示
            MenuItem ShowStyle = new MenuItem();
            ShowStyle.Name = "ShowStyle";
            ShowStyle.DataContext = "Show";
            ShowStyle.Header = Application.Current.FindResource("btnShowStyle");
            ShowStyle.Click += new RoutedEventHandler(this.msGroup_Click);
            ShowStyle.Foreground = new SolidColorBrush(Colors.Green);

            ShowStyle.Icon = char.ConvertFromUtf32(0xe634);
            if (Config.ini_list_run == "1")
            {
                ShowStyle.Background = this.colour_close;
            }
            else
            {
                ShowStyle.Background = this.colour_show;
            }
            this.btnStyle.Items.Add(ShowStyle);
            //分割条
            this.btnStyle.Items.Add(new Separator());

            //大
            MenuItem ChangeMaxIcon = new MenuItem();
            ChangeMaxIcon.Name = "ChangeMaxIcon";
            ChangeMaxIcon.DataContext = "1";
            ChangeMaxIcon.Header = Application.Current.FindResource("btnLarge");
            ChangeMaxIcon.Click += new RoutedEventHandler(this.msGroup_Click);
            ChangeMaxIcon.Icon = char.ConvertFromUtf32(0xe601);
            ChangeMaxIcon.Foreground = (Brush)new BrushConverter().ConvertFromString("#326CF3");
            // A size item is greyed only when it is the active size and icon mode is on. In list
            // mode none of the three is highlighted.
            if (Config.ini_list_run == "1" && Config.ini_list_index == "1")
            {
                ChangeMaxIcon.Background = this.colour_close;
            }
            this.btnStyle.Items.Add(ChangeMaxIcon);
            //中
            MenuItem ChangeMiddleIcon = new MenuItem();
            ChangeMiddleIcon.Name = "ChangeMiddleIcon";
            ChangeMiddleIcon.DataContext = "2";
            ChangeMiddleIcon.Header = Application.Current.FindResource("btnMedium");
            ChangeMiddleIcon.Click += new RoutedEventHandler(this.msGroup_Click);
            ChangeMiddleIcon.Icon = char.ConvertFromUtf32(0xe60b);
            ChangeMiddleIcon.Foreground = (Brush)new BrushConverter().ConvertFromString("#326CF3");
            if (Config.ini_list_run == "1" && Config.ini_list_index == "2")
            {
                ChangeMiddleIcon.Background = this.colour_close;
            }
            this.btnStyle.Items.Add(ChangeMiddleIcon);
            //小
            MenuItem ChangeMinIcon = new MenuItem();
            ChangeMinIcon.Name = "ChangeMinIcon";
            ChangeMinIcon.DataContext = "3";
            ChangeMinIcon.Header = Application.Current.FindResource("btnSmall");
            ChangeMinIcon.Click += new RoutedEventHandler(this.msGroup_Click);
            ChangeMinIcon.Icon = char.ConvertFromUtf32(0xe61c);
            ChangeMinIcon.Foreground = (Brush)new BrushConverter().ConvertFromString("#326CF3");
            if (Config.ini_list_run == "1" && Config.ini_list_index == "3")
            {
                ChangeMinIcon.Background = this.colour_close;
            }
            this.btnStyle.Items.Add(ChangeMinIcon);

            // ShowListView.menu_btnStyle_add_Exec runs only while the list view is displayed.
            if (this.main == showListView)
            {
                ShowListView.menu_btnStyle_add_Exec();
            }
        }

        /// <summary>
        /// 类型设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msGroup_Click(object sender, RoutedEventArgs e)
        {
            bool IsGroup = true;
            MenuItem menuItem = (MenuItem)sender;
            //获取参数
            string DataContext = menuItem.DataContext.ToString();
            if (DataContext == "Close" || DataContext == "Show")
            {
                if (DataContext == "Show")
                {
                    Config.Set_list_run("1");
                    this.main = showNotSizeIcon;
                    IsGroup = true;
                }
                else
                {
                    Config.Set_list_run("0");
                    this.main = showListView;
                    IsGroup = false;

                }

            }
            else
            {
                Config.Set_list_run("1");
                Config.Set_list_index(DataContext);
                this.main = showNotSizeIcon;
                IsGroup = true;

            }
            //选择
            if (IsGroup)
            {
                if (DataContext == "1")
                {

                    ItemWidth = Properties.Settings.Default.itemMaxSize;
                }
                if (DataContext == "2")
                {
                    ItemWidth = Properties.Settings.Default.itemWidthMiddle;
                }
                if (DataContext == "3")
                {
                    ItemWidth = Properties.Settings.Default.itemMinSize;
                }
            }

            // Rebuilds the menu so that the highlight moves to the new choice.
            update_ms();
            if (this.main == showListView)
            {
                ShowListView.menu_btnStyle_add_Exec();
            }

        }
        /// <summary>
        /// Builds the Mark menu: Close and Show toggles for ini_Color, then mark entries "0" to
        /// "5". Each entry's click goes to bjGroup_Click.
        /// </summary>
        private void update_bj()
        {

            this.btnMark.Items.Clear();

            //关闭
            MenuItem btnCloseMark = new MenuItem();
            btnCloseMark.Name = "btnCloseMark";
            btnCloseMark.DataContext = "Close";
            btnCloseMark.Header = Application.Current.FindResource("btnCloseMark");
            btnCloseMark.Click += new RoutedEventHandler(this.bjGroup_Click);
            btnCloseMark.Foreground = new SolidColorBrush(Colors.Red);
            btnCloseMark.Icon = char.ConvertFromUtf32(0xe635);
            // With colouring on, Show is greyed as the active choice and Close is white.
            if (Config.ini_Color == "1")
            {
                btnCloseMark.Background = this.colour_show;
            }
            else
            {
                btnCloseMark.Background = this.colour_close;
            }
            this.btnMark.Items.Add(btnCloseMark);
            //显示
            MenuItem btnShowMark = new MenuItem();
            btnShowMark.Name = "btnShowMark";
            btnShowMark.DataContext = "Show";
            btnShowMark.Header = Application.Current.FindResource("btnShowMark");
            btnShowMark.Click += new RoutedEventHandler(this.bjGroup_Click);
            btnShowMark.Foreground = new SolidColorBrush(Colors.Green);

            btnShowMark.Icon = char.ConvertFromUtf32(0xe634);
            if (Config.ini_Color == "1")
            {
                btnShowMark.Background = this.colour_close;
            }
            else
            {
                btnShowMark.Background = this.colour_show;
            }
            this.btnMark.Items.Add(btnShowMark);

            this.btnMark.Items.Add(new Separator());

            // Mark entries carry "0" to "5" as DataContext, and bjGroup_Click writes that value to
            // shell.Color. Entries 1 to 5 use the same colours that add_shell maps, e.g. RGB
            // 219,112,147 equals #DB7093.
            MenuItem item = new MenuItem();
            item.Name = "fzGroup";
            item.DataContext = "0";
            // Entry "0" is labelled NULL; add_shell maps it to no colour.
            item.Header = (string.Format("{0}-{1}", Application.Current.FindResource("TB_Mark"), "NULL"));
            item.Click += new RoutedEventHandler(this.bjGroup_Click);
            item.Icon = char.ConvertFromUtf32(0xe663);
            item.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            this.btnMark.Items.Add(item);

            MenuItem item1 = new MenuItem();
            item1.Name = "fzGroup";
            item1.DataContext = "1";
            item1.Header = (string.Format("{0}-{1}", Application.Current.FindResource("TB_Mark"), "1"));
            item1.Click += new RoutedEventHandler(this.bjGroup_Click);
            item1.Icon = char.ConvertFromUtf32(0xe663);
            item1.Background = new SolidColorBrush(Color.FromRgb(219, 112, 147));
            this.btnMark.Items.Add(item1);

            MenuItem item2 = new MenuItem();
            item2.Name = "fzGroup";
            item2.DataContext = "2";
            item2.Header = (string.Format("{0}-{1}", Application.Current.FindResource("TB_Mark"), "2"));
            item2.Click += new RoutedEventHandler(this.bjGroup_Click);
            item2.Icon = char.ConvertFromUtf32(0xe663);
            item2.Background = new SolidColorBrush(Color.FromRgb(153, 50, 204));
            this.btnMark.Items.Add(item2);

            MenuItem item3 = new MenuItem();
            item3.Name = "fzGroup";
            item3.DataContext = "3";
            item3.Header = (string.Format("{0}-{1}", Application.Current.FindResource("TB_Mark"), "3"));
            item3.Click += new RoutedEventHandler(this.bjGroup_Click);
            item3.Icon = char.ConvertFromUtf32(0xe663);
            item3.Background = new SolidColorBrush(Color.FromRgb(100, 149, 237));
            this.btnMark.Items.Add(item3);

            MenuItem item4 = new MenuItem();
            item4.Name = "fzGroup";
            item4.DataContext = "4";
            item4.Header = (string.Format("{0}-{1}", Application.Current.FindResource("TB_Mark"), "4"));
            item4.Click += new RoutedEventHandler(this.bjGroup_Click);
            item4.Icon = char.ConvertFromUtf32(0xe663);
            item4.Background = new SolidColorBrush(Color.FromRgb(64, 224, 208));
            this.btnMark.Items.Add(item4);

            MenuItem item5 = new MenuItem();
            item5.Name = "fzGroup";
            item5.DataContext = "5";
            item5.Header = (string.Format("{0}-{1}", Application.Current.FindResource("TB_Mark"), "5"));
            item5.Click += new RoutedEventHandler(this.bjGroup_Click);
            item5.Icon = char.ConvertFromUtf32(0xe663);
            item5.Background = new SolidColorBrush(Color.FromRgb(220, 220, 220));
            this.btnMark.Items.Add(item5);

            if (this.main == showListView)
            {
                ShowListView.menu_btnMark_add_Exec();
            }
        }

        /// <summary>
        /// 变颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bjGroup_Click(object sender, RoutedEventArgs e)
        {
            bool IsGroup = true;
            MenuItem menuItem = (MenuItem)sender;
            //获取参数
            string DataContext = menuItem.DataContext.ToString();
            if (DataContext == "Close" || DataContext == "Show")
            {
                if (DataContext == "Show")
                {
                    Config.Set_Color("1");
                    IsGroup = true;
                }
                else
                {
                    Config.Set_Color("0");
                    IsGroup = false;
                }

            }
            else
            {
                // Picking a mark also turns colouring on, so the new colour is visible after the
                // rebind.
                Config.Set_Color("1");
                //REM：开启变色
                IList Items_list = showListView.getListViewControl().SelectedItems;
                if (this.main == showNotSizeIcon)
                {
                    Items_list = showNotSizeIcon.getListViewControl().SelectedItems;
                }
                // With nothing selected the method returns before any rebind. The Color flag set
                // just above stays on.
                if (Items_list.Count <= 0)
                {
                    return;
                }
                string err_text = "";
                for (int i = 0; i < Items_list.Count; i++)
                {
                    ComputerMessage servers = Items_list[i] as ComputerMessage;
                    string id = servers.ID;
                    // Both values go through SqlText because they are spliced into quoted SQL
                    // literals.
                    string sql_text = string.Format("update shell set Color='{0}' where id='{1}'", SqlText(DataContext), SqlText(id));
                    // err_text is overwritten on each row and is not read afterwards in this
                    // method.
                    SqlLiteHelper.UpdateData(out err_text, sql_text);
                }

            }
            BindsListViewDataSource();
            update_bj();
            // IsGroup is recomputed from ini_fz whichever branch ran above, so Show or Close here
            // never changes grouping.
            if (Config.ini_fz == "1")
            {
                IsGroup = true;
            }
            else
            {
                IsGroup = false;
            }
            if (this.main == showListView)
            {
                showListView.ShowListViewGroup(IsGroup, "Kind");
                ShowListView.menu_btnMark_add_Exec();
            }
            else if (this.main == showNotSizeIcon)
            {
                showNotSizeIcon.DOGroup(IsGroup);

            }

        }
        /// <summary>
        /// Builds the Group menu: Close and Show toggles for ini_fz, then one entry per fz row in
        /// top order.
        /// </summary>
        private void update_fz()
        {

            this.btnGroup.Items.Clear();
            //关闭
            MenuItem CloseGroup = new MenuItem();
            CloseGroup.Name = "CloseGroup";
            CloseGroup.DataContext = "Close";
            CloseGroup.Header = Application.Current.FindResource("btnCloseGroup");
            CloseGroup.Click += new RoutedEventHandler(this.fzGroup_Click);
            CloseGroup.Foreground = new SolidColorBrush(Colors.Red);
            CloseGroup.Icon = char.ConvertFromUtf32(0xe635);
            if (Config.ini_fz == "1")
            {
                CloseGroup.Background = this.colour_show;
            }
            else
            {
                CloseGroup.Background = this.colour_close;
            }
            this.btnGroup.Items.Add(CloseGroup);
            //显示
            MenuItem ShowGroup = new MenuItem();
            ShowGroup.Name = "btnShowGroup";
            ShowGroup.DataContext = "Show";
            ShowGroup.Header = Application.Current.FindResource("btnShowGroup");
            ShowGroup.Click += new RoutedEventHandler(this.fzGroup_Click);
            ShowGroup.Foreground = new SolidColorBrush(Colors.Green);

            ShowGroup.Icon = char.ConvertFromUtf32(0xe634);
            if (Config.ini_fz == "1")
            {
                ShowGroup.Background = this.colour_close;
            }
            else
            {
                ShowGroup.Background = this.colour_show;
            }
            this.btnGroup.Items.Add(ShowGroup);
            //分割条
            this.btnGroup.Items.Add(new Separator());
            //读取
            string err_text = "";
            string sql_text = "select * from fz order by top asc";
            DataTable myDataTable = SqlLiteHelper.GetDataTable(out err_text, sql_text);
            // If the query fails, the menu keeps only the two toggles.
            if (err_text == "")
            {
                for (int i = 0; i < myDataTable.Rows.Count; i++)
                {
                    MenuItem item = new MenuItem();
                    item.Name = "fzGroup";
                    // Column 0 of fz is the group id, which fzGroup_Click writes to shell.fz;
                    // column 1 is the display name.
                    item.DataContext = myDataTable.Rows[i][0].ToString();
                    item.Header = myDataTable.Rows[i][1].ToString();
                    item.Click += new RoutedEventHandler(this.fzGroup_Click);
                    item.Icon = char.ConvertFromUtf32(0xe613);
                    this.btnGroup.Items.Add(item);
                }
            }
            if (this.main == showListView)
            {
                ShowListView.menu_btnGroup_add_Exec();
            }
        }

        /// <summary>
        /// 分组设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fzGroup_Click(object sender, RoutedEventArgs e)
        {
            bool IsGroup = true;
            MenuItem menuItem = (MenuItem)sender;
            //获取参数
            string DataContext = menuItem.DataContext.ToString();
            if (DataContext == "Close" || DataContext == "Show")
            {
                if (DataContext == "Show")
                {
                    Config.Set_fz("1");
                    IsGroup = true;
                }
                else
                {
                    Config.Set_fz("0");
                    IsGroup = false;
                }

            }
            else
            {
                Config.Set_fz("1");
                IsGroup = true;
                //REM：分组
                IList Items_list = showListView.getListViewControl().SelectedItems;
                if (this.main == showNotSizeIcon)
                {
                    Items_list = showNotSizeIcon.getListViewControl().SelectedItems;
                }
                // With nothing selected the method returns before any rebuild, although ini_fz has
                // already been set to "1".
                if (Items_list.Count <= 0)
                {
                    return;
                }
                string err_text = "";
                for (int i = 0; i < Items_list.Count; i++)
                {
                    ComputerMessage servers = Items_list[i] as ComputerMessage;
                    string id = servers.ID;
                    string sql_text = string.Format("update shell set fz='{0}' where id='{1}'", SqlText(DataContext), SqlText(id));
                    SqlLiteHelper.UpdateData(out err_text, sql_text);
                }
            }
            // The menu is rebuilt before the data; both read the fz table.
            update_fz();
            BindsListViewDataSource();
            if (Config.ini_fz == "1")
            {
                IsGroup = true;
            }
            else
            {
                IsGroup = false;
            }
            if (this.main == showListView)
            {
                showListView.ShowListViewGroup(IsGroup, "Kind");
                ShowListView.menu_btnGroup_add_Exec();
            }
            else if (this.main == showNotSizeIcon)
            {
                showNotSizeIcon.DOGroup(IsGroup);

            }
        }

        /// <summary>
        /// 转义SQL文本中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #region 顶部菜单
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Navigation_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held, so the drag starts only while it is
            // pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 最小化窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 最大化或恢复窗口大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMaximize_Click(object sender, RoutedEventArgs e)
        {
            // The choice follows isMax, which this handler toggles after changing WindowState.
            if (!this.isMax)
                this.WindowState = WindowState.Maximized;
            else
                this.WindowState = WindowState.Normal;
            this.isMax = !this.isMax;
        }

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            ini windows = new ini();
            windows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? back = windows.ShowDialog();
            // Closing the settings dialog without a true result reloads the group menu and the
            // column order, which the dialog may have changed.
            if (back == false)
            {
                this.update_fz();
                this.red_list();
            }
        }
        #endregion
        /// <summary>
        /// Initialized is raised from InitializeComponent, so the language resources are switched
        /// before the constructor builds menus with FindResource.
        /// </summary>
        private void mainWindow_Initialized(object sender, EventArgs e)
        {
            //初始化软件语言
            Tool.ChangeLanguageHelper.ChangeLanguage(Properties.Settings.Default.Language == "znch" ? ini.SoftwareLanguage.Chinese : ini.SoftwareLanguage.English);
        }
        /// <summary>
        /// Raises PropertyChanged for bindings to main, ItemWidth and isMax; with no subscriber it
        /// does nothing.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region
        /// <summary>
        /// 第一个按钮事件也是从listview绑定执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnconnect_Click(object sender, RoutedEventArgs e)
        {
            this.SelectListViewRunRdpc();
        }

        /// <summary>
        /// 连接远程
        /// </summary>
        private void SelectListViewRunRdpc()
        {
            // Bounds and working area are read once, before any window is created, and are used to
            // arrange the whole batch.
            System.Drawing.Rectangle rBounds = link.get_Bounds();
            System.Drawing.Rectangle rWork = link.get_WorkingArea(rBounds);
            List<link> list_form = new List<link>();
            IList Server_Items = showListView.getListViewControl().SelectedItems;
            if (this.main == showNotSizeIcon)
            {
                Server_Items = showNotSizeIcon.getListViewControl().SelectedItems;
            }
            if (Server_Items.Count > 0)
            {

                for (int i = 0; i < Server_Items.Count; i++)
                {
                    ComputerMessage Server = Server_Items[i] as ComputerMessage;
                    string id = Server.ID;
                    // Servers whose window is already open in Config.host_list are skipped, so
                    // clicking connect twice opens nothing new.
                    if (find_shell_id(id))
                    {
                        continue;
                    }
                    server_config obj = server_config.find_id_data(id);
                    // An empty id means find_id_data found no row for this server, so it is
                    // skipped.
                    if (obj.id != "")
                    {
                        if (i == Server_Items.Count)
                        {
                            string gree = string.Format("link  {0}", obj.ip);
                            this.msg_Left_renew(gree);
                        }
                        // Server_Ini receives the values in this order: ip, user, password, name,
                        // bz.
                        string[] Outvalue = { obj.ip, obj.user, obj.password, obj.name, obj.bz };
                        link window_form = new link();
                        window_form.send_shell_id(obj.id);
                        // The offset grows with the selection index: the third selected item (i =
                        // 2) starts at (80, 80).
                        window_form.form_Location(new System.Drawing.Point(40 * i, 40 * i));
                        window_form.Server_Ini(Outvalue);
                        list_form.Add(window_form);
                    }
                }
                //排列窗口
                link.list_form_window(rWork, list_form.ToArray());
                int link_count = list_form.Count - 1;
                for (int i = 0; i <= link_count; i++)
                {
                    list_form[i].Show();
                }
                // Recording the windows here is what find_shell_id and the tile, overlay and
                // minimise buttons rely on.
                Config.host_list.AddRange(list_form);

            }
        }
        /// <summary>
        /// 查询远程
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static bool find_shell_id(string id)
        {
            int link_count = Config.host_list.Count - 1;
            for (int i = 0; i <= link_count; i++)
            {
                if (Config.host_list[i].get_shell_id() == id)
                {
                    //已经存在
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 主语言循环
        /// </summary>
        /// <returns></returns>
        private static ObservableCollection<ComputerMessage> add_shell(ObservableCollection<ComputerMessage> ListS, DataTable dtShell, int x, string group_name, int index, string exe_Path)
        {
            // Column positions in shell: 0 id, 1 address, 3 UserName, 5 display name, 6 Remark,
            // 10 mark colour. A change to the table's column order breaks this mapping.
            string id = dtShell.Rows[x][0].ToString();
            string Ip_text = dtShell.Rows[x][1].ToString();
            string UserName = dtShell.Rows[x][3].ToString();
            string display_name = dtShell.Rows[x][5].ToString();
            string Remark = dtShell.Rows[x][6].ToString();
            string Color = dtShell.Rows[x][10].ToString();
            string fz_color = "";
            // Mark colours apply only while colouring is on. A Color outside "1" to "5" leaves
            // fz_color empty.
            if (Config.ini_Color == "1")
            {
                if (Color == "1")
                {
                    fz_color = "#DB7093";
                }
                if (Color == "2")
                {
                    fz_color = "#9932CC";
                }
                if (Color == "3")
                {
                    fz_color = "#6495ED";
                }
                if (Color == "4")
                {
                    fz_color = "#40E0D0";
                }
                if (Color == "5")
                {
                    fz_color = "#DCDCDC";
                }
            }

            //获取ip地点信息
            string location = "";

            try
            {
                string pattern_ip = @"\A[^\:]+";
                string ip = "-";
                // Only host-like text (letters, digits, dots, hyphens, optionally ":port" of up to
                // five digits) is cut to its host part, e.g. "host:3389" gives "host". Anything
                // else passes on as "-".
                if (Ip_text != null && System.Text.RegularExpressions.Regex.IsMatch(Ip_text, @"\A[A-Za-z0-9\.\-]+(?:\:\d{1,5})?\z"))
                {
                    ip = System.Text.RegularExpressions.Regex.Match(Ip_text, pattern_ip).Value;
                }
                if (ip != "")
                {
                    // The location is looked up only when server_config.IsServerAddress accepts
                    // the address; it is formatted as "country area".
                    if (Shellx.server_config.IsServerAddress(ip))
                    {
                        var ip_info = SqlLiteHelper.qq.GetIPLocation(ip);
                        location = string.Format("{0} {1}", ip_info.country.ToString(), ip_info.area.ToString());
                    }
                }
            }
            catch (DivideByZeroException err)
            {
                Msg.add("physical position", "err:" + err.Message);
            }
            //处理头像数据
            string img_Path_data = string.Format("{0}.jpg", id);
            string img_Path = exe_Path + "data\\" + img_Path_data;
            if (!File.Exists(img_Path))
            {
                img_Path = exe_Path + "data\\" + "host.png";
            }
            string rgb_z = "";
            // A remark gets a grey text colour; an empty remark leaves Remark_Rgb empty.
            if (Remark != "")
            {
                rgb_z = "#B5B5B5";
            }
            // The name uses the mark colour when there is one and #DCDCDC otherwise.
            string Name_Rgb = "#DCDCDC";
            if (fz_color != "")
            { Name_Rgb = fz_color; }
            // index is the row's position in ListS. upper, lower and listView1_Selected use it to
            // find neighbours in the shown view's Items.
            ListS.Add(new ComputerMessage()
            {
                ID = id, name = display_name, IP = Ip_text, UserName = UserName, Ping = "-", Ping_Rgb = "", Location = location,Mark=fz_color,
                PlatForm = "\uE6A0", Kind = group_name, Remark = Remark, index = index, Img_Path = img_Path, Remark_Rgb = rgb_z, name_Rgb = Name_Rgb
            });
            return ListS;
        }

        /// <summary>
        /// Reloads every server from SQLite into a new ListS and rebuilds both views over it. It
        /// reselects the shown view, reapplies column order and groups the icon view. It also
        /// refreshes both status-bar texts.
        /// </summary>
        private void BindsListViewDataSource()
        {

            // A fresh collection replaces the static one, so ping replies posted from now on look
            // up rows in the new list.
            ListS = new ObservableCollection<ComputerMessage>();
            string exe_Path = AppDomain.CurrentDomain.BaseDirectory;
            string config_fz = Config.ini_fz;
            string err_text_fz = "";
            string err_text_shell = "";
            string sql_text = "select * from fz order by top asc";
            DataTable dtFz = SqlLiteHelper.GetDataTable(out err_text_fz, sql_text);
            sql_text = "select * from shell order by top asc";
            DataTable dtShell = SqlLiteHelper.GetDataTable(out err_text_shell, sql_text);

            ArrayList list_shell = new ArrayList();
            int index = 0;
            // Grouped order follows fz order, then leftovers. Example: groups G1 (id 1) and G2 (id
            // 2), and shells a (fz 2), b (fz 1), c (fz 9). The result is b (index 0, Kind G1), a
            // (1, G2), c (2, NULL Host).
            if (config_fz == "1")
            {
                //REM：分组
                if (err_text_fz == "")
                {
                    string fz_null_text = "NULL Host";
                    for (int n = 0; n < dtFz.Rows.Count; n++)
                    {

                        string fz_id = dtFz.Rows[n][0].ToString();
                        fz_null_text = dtFz.Rows[n][1].ToString();
                        for (int m = 0; m < dtShell.Rows.Count; m++)
                        {
                            // Column 9 of shell holds the group id that is compared with fz column
                            // 0.
                            string fz_text = dtShell.Rows[m][9].ToString();

                            if (fz_text == fz_id)
                            {
                                string id = dtShell.Rows[m][0].ToString();
                                // Ids placed in a group are remembered so that the leftover pass
                                // below adds each server only once.
                                list_shell.Add(id);

                                ListS = add_shell(ListS, dtShell, m, fz_null_text, index, exe_Path);
                                index = index + 1;
                            }
                        }
                    }
                    // Servers whose group id matches no fz row are appended last under the fixed
                    // Kind "NULL Host".
                    fz_null_text = "NULL Host";
                    for (int m = 0; m < dtShell.Rows.Count; m++)
                    {

                        string ls_id = dtShell.Rows[m][0].ToString();
                        if (!list_shell.Contains(ls_id))
                        {
                            ListS = add_shell(ListS, dtShell, m, fz_null_text, index, exe_Path);
                            index = index + 1;
                        }
                    }
                }
            }
            else
            {
                if (err_text_shell == "")
                {
                    for (int n = 0; n < dtShell.Rows.Count; n++)
                    {
                        // Ungrouped rows get an empty Kind and keep the shell table's top order.
                        ListS = add_shell(ListS, dtShell, n, "", index, exe_Path);
                        index = index + 1;
                    }
                }
            }
            // The count is the number of shell rows, which equals ListS's length whether or not
            // grouping is on.
            string text_count = string.Format("{0}{1}", dtShell.Rows.Count, Application.Current.FindResource("msg_shll_t"));
            msg_Right_renew(text_count);
            msg_Left_renew((string)Application.Current.FindResource("msg_Left"));
            #region 列表方式
            // Both views are built anew from the fresh ListS, so every caller reapplies grouping
            // after a rebind. The replaced list view's handlers on the shared menu events go with it.
            showListView?.Execute_remove();
            showListView = new ShowListView(ListS);
            #endregion
            #region 大小化方式
            // The icon view is rebuilt with the middle style every time; ItemWidth carries the
            // chosen size.
            showNotSizeIcon = new ShowNotSizeIcon(ListS, ShowNotSizeIcon.IconStyle.middle);
            #endregion
            // The views were replaced, so main must be pointed at the new instance that matches
            // ini_list_run.
            set_stzt();
            red_list();
            // Only the icon view is grouped here.
            if (this.main == showNotSizeIcon)
            {
                if (Config.ini_fz == "1")
                {
                    showNotSizeIcon.DOGroup(true);
                }
            }
        }

        /// <summary>
        /// 添加新的服务器
        /// </summary>
        private void AddOrEditListViewDataSource(OperType type)
        {

            host windows = new host();
            if (type == OperType.Edit)
            {
                //REM：为空什么都不做
                IList Server_Items = showListView.getListViewControl().SelectedItems;
                if (this.main == showNotSizeIcon)
                {
                    Server_Items = showNotSizeIcon.getListViewControl().SelectedItems;
                }
                if (Server_Items.Count <= 0)
                {
                    return;
                }
                // With several servers selected, only the first one is edited.
                ComputerMessage Server = Server_Items[0] as ComputerMessage;
                windows._Action = "EDIT";
                server_config obj = server_config.find_id_data(Server.ID);
                if (obj.id == "")
                {
                    return;
                }
                windows._id = obj.id;
            }
            windows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? back = windows.ShowDialog();
            if (back == false)
            {
                //读取数据库

                this.BindsListViewDataSource();
                bool IsGroup = true;
                if (Config.ini_fz == "1")
                {
                    IsGroup = true;
                }
                else
                {
                    IsGroup = false;
                }
                if (this.main == showListView)
                {
                    showListView.ShowListViewGroup(IsGroup, "Kind");
                }
                else if (this.main == showNotSizeIcon)
                {
                    showNotSizeIcon.DOGroup(IsGroup);

                }
            }
        }
        /// <summary>
        /// Deletes every selected server from shell and removes its avatar file, then rebinds and
        /// regroups. The rebind comes after the loop, so SelectedItems is not rebuilt while it is
        /// being read.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            IList Server_Items = showListView.getListViewControl().SelectedItems;
            if (this.main == showNotSizeIcon)
            {
                Server_Items = showNotSizeIcon.getListViewControl().SelectedItems;
            }
            if (Server_Items.Count <= 0)
            {
                return;
            }
            string err_text = "";
            for (int i = 0; i < Server_Items.Count; i++)
            {
                ComputerMessage Server = Server_Items[i] as ComputerMessage;

                string id = Server.ID;

                string sql_text = string.Format("delete from shell where id= '{0}'", SqlText(id));
                SqlLiteHelper.UpdateData(out err_text, sql_text);

                //删除头像
                string img = AppDomain.CurrentDomain.BaseDirectory + "data\\" + id + ".jpg";
                // File.Delete does nothing when the avatar file is missing.
                File.Delete(img);
            }
            // err_text holds only the result of the last delete, because each UpdateData call
            // overwrites it.
            if (err_text == "")
            {
                this.BindsListViewDataSource();
                bool IsGroup = true;
                if (Config.ini_fz == "1")
                {
                    IsGroup = true;
                }
                else
                {
                    IsGroup = false;
                }
                if (this.main == showListView)
                {
                    showListView.ShowListViewGroup(IsGroup, "Kind");
                }
                else if (this.main == showNotSizeIcon)
                {
                    showNotSizeIcon.DOGroup(IsGroup);

                }
            }
            else
            {
                CommonSettings.WinMessage((string)Application.Current.FindResource("del_defeated"), "操作提示");
            }
        }
        #endregion
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            AddOrEditListViewDataSource(OperType.Add);

        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            AddOrEditListViewDataSource(OperType.Edit);
        }


        private void btnaBout_Click(object sender, RoutedEventArgs e)
        {
            About windows = new About();
            windows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            windows.ShowDialog();
        }


        /// <summary>
        /// 平铺
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTiled_Click(object sender, RoutedEventArgs e)
        {

            System.Drawing.Rectangle r_bounds = link.get_Bounds();
            System.Drawing.Rectangle r_work = link.get_WorkingArea(r_bounds);
            List<link> list_form = new List<link>();
            int link_count = Config.host_list.Count - 1;
            for (int i = 0; i <= link_count; i++)
            {
                Config.host_list[i].WindowState = WindowState.Normal;
                list_form.Add(Config.host_list[i]);
            }
            if (list_form.Count == 0)
            {
                // An empty Config.host_list shows the "link_host_err" message.
                if (Config.host_list.Count == 0)
                {
                    //err
                    MessageBox.Show((string)Application.Current.FindResource("link_host_err"));
                }
                else
                {
                    //null
                    MessageBox.Show((string)Application.Current.FindResource("link_host_null"));
                }
            }
            else
            {
                if (!link.list_form_Tile(r_work, list_form.ToArray()))
                {
                    //max
                    MessageBox.Show((string)Application.Current.FindResource("link_host_max"));
                }
            }
        }

        /// <summary>
        /// 叠加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOverlay_Click(object sender, RoutedEventArgs e)
        {

            System.Drawing.Rectangle r_bounds = link.get_Bounds();
            System.Drawing.Rectangle r_work = link.get_WorkingArea(r_bounds);
            List<link> list_form = new List<link>();
            int link_count = Config.host_list.Count - 1;
            for (int i = 0; i <= link_count; i++)
            {
                Config.host_list[i].WindowState = WindowState.Normal;
                Config.host_list[i].form_Size(Config.host_list[i].get_form_size());
                list_form.Add(Config.host_list[i]);
            }
            if (list_form.Count == 0)
            {
                if (Config.host_list.Count == 0)
                {
                    //err
                    MessageBox.Show((string)Application.Current.FindResource("link_host_err"));
                }
                else
                {
                    //null
                    MessageBox.Show((string)Application.Current.FindResource("link_host_null"));
                }
            }
            else
            {
                link.list_form_window(r_work, list_form.ToArray());
            }
        }

        /// <summary>
        /// 最小化/大化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.WindowState getwindow = WindowState.Normal;
            System.Drawing.Rectangle r_bounds = link.get_Bounds();
            // An empty bounds rectangle stops the method before any window is touched.
            if (r_bounds.IsEmpty)
            {
                return;
            }
            List<link> list_form = new List<link>();
            int link_count = Config.host_list.Count - 1;
            for (int i = 0; i <= link_count; i++)
            {
                list_form.Add(Config.host_list[i]);
                if (Config.host_list[i].WindowState != WindowState.Minimized)
                {
                    getwindow = WindowState.Minimized;
                }
            }
            if (list_form.Count == 0)
            {
                if (Config.host_list.Count == 0)
                {
                    //err
                    MessageBox.Show((string)Application.Current.FindResource("link_host_err"));
                }
                else
                {
                    //null
                    MessageBox.Show((string)Application.Current.FindResource("link_host_null"));
                }
            }
            else
            {
                link_count = list_form.Count - 1;
                for (int i = 0; i <= link_count; i++)
                {
                    list_form[i].WindowState = getwindow;
                }
            }

        }

        #region  调整tree顺序
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            this.upper();
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            this.lower();
        }
        /// <summary>
        /// Moves each selected server up by giving it a top value just below that of the item above
        /// it in the shown view. The method then rebinds and reapplies grouping.
        /// </summary>
        private void upper()
        {
            IList Server_Items = showListView.getListViewControl().SelectedItems;
            if (this.main == showNotSizeIcon)
            {
                Server_Items = showNotSizeIcon.getListViewControl().SelectedItems;
            }
            if (Server_Items.Count <= 0)
            {
                return;
            }
            string err_text = "";
            for (int i = 0; i < Server_Items.Count; i++)
            {

                ComputerMessage servers = Server_Items[i] as ComputerMessage;

                // A selected server at index 0 returns at once. Servers not yet handled are
                // skipped, and nothing is rebound.
                if (servers.index <= 0)
                {
                    return;
                }
                else
                {
                    //转换为server对象

                    ComputerMessage tree_server_item = showListView.getListViewControl().Items[servers.index - 1] as ComputerMessage;
                    if (this.main == showNotSizeIcon)
                    {
                        tree_server_item = showNotSizeIcon.getListViewControl().Items[servers.index - 1] as ComputerMessage;
                    }

                    server_config tree_server = server_config.find_id_data(tree_server_item.ID);
                    // If either server is missing from the table, the method returns without
                    // rebinding.
                    if (tree_server.id == "")
                    {
                        return;
                    }
                    string tree_server_top = tree_server.top;

                    server_config server = server_config.find_id_data(servers.ID);
                    if (server.id == "")
                    {
                        return;
                    }
                    string server_id = server.id;

                    string sql_text_server = string.Format("select * from shell where top='{0}'", SqlText(tree_server_top));

                    DataTable dtSelect = SqlLiteHelper.GetDataTable(out err_text, sql_text_server);
                    // Example: a neighbour with top "5" normally finds at least itself, so the
                    // selected server gets "4" and sorts before it under "order by top asc".
                    // int.Parse throws on a non-numeric top.
                    if (dtSelect.Rows.Count >= 1)
                    {
                        //需要变更
                        tree_server_top = Convert.ToString(int.Parse(tree_server_top) - 1);
                    }

                    sql_text_server = string.Format("update shell set top='{0}' where id='{1}'", SqlText(tree_server_top), SqlText(server_id));
                    SqlLiteHelper.UpdateData(out err_text, sql_text_server);

                }
            }
            // The message is shown on failure, but the data is reloaded in both cases.
            if (err_text == "")
            {
                this.BindsListViewDataSource();
            }
            else
            {
                CommonSettings.WinMessage((string)Application.Current.FindResource("ping_err"), "操作提示");
                this.BindsListViewDataSource();
            }

            bool IsGroup = true;
            if (Config.ini_fz == "1")
            {
                IsGroup = true;
            }
            else
            {
                IsGroup = false;
            }
            if (this.main == showListView)
            {
                showListView.ShowListViewGroup(IsGroup, "Kind");
            }
            else if (this.main == showNotSizeIcon)
            {
                showNotSizeIcon.DOGroup(IsGroup);

            }
        }
        /// <summary>
        /// Mirror of upper: each selected server gets a top value one above that of the item below
        /// it in the shown view, and then the method rebinds and regroups.
        /// </summary>
        private void lower()
        {

            IList Server_Items = showListView.getListViewControl().SelectedItems;
            IList lsv_Items = showListView.getListViewControl().Items;
            if (this.main == showNotSizeIcon)
            {
                Server_Items = showNotSizeIcon.getListViewControl().SelectedItems;
                lsv_Items = showNotSizeIcon.getListViewControl().Items;
            }
            if (Server_Items.Count <= 0)
            {
                return;
            }
            string err_text = "";
            for (int i = 0; i < Server_Items.Count; i++)
            {

                ComputerMessage servers = Server_Items[i] as ComputerMessage;
                // A selected server already in the last position returns at once, with no rebind.
                if (servers.index >= lsv_Items.Count - 1)
                {
                    return;
                }
                else
                {
                    //转换为server对象
                    ComputerMessage tree_server_item = showListView.getListViewControl().Items[servers.index + 1] as ComputerMessage;
                    if (this.main == showNotSizeIcon)
                    {
                        tree_server_item = showNotSizeIcon.getListViewControl().Items[servers.index + 1] as ComputerMessage;
                    }

                    server_config tree_server = server_config.find_id_data(tree_server_item.ID);
                    if (tree_server.id == "")
                    {
                        return;
                    }
                    string tree_server_top = tree_server.top;

                    server_config server = server_config.find_id_data(servers.ID);
                    if (server.id == "")
                    {
                        return;
                    }
                    string server_id = server.id;

                    string sql_text_server = string.Format("select * from shell where top='{0}'", SqlText(tree_server_top));

                    DataTable dtSelect = SqlLiteHelper.GetDataTable(out err_text, sql_text_server);
                    // Example: a neighbour with top "5" gives the selected server "6", so it sorts
                    // after that neighbour.
                    if (dtSelect.Rows.Count >= 1)
                    {
                        //需要变更
                        tree_server_top = Convert.ToString(int.Parse(tree_server_top) + 1);
                    }

                    sql_text_server = string.Format("update shell set top='{0}' where id='{1}'", SqlText(tree_server_top), SqlText(server_id));
                    SqlLiteHelper.UpdateData(out err_text, sql_text_server);

                }
            }
            if (err_text == "")
            {
                this.BindsListViewDataSource();
            }
            else
            {
                CommonSettings.WinMessage("失败", "操作提示");
                this.BindsListViewDataSource();
            }
            bool IsGroup = true;
            if (Config.ini_fz == "1")
            {
                IsGroup = true;
            }
            else
            {
                IsGroup = false;
            }
            if (this.main == showListView)
            {
                showListView.ShowListViewGroup(IsGroup, "Kind");
            }
            else if (this.main == showNotSizeIcon)
            {
                showNotSizeIcon.DOGroup(IsGroup);

            }
        }
        #endregion

        /// <summary>
        /// Enables or disables the toolbar buttons to match the current selection. When the column
        /// list is shown, the same states go to its menu through the ShowListView wrappers.
        /// </summary>
        private void listView1_Selected()
        {
            IList lsv_Server = showListView.getListViewControl().Items;
            IList lsv_Server_Items = showListView.getListViewControl().SelectedItems;
            if (this.main == showNotSizeIcon)
            {
                lsv_Server_Items = showNotSizeIcon.getListViewControl().SelectedItems;
                lsv_Server = showNotSizeIcon.getListViewControl().Items;
            }
            // With nothing selected, every selection-dependent button is disabled.
            if (lsv_Server_Items.Count == 0)
            {
                this.btnconnect.IsEnabled = false;
                this.btnEdit.IsEnabled = false;
                this.btnDelete.IsEnabled = false;
                this.btnUp.IsEnabled = false;
                this.btnDown.IsEnabled = false;
                this.btnGroup.IsEnabled = false;
                this.btnMark.IsEnabled = false;
                if (this.main == showListView)
                {
                    ShowListView.menu_btnconnect_Exec(false);
                    ShowListView.menu_btnEdit_Exec(false);
                    ShowListView.menu_btnDelete_Exec(false);
                    ShowListView.menu_btnUp_Exec(false);
                    ShowListView.menu_btnMark_Exec(false);
                    ShowListView.menu_btnGroup_Exec(false);
                    ShowListView.menu_btnDown_Exec(false);
                }
            }
            else
            {
                this.btnconnect.IsEnabled = true;
                this.btnEdit.IsEnabled = true;
                this.btnDelete.IsEnabled = true;
                this.btnGroup.IsEnabled = true;
                this.btnMark.IsEnabled = true;
                if (this.main == showListView)
                {
                    ShowListView.menu_btnconnect_Exec(true);
                    ShowListView.menu_btnEdit_Exec(true);
                    ShowListView.menu_btnDelete_Exec(true);
                    ShowListView.menu_btnMark_Exec(true);
                    ShowListView.menu_btnGroup_Exec(true);
                }
                ComputerMessage startServer = lsv_Server_Items[0] as ComputerMessage;
                //判断如果0
                if (startServer.index <= 0)
                {
                    this.btnUp.IsEnabled = false;
                    this.btnDown.IsEnabled = true;
                    if (this.main == showListView)
                    {
                        ShowListView.menu_btnUp_Exec(false);
                        ShowListView.menu_btnDown_Exec(true);
                    }
                }
                else
                {
                    //判断如果结尾
                    if (startServer.index == lsv_Server.Count - 1)
                    {
                        this.btnUp.IsEnabled = true;
                        this.btnDown.IsEnabled = false;
                        if (this.main == showListView)
                        {
                            ShowListView.menu_btnUp_Exec(true);
                            ShowListView.menu_btnDown_Exec(false);
                        }
                    }
                    else
                    {
                        this.btnUp.IsEnabled = true;
                        this.btnDown.IsEnabled = true;
                        if (this.main == showListView)
                        {
                            ShowListView.menu_btnUp_Exec(true);
                            ShowListView.menu_btnDown_Exec(true);
                        }
                    }
                }
            }

        }
      

    }

}
