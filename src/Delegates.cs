/*
 * Declares callback delegate types whose signatures take a routed-event sender and arguments, a
 * string, an OperType, or no parameters at all, plus the OperType enum.
 */
using System.Windows;

namespace Shellx
{
    public delegate void Execute_AddOrEditListViewDataSource(OperType type);
    public delegate void Execute_Right_renew(string data);
    public delegate void Execute_bjGroup_Click(object sender, RoutedEventArgs e);
    public delegate void Execute_btnDelete_Click(object sender, RoutedEventArgs e);
    public delegate void Execute_btnconnect();
    public delegate void Execute_fzGroup_Click(object sender, RoutedEventArgs e);
    public delegate void Execute_listView1_Selected();
    public delegate void Execute_lower();
    public delegate void Execute_msGroup_Click(object sender, RoutedEventArgs e);
    public delegate void Execute_msg_Left_renew(string data);
    public delegate void Execute_upper();

    /// <summary>
    /// Explicit values Add = 0 and Edit = 1 keep the mapping stable when the enum is cast to or
    /// from an integer.
    /// </summary>
    public enum OperType
    {
        Add = 0,
        Edit = 1
    }
}
