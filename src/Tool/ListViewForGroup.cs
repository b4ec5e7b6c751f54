using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Shellx.Tool
{
    public class ListViewForGroup
    {
        /// <summary>
        /// Works on the default view shared by everything bound to the same ItemsSource, so
        /// grouping shows in every control using that collection.
        /// </summary>
        public static void DoGroup(ListView TargetListView, bool state, string GroupingProperty)
        {

            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(TargetListView.ItemsSource);

            PropertyGroupDescription description = new PropertyGroupDescription(GroupingProperty);

            if (state)
            {
                // Each call with state true adds another description, so repeated calls nest one
                // more grouping level; false removes all levels.
                view.GroupDescriptions.Add(description);
            }
            else
            {
                view.GroupDescriptions.Clear();
            }



        }
    }
}
