/*
 * Code behind a rename progress window. Its button requests cancellation by setting the static
 * HasCancel flag of DirFileRename.
 */
using System.Windows;

namespace DateNaChan
{
    /// <summary>
    /// ProgressWindowRN.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressWindowRN : Window
    {
        public ProgressWindowRN()
        {
            InitializeComponent();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            DirFileRename.HasCancel = true;
        }
    }
}
