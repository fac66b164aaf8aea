/*
 * Builds the file list from dropped paths, one row per path, replacing whatever the previous drop
 * loaded. DDExtract clears the shared DirFileItems collections and any sort, then opens a modal
 * progress window whose Loaded handler does all the work. The handler walks the paths in drop
 * order, adds a row for each existing file or folder, and updates the dialog and taskbar progress
 * as it goes. It then binds the list, resizes the columns, updates the status bar and closes the
 * dialog, which lets ShowDialog return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DateNaChan
{
    /// <summary>
    /// ドロップされたファイル・フォルダーを、そのまま一行ずつリストに表示する
    /// </summary>
    class DDGetFoldersFiles
    {
        MainWindow MW = (MainWindow)Application.Current.MainWindow;
        private ProgressWindow PWnd;

        /// <summary>
        /// Checked before each path, so setting it stops the loop at the next item; rows already
        /// added stay in the list.
        /// </summary>
        public static bool HasCancel;

        public void DDExtract(List<string> paths)
        {
            HasCancel = false;
            DirFileItems.IcoImg.Clear();
            DirFileItems.FileList.Clear();

            // 前回のソートとヘッダーの矢印を解除し、ドロップ順で表示する
            MW.SLV1.FilesLv.Items.SortDescriptions.Clear();
            foreach (var col in MW.SLV1.LV_DG.Columns) col.HeaderTemplate = null;

            PWnd = new()
            {
                Owner = MW
            };

            // 進捗ウィンドウの表示後に抽出を始める（ShowDialog は Close まで戻らない）
            PWnd.Loaded += new RoutedEventHandler(async (s, e) =>
            {
                // IdNo counts only added rows, while i counts every path, skipped ones included,
                // so the percentage always reaches 100.
                int IdNo = 0;
                int DispFolderCount = 0;
                int DispFileCount = 0;
                int i = 0;
                // A row starts unchecked when its attribute text contains any of these labels.
                string[] chkAttr = new string[] { "隠しフォルダー", "隠しファイル", "読み取り専用", "System" };

                foreach (string path in paths)
                {
                    if (HasCancel == true) { break; }
                    i++;

                    // フォルダーは中身を展開せず、フォルダーそのものを一行にする。消えたパスは飛ばす
                    bool IsDir = Directory.Exists(path);
                    // A path that is neither a folder nor a file is skipped without a row and
                    // without a progress update.
                    if (!IsDir && !File.Exists(path)) { continue; }
                    FileSystemInfo info = IsDir ? new DirectoryInfo(path) : new FileInfo(path);

                    string Attr = DirFileItems.AttrText(info);
                    DirFileItems.AddIco(info.FullName);
                    DirFileItems.FileList.Add(new DirFileItem() { IsSelect = !chkAttr.Any(Attr.Contains), Id = ++IdNo, FIcon = IconUtility2.ImgIcoNum, FileName = IsDir ? IconUtility2.DispName : info.Name, Date1 = info.CreationTime, Date2 = info.LastWriteTime, Date3 = info.LastAccessTime, Attr = Attr, Dir = info.FullName });
                    if (IsDir) DispFolderCount++; else DispFileCount++;

                    // Integer division: item 3 of 7 shows 300 / 7 = 42%, and the taskbar gets 42 /
                    // 100d = 0.42. An empty list never enters the loop, so there is no division by
                    // zero.
                    PWnd.textBlock1.Text = string.Format(@"抽出中... {0} / {1} ({2}%)", i, paths.Count, i * 100 / paths.Count);
                    PWnd.textBlock2.Text = "名前 : " + info.Name;
                    MW.taskBarItemInfo1.ProgressValue = i * 100 / paths.Count / 100d;
                    // Awaiting the task hands control back to the dispatcher between items, so the
                    // dialog can repaint and handle input while the loop runs.
                    await Task.Run(() =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            PWnd.progressBar1.Value = i * 100 / paths.Count;
                        }));
                    });
                }
                MW.taskBarItemInfo1.ProgressValue = 0;

                MW.SLV1.FilesLv.ItemsSource = DirFileItems.FileList;
                foreach (GridViewColumn item in MW.SLV1.LV_DG.Columns)
                {
                    // Setting each width to 0 and then NaN makes the auto width be measured again
                    // for the new rows.
                    item.Width = 0;
                    item.Width = double.NaN;
                }
                MW.SLV1.LV_DG.Columns[0].Width = 50;
                MW.SLV1.FilesLv.Items.Refresh();

                MW.STBarItem3.Text = string.Format(@"[ フォルダー : {0} / ファイル : {1} ]", DispFolderCount, DispFileCount);
                // The rename tab is only usable when at least one row is listed.
                MW.RNTab1.IsEnabled = MW.SLV1.FilesLv.Items.Count > 0;
                PWnd.Close();
                if (MW.SLV1.FilesLv.Items.Count < 1) MessageBox.Show("抽出条件に合致するファイルは存在しませんでした。", "抽出", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            });

            // Blocks until the Loaded handler calls Close.
            PWnd.ShowDialog();
            MW.Activate();
        }
    }
}
