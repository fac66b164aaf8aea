/*
 * Code behind the rename tab user control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DateNaChan
{
    /// <summary>
    /// UCReNameTab.xaml の相互作用ロジック
    /// </summary>
    public partial class UCReNameTab : UserControl
    {
        public UCReNameTab()
        {
            this.InitializeComponent();
        }
    }
}
