using System.ComponentModel;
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

            ICollectionView view = CollectionViewSource.GetDefaultView(TargetListView.ItemsSource);

            PropertyGroupDescription description = new PropertyGroupDescription(GroupingProperty);

            // A call leaves exactly one grouping level when state is true, and none when false.
            view.GroupDescriptions.Clear();
            if (state)
            {
                view.GroupDescriptions.Add(description);
            }



        }
    }
}
