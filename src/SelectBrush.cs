/*
 * Swaps the application's theme brushes at run time. It loads one of a fixed set of XAML resource
 * dictionaries from the UIUTL assembly and merges it into the application resources. One shared
 * instance remembers the dictionary it merged last, so the next call can remove it.
 */
using System;
using System.Windows;

namespace DateNaChan
{
    internal class SelectBrush
    {
        public static SelectBrush Current { get; } = new SelectBrush();

        private SelectBrush()
        {
        }

        private ResourceDictionary _brush;

        public void ChangeStyleColor(string BrushName)
        {
            // Each call merges a new dictionary after the earlier ones. Later merged dictionaries
            // win key lookups, so the newest theme applies. Once it has loaded, the dictionary of
            // the call before is removed.
            var resources = new ResourceDictionary();
            Application.Current.Resources.MergedDictionaries.Add(resources);
            var style = "";
            // Unknown names, null included, fall back to "BrushNone".
            switch (BrushName)
            {
                case "None":
                    style = "BrushNone";
                    break;
                case "Blue":
                    style = "BrushBlue";
                    break;
                case "Green":
                    style = "BrushGreen";
                    break;
                case "Orange":
                    style = "BrushOrange";
                    break;
                case "Purple":
                    style = "BrushPurple";
                    break;
                case "SkyBlue":
                    style = "BrushSkyBlue";
                    break;
                case "Red":
                    style = "BrushRed";
                    break;
                case "Yellow":
                    style = "BrushYellow";
                    break;
                default:
                    style = "BrushNone";
                    break;
            }

            try
            {
                resources.Source = new Uri("pack://application:,,,/UIUTL;component/Styles/" + style + ".xaml",
                    UriKind.RelativeOrAbsolute);
                // This runs only if Source loaded without an exception. On the first call _brush
                // is null and nothing is removed. If loading fails, the new empty dictionary stays
                // merged and the previous theme remains in effect.
                Application.Current.Resources.MergedDictionaries.Remove(_brush);
                _brush = resources;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Load Resources Source", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // The name is stored as given, even when it fell back to BrushNone, so MWClose saves
            // an unknown name unchanged.
            DNCcfg.DNCCFG.STYLE_COLOR = BrushName;
        }
    }
}
