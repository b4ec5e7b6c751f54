/*
 * Switches the displayed language at run time: it loads a XAML resource dictionary, records the
 * choice in user settings and merges the dictionary into the application resources.
 */
using static Shellx.ini;
using System;
using System.Windows;

namespace Shellx.Tool
{
    public class ChangeLanguageHelper
    {
        /// <summary>
        /// Only SoftwareLanguage.Chinese loads Chinese; every other value falls back to English.
        /// </summary>
        public static void ChangeLanguage(SoftwareLanguage kind)
        {
            ResourceDictionary dict = null;
            if (kind == SoftwareLanguage.Chinese)
            {
                try
                {
                    dict = Application.LoadComponent(new Uri(@"/Resource/ResourceDictionary/zhcn.xaml", UriKind.Relative)) as ResourceDictionary;
                    Shellx.Properties.Settings.Default.Language = "znch";
                  
                }
                catch (Exception ex)
                {
                    // A load failure is only shown; dict stays null, so nothing is saved or merged
                    // below, while the English branch lets its failures reach the caller.
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                dict = Application.LoadComponent(new Uri(@"/Resource/ResourceDictionary/enus.xaml", UriKind.Relative)) as ResourceDictionary;
                Shellx.Properties.Settings.Default.Language = "enus";
              
               
            }
          
                if (dict != null)
                {
                    Shellx.Properties.Settings.Default.Save();
                    // Earlier dictionaries stay merged, but WPF resolves a key from the last-added
                    // dictionary first.
                    Application.Current.Resources.MergedDictionaries.Add(dict);
                }
          
        }



    }
}
