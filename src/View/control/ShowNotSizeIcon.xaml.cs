/*
 * A WPF user control that shows the caller's ComputerMessage collection in a ListView and forwards
 * its toolbar clicks, selection changes and mouse clicks to static MainWindow methods. Unlike
 * ShowListView, it subscribes to no static events and builds no submenus; grouping goes through
 * ListViewForGroup by way of DOGroup.
 */
using Shellx.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Shellx.View.control
{
    public partial class ShowNotSizeIcon : System.Windows.Controls.UserControl
    {
        private int w;

        public int W
        {
            get { return this.w; }
            set { this.w = value; }
        }

        public ListView getListViewControl()
        {
            return this.listView;
        }



        public ShowNotSizeIcon(ObservableCollection<ComputerMessage> message, IconStyle icon)
        {
            this.W = 123;
            this.InitializeComponent();

            // The control holds the caller's collection object, so changes made through that
            // collection appear here.
            this.listView.ItemsSource = message;
        }
        /// <summary>
        /// Groups by Kind unless told otherwise; a null property name leaves the current grouping
        /// untouched rather than clearing it, even when isGroup is false.
        /// </summary>
        public void DOGroup(bool isGroup, string GroupingProperty = "Kind")
        {
            if (GroupingProperty != null)
            {
                Shellx.Tool.ListViewForGroup.DoGroup(this.listView, isGroup, GroupingProperty);

            }
        }

        public enum IconStyle
        {
            max, min, middle
        }
      

     
 

        #region 菜单点击响应
        private void btnconnect_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_btnconnect_Exec();
        }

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

            MainWindow.menu_btnDelete_Click_Exec(sender,e);
        }
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_upper_Exec();
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.menu_lower_Exec();
        }



        #endregion

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow.menu_listView1_Selected_Exec();
        }

        /// <summary>
        /// WPF raises MouseDown once per click with a rising ClickCount, so a double click first
        /// runs the selection handler (count 1) and then connect (count 2); a third quick click
        /// does neither.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {


                MainWindow.menu_listView1_Selected_Exec();

            }
            if (e.ClickCount == 2)
            {
                MainWindow.menu_btnconnect_Exec();

            }



        }
    }
}
