/*
 * Holds a single shared settings object with the theme color name, the executable's folder and a
 * tree item.
 */
using System.Windows;
using System.Windows.Controls;

namespace DateNaChan
{
    internal class DNCcfg
    {
        public string STYLE_COLOR { get; set; } = "None";

        private DNCcfg()
        {
        }

        public string CurentDir { get; set; }
        public TreeViewItem TRVItem { get; set; }

        public static DNCcfg DNCCFG { get; } = new DNCcfg();
    }
}
