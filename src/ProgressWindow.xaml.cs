/*
 * Code behind a progress window. Its button requests cancellation by setting the static HasCancel
 * flags of DirFileItems and DDGetFoldersFiles.
 */
using System.Windows;

namespace DateNaChan
{
    /// <summary>
    /// ProgressWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            this.InitializeComponent();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            DirFileItems.HasCancel = true;
            DDGetFoldersFiles.HasCancel = true;
        }
    }
}
