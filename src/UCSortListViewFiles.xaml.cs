/*
 * Sorts the file list when a column header is clicked. A header clicked for the first time sorts
 * ascending, and clicking the same header again flips the direction. The clicked header gets an up
 * or down arrow template, and the header sorted before loses its arrow. Header captions are mapped
 * to item property names and applied as a single SortDescription on the default collection view of
 * FilesLv.ItemsSource. The 変更 column is never sorted and leaves the remembered header and
 * direction unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace DateNaChan
{
    /// <summary>UCSortListViewFiles.xaml の相互作用ロジック</summary>
    public partial class UCSortListViewFiles : UserControl
    {
        /// <summary>
        /// Remembers which header was sorted last and in which direction, so the next click can
        /// flip the direction; null means nothing has been sorted yet.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private System.ComponentModel.ListSortDirection _lastDirection = System.ComponentModel.ListSortDirection.Ascending;

        public UCSortListViewFiles()
        {
            this.InitializeComponent();
        }
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // With no ItemsSource there is no collection view to sort.
            if (FilesLv.ItemsSource == null)
                return;
            GridViewColumnHeader headerClicked =
                    e.OriginalSource as GridViewColumnHeader;
            // The Padding header fills the space right of the last column and has no Column, so
            // reading headerClicked.Column on it would fail.
            if (headerClicked != null &&
                headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                System.ComponentModel.ListSortDirection direction;
                // Example: clicking ファイル名 sorts ascending, clicking it again sorts descending, and
                // then clicking 属性 starts again at ascending.
                if (headerClicked != _lastHeaderClicked)
                {
                    direction = System.ComponentModel.ListSortDirection.Ascending;
                }
                else
                {
                    if (_lastDirection == System.ComponentModel.ListSortDirection.Ascending)
                    {
                        direction = System.ComponentModel.ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = System.ComponentModel.ListSortDirection.Ascending;
                    }
                }
                var columnHeader = headerClicked.Column.Header as string;
                Sort(columnHeader, direction);
                // Returning here skips the arrow update and the remembered state, so a 変更 click
                // leaves the earlier sort and its arrow as they were.
                if (columnHeader == "変更")
                    return;
                if (direction == System.ComponentModel.ListSortDirection.Ascending)
                {
                    headerClicked.Column.HeaderTemplate =
                      Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate =
                      Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }
                // Remove arrow from previously sorted header
                if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                {
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }
                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }

        private void Sort(string sortBy, System.ComponentModel.ListSortDirection direction)
        {
            var dataView =
              System.Windows.Data.CollectionViewSource.GetDefaultView(FilesLv.ItemsSource);
            // A caption that matches no case is used unchanged as the property name.
            string propertyName = sortBy;
            switch (sortBy)
            {
                case "番号":
                    {
                        propertyName = "Id";
                        break;
                    }
                case "変更":
                    {
                        break;
                    }
                case "ファイル名":
                    {
                        propertyName = "FileName";
                        break;
                    }
                case "作成日時":
                    {
                        propertyName = "Date1";
                        break;
                    }
                case "更新日時":
                    {
                        propertyName = "Date2";
                        break;
                    }
                case "アクセス日時":
                    {
                        propertyName = "Date3";
                        break;
                    }
                case "属性":
                    {
                        propertyName = "Attr";
                        break;
                    }
                case "ファイルパス":
                    {
                        propertyName = "Dir";
                        break;
                    }
            }
            if (sortBy == "変更")
                return;

            // Clearing first means only one column sorts at a time; without it, the sort keys of
            // earlier clicks would pile up.
            dataView.SortDescriptions.Clear();
            System.ComponentModel.SortDescription sd = new System.ComponentModel.SortDescription(propertyName, direction);
            dataView.SortDescriptions.Add(sd);
            // Refresh makes the view re-sort at once with the new description.
            dataView.Refresh();
        }
    }
}
