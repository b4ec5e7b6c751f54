using System.Windows;

namespace Shellx
{
    public class CommonSettings
    {
        /// <summary>
        /// Shows text in a message box with the caption given.
        /// </summary>
        public static void WinMessage(string text, string caption)
        {
            MessageBox.Show(text, caption);
        }
    }
}
