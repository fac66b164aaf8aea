/*
 * Collects folders and files under the folder selected in the main window's tree into the static
 * FileList, which becomes the list view's source, and caches one bitmap per icon number in the
 * static IcoImg that ConvIcon reads. The extract command checks the selection and opens a modal
 * progress window. That window's Loaded event starts RefreshFilesAsync, which closes the window
 * when it finishes so ShowDialog returns. Static check-box flags choose files, folders, recursion
 * and which read-only, hidden or system entries pass, and Ext_Sel holds the name patterns. Two
 * further commands set or clear every row's check mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DateNaChan
{
    class DirFileItems
    {
        public static List<DirFileItem> FileList = new List<DirFileItem>();
        /// <summary>
        /// Keyed by the icon number IconUtility2 reports; the first bitmap stored for a number is
        /// kept and later ones are dropped.
        /// </summary>
        public static Dictionary<int, BitmapSource> IcoImg = new Dictionary<int, BitmapSource>();
        private ProgressWindow PWnd;
        private ICommand _extract_click;

        /// <summary>
        /// Holds the check state computed for the latest entry, or the last state set by the
        /// check-all and clear-all commands.
        /// </summary>
        bool ChkMark = true;
        MainWindow MW = (MainWindow)Application.Current.MainWindow;
        UCDriveTreeViewPart _uCTRVPart = new UCDriveTreeViewPart();

        /// <summary>
        /// Reset when a refresh starts and polled before each entry; once true, the current loop
        /// stops and rows already added stay in the list.
        /// </summary>
        public static bool HasCancel;

        public DirFileItems() { }
        /// <summary>
        /// ChkBox1 selects files, ChkBox2 folders and ChkBox3 recursion, while ChkBox4 to ChkBox6
        /// admit read-only, hidden and system entries; an entry carrying an attribute whose box is
        /// off is dropped.
        /// </summary>
        public static bool ChkBox1 { get; set; } = true;
        public static bool ChkBox2 { get; set; }
        public static bool ChkBox3 { get; set; }
        public static bool ChkBox4 { get; set; }
        public static bool ChkBox5 { get; set; }
        public static bool ChkBox6 { get; set; }
        /// <summary>
        /// Name patterns separated by '|' or ',', each passed to Directory.EnumerateFiles; only the
        /// file branch uses it.
        /// </summary>
        public static string Ext_Sel { get; set; } = "*.*";

        #region 抽出実行 

        public ICommand Extract_Click
        {
            get
            {
                return _extract_click ??= new RelayCommand(
                    execute: () =>
                    {
                        // With neither files (ChkBox1) nor folders (ChkBox2) chosen there is
                        // nothing to extract, so stop before touching the tree or the list.
                        if (!ChkBox1 && !ChkBox2)
                        {
                            MessageBox.Show("抽出するのはフォルダーですか？ファイルですか？\nチェック（選択）されていません。");
                            return;
                        }

                        // The node is stored in shared config so the file branch's error path can
                        // tell whether a node was selected.
                        DNCcfg.DNCCFG.TRVItem = MW.TRV1.DTreeView1.SelectedItem as TreeViewItem;
                        string SelItemPath = GetCurrentPath(DNCcfg.DNCCFG.TRVItem);
                        if (!Directory.Exists(SelItemPath))
                        {
                            MessageBox.Show("[ " + SelItemPath + " ]が見つかりません", "Folder Directory", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                            // ツリー表示しているのに、見つからない場合の処理 親の表示を解除
                            if (DNCcfg.DNCCFG.TRVItem?.Parent is TreeViewItem parentItem) parentItem.IsExpanded = false;
                            DNCcfg.DNCCFG.TRVItem = null;
                            return;
                        }

                        // Drop any sorting and custom column headers left from the previous list
                        // so the new rows appear in the order they were found.
                        MW.SLV1.FilesLv.Items.SortDescriptions.Clear();

                        foreach (var col in MW.SLV1.LV_DG.Columns) col.HeaderTemplate = null;

                        // The progress window is modal; its Loaded handler starts the scan, and
                        // ShowDialog returns only after RefreshFilesAsync closes it at the end.
                        PWnd = new()
                        {
                            Owner = MW
                        };

                        PWnd.Loaded += new RoutedEventHandler((s, e) =>
                        {
                            RefreshFilesAsync(SelItemPath);
                        });

                        PWnd.ShowDialog();
                        PWnd.Loaded -= new RoutedEventHandler((s, e) =>
                        {
                            RefreshFilesAsync(SelItemPath);
                        });

                        MW.Activate();

                        // The error paths collapse the tree, so the stored node is read again from
                        // the current selection after the dialog closes.
                        DNCcfg.DNCCFG.TRVItem = MW.TRV1.DTreeView1.SelectedItem as TreeViewItem;
                    },
                    canExecute: () =>
                    {
                        // IsChecked != false counts an indeterminate (null) box as checked, so
                        // only an explicit false on both boxes disables the command.
                        return MW.TRV1.DTreeView1.SelectedItem != null && (MW.SLV1.ChkDir.IsChecked != false || MW.SLV1.ChkFile.IsChecked != false);
                    }
                    );
            }
        }

        /// <summary>
        /// 選択されたツリーアイテムのパスを取得する
        /// </summary>
        /// <param name="item">選択されたアイテム</param>
        /// <returns>選択されたアイテムのパス</returns>
        private string GetCurrentPath(TreeViewItem item)
        {
            // Recurses up through TreeViewItem parents, prefixing each ancestor's Tag path; a root
            // node's parent is not a TreeViewItem, which ends the recursion.
            if (item == null) { return null; }
            var path = item.Tag.ToString();

            if (item.Parent.GetType().Equals(typeof(TreeViewItem)))
            {
                var parent = (TreeViewItem)item.Parent;
                // Example: a root Tag of C:\ and a child Tag of Users join as C:\\Users, which the
                // Replace collapses to C:\Users.
                path = (GetCurrentPath(parent) + "\\" + path).Replace("\\\\", "\\");
            }
            return path;
        }

        private async void RefreshFilesAsync(string SelectPath)
        {
            // Cleared first so a cancel from an earlier run does not stop this one.
            HasCancel = false;

            if (SelectPath == null)
            {
                MessageBox.Show("検索対象のフォルダーが選択されていません。", "Non Select Directory");
                return;
            }

            // Both caches are emptied and IdNo restarts at zero, so Ids number rows 1, 2, 3… in
            // the order found, folders before files.
            IcoImg?.Clear();
            FileList?.Clear();

            int IdNo = 0;
            int DispFolderCount = 0;
            int DispFileCount = 0;

            #region フォルダー抽出
            // Folder branch: the selected folder itself is listed first, then its direct
            // subfolders or, with ChkBox3, the subfolders of every readable folder below it, which
            // covers each descendant once.
            if (ChkBox2)
            {
                try
                {


                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(SelectPath);

                        // An entry passes unless it carries an attribute whose admitting box is
                        // off; a hidden folder is skipped with ChkBox5 false and listed with
                        // ChkBox5 true.
                        if (!((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && !DirFileItems.ChkBox4) &&
                            !((info.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden && !DirFileItems.ChkBox5) &&
                            !((info.Attributes & FileAttributes.System) == FileAttributes.System && !DirFileItems.ChkBox6))
                        {

                            // Attributes.ToString gives names like "ReadOnly, Directory"; the
                            // replacements turn them into the displayed labels, leaving others
                            // such as System unchanged.
                            string Attr = info.Attributes.ToString().Replace("Hidden", "隠しフォルダー").Replace("ReadOnly", "読み取り専用").Replace("Directory", "フォルダー");
                            string[] chkAttr = new string[] { "隠しフォルダー", "読み取り専用", "System" };
                            // Admitted read-only, hidden or system entries start unchecked:
                            // "ReadOnly, Directory" becomes a label containing the read-only text,
                            // so ChkMark is false.
                            ChkMark = !chkAttr.Any(Attr.Contains);
                            // AddIco must run before the item is built, because FIcon and FileName
                            // read the IconUtility2 values left by that lookup.
                            AddIco(info.FullName);

                            FileList.Add(new DirFileItem() { IsSelect = ChkMark, Id = ++IdNo, FIcon = IconUtility2.ImgIcoNum, FileName = IconUtility2.DispName, Date1 = info.CreationTime, Date2 = info.LastWriteTime, Date3 = info.LastAccessTime, Attr = Attr, Dir = info.FullName });

                            DispFolderCount++;
                        }

                        // フォルダー抽出処理
                        DirectoryInfo[] DirInfo = ChkBox3 ? ReadableDirs(SelectPath).SelectMany(dir => new DirectoryInfo(dir).GetDirectories()).ToArray() : new DirectoryInfo(SelectPath).GetDirectories();
                        // Counts every examined folder, including ones the filter drops, so the
                        // last one reaches 100%.
                        int i = 0;
                        foreach (DirectoryInfo item in DirInfo)
                        {
                            // Checked before counting, so a cancel leaves the progress text at the
                            // last listed folder.
                            if (HasCancel == true) { break; }

                            i++;
                            if (!((item.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && !DirFileItems.ChkBox4) &&
                                !((item.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden && !DirFileItems.ChkBox5) &&
                                !((item.Attributes & FileAttributes.System) == FileAttributes.System && !DirFileItems.ChkBox6))
                            {
                                string Attr = item.Attributes.ToString().Replace("Hidden", "隠しフォルダー").Replace("ReadOnly", "読み取り専用").Replace("Directory", "フォルダー");

                                string[] chkAttr = new string[] { "隠しフォルダー", "読み取り専用", "System" };
                                ChkMark = !chkAttr.Any(Attr.Contains);
                                AddIco(item.FullName);

                                FileList.Add(new DirFileItem() { IsSelect = ChkMark, Id = ++IdNo, FIcon = IconUtility2.ImgIcoNum, FileName = IconUtility2.DispName, Date1 = item.CreationTime, Date2 = item.LastWriteTime, Date3 = item.LastAccessTime, Attr = Attr, Dir = item.FullName });
                                DispFolderCount++;

                                PWnd.Title = "フォルダー抽出中";
                                // Integer percent: 3 of 8 folders gives 300 / 8 = 37, and the
                                // taskbar then gets 37 / 100d = 0.37.
                                PWnd.textBlock1.Text = string.Format(@"フォルダー抽出中... {0} / {1} ({2}%)", i, DirInfo.Length.ToString(), i * 100 / DirInfo.Length);
                                PWnd.textBlock2.Text = "フォルダー名 : " + item.Name;
                                MW.taskBarItemInfo1.ProgressValue = i * 100 / DirInfo.Length / 100d;
                                // Awaiting this background hop, which dispatches back to the UI
                                // thread, yields between entries so the modal window can repaint
                                // and handle input before the next folder.
                                await Task.Run(() =>
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        PWnd.progressBar1.Value = i * 100 / DirInfo.Length;
                                    }));
                                });
                            }
                        }


                    }
                    catch (System.Exception ex)
                    {
                        // Any exception ends the folder branch, including an unreadable selected
                        // folder; rows already added stay in FileList and the file branch still
                        // runs.
                        MW.taskBarItemInfo1.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Error;
                        System.Windows.MessageBox.Show(ex.Message, "Extract - Directory", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        _uCTRVPart.ExpandTreeAll(MW.TRV1.DTreeView1, false);
                    }
                }
                finally
                {
                    // Runs whether the branch finished, was cancelled or failed, so the taskbar
                    // value always returns to zero.
                    MW.taskBarItemInfo1.ProgressValue = 0;
                }
            }

            #endregion

            #region ファイル抽出
            // File branch: each pattern in Ext_Sel is matched in the selected folder, or with
            // ChkBox3 in every readable folder below it; the full array is built before the loop
            // so its length drives progress, and a file matching two patterns appears twice.
            if (ChkBox1)
            {
                try
                {

                    try
                    {
                        // 複数フィルター用 ex."*.mp3|*.flac"
                        string[] FInfo = ChkBox3 ? Ext_Sel.Split(new char[] { '|', ',' }).SelectMany(filter => ReadableDirs(SelectPath).SelectMany(dir => Directory.EnumerateFiles(dir, filter, SearchOption.TopDirectoryOnly))).ToArray()
                                                 : Ext_Sel.Split(new char[] { '|', ',' }).SelectMany(filter => Directory.EnumerateFiles(SelectPath, filter, SearchOption.TopDirectoryOnly)).ToArray();

                        int i = 0;

                        foreach (string item in FInfo)
                        {
                            // The FileInfo is created before the cancel check, but i only counts
                            // entries that reach the filter.
                            var info = new FileInfo(item);

                            if (HasCancel == true) { break; }
                            i++;

                            if (!((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && !DirFileItems.ChkBox4) &&
                                !((info.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden && !DirFileItems.ChkBox5) &&
                                !((info.Attributes & FileAttributes.System) == FileAttributes.System && !DirFileItems.ChkBox6))
                            {
                                // File labels differ from folder ones; Archive and Normal both map
                                // to the plain file label.
                                string Attr = info.Attributes.ToString().Replace("Hidden", "隠しファイル").Replace("ReadOnly", "読み取り専用").Replace("Archive", "ファイル").Replace("Normal", "ファイル");

                                string[] chkAttr = new string[] { "隠しファイル", "読み取り専用", "System" };
                                ChkMark = !chkAttr.Any(Attr.Contains);
                                AddIco(info.FullName);

                                // Files show info.Name, while folders show the name IconUtility2
                                // returned.
                                FileList.Add(new DirFileItem() { IsSelect = ChkMark, Id = ++IdNo, FIcon = IconUtility2.ImgIcoNum, FileName = info.Name, Date1 = info.CreationTime, Date2 = info.LastWriteTime, Date3 = info.LastAccessTime, Attr = Attr, Dir = info.FullName });
                                DispFileCount++;

                                PWnd.Title = "ファイル抽出中";
                                PWnd.textBlock1.Text = string.Format(@"ファイル抽出中... {0} / {1} ({2}%)", i, FInfo.Count().ToString(), i * 100 / FInfo.Count());
                                PWnd.textBlock2.Text = "ファイル名 : " + info.Name;
                                MW.taskBarItemInfo1.ProgressValue = i * 100 / FInfo.Count() / 100d;
                                await Task.Run(() =>
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        PWnd.progressBar1.Value = i * 100 / FInfo.Count();
                                    }));
                                });

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MW.taskBarItemInfo1.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Error;
                        System.Windows.MessageBox.Show(ex.Message, "Extract - File", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        // The tree is collapsed only when a node was selected when extraction
                        // started.
                        if (DNCcfg.DNCCFG.TRVItem != null) _uCTRVPart.ExpandTreeAll(MW.TRV1.DTreeView1, false);
                    }
                }
                finally
                {
                    MW.taskBarItemInfo1.ProgressValue = 0;
                }
                #endregion
            }

            // The same static list is bound again, so Items.Refresh below is what makes the view
            // show the new contents.
            MW.SLV1.FilesLv.ItemsSource = FileList;
            foreach (GridViewColumn item in (MW.SLV1.FilesLv.View as GridView).Columns)
            {
                // Setting 0 and then NaN makes each column measure its auto width again against
                // the new rows; the first column is then pinned at 50.
                item.Width = 0;
                item.Width = double.NaN;
            }
            (MW.SLV1.FilesLv.View as GridView).Columns[0].Width = 50;

            MW.SLV1.FilesLv.Items.Refresh();

            // The counts include only rows that passed the filters, not every entry examined.
            MW.STBarItem3.Text = string.Format(@"[ フォルダー : {0} / ファイル : {1} ]", DispFolderCount, DispFileCount);
            // RNTab1 is enabled only when at least one row was found.
            MW.RNTab1.IsEnabled = MW.SLV1.FilesLv.Items.Count > 0;
            // Closing the progress window lets ShowDialog in Extract_Click return.
            PWnd?.Close();
            if (MW.SLV1.FilesLv.Items.Count < 1) MessageBox.Show("抽出条件に合致するファイルは存在しませんでした。", "抽出", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        #endregion

        #region チェックマークつける
        private ICommand _chkOn_click;
        public ICommand ChkOn_Click
        {
            get
            {
                return _chkOn_click ??= new RelayCommand(
                        execute: () =>
                        {
                            // DirFileItem raises no change notifications, so the list is refreshed
                            // by hand after the loop.
                            for (int i = 0; i < FileList.Count; i++)
                            {
                                FileList[i].IsSelect = true;
                            }
                            ChkMark = true;
                            MW.SLV1.FilesLv.Items.Refresh();
                            MW.SLV1.FilesLv.Focus();
                        },
                        canExecute: () =>
                        {
                            // Disabled while the list is empty, since there is nothing to check.
                            return MW.SLV1.FilesLv.Items.Count > 0;
                        }
                    );
            }
        }
        #endregion

        #region チェックマークはずす
        private ICommand _chkOff_click;
        public ICommand ChkOff_Click
        {
            get
            {
                return _chkOff_click ??= new RelayCommand(
                                                          execute: () =>
                                                          {
                                                              // Same as ChkOn_Click but clears every mark; the
                                                              // view again needs a manual refresh.
                                                              for (int i = 0; i < FileList.Count; i++)
                                                              {
                                                                  FileList[i].IsSelect = false;
                                                              }
                                                              ChkMark = false;
                                                              MW.SLV1.FilesLv.Items.Refresh();
                                                              MW.SLV1.FilesLv.Focus();
                                                          },
                                                          canExecute: () =>
                                                          {
                                                              return MW.SLV1.FilesLv.Items.Count > 0;
                                                          }
                                                          );
            }
        }
        #endregion

        /// <summary>
        /// 同じキーの時とエラー対応のアイコン付加
        /// </summary>
        public static void AddIco(string FileFullName)
        {
            // The lookup leaves IconUtility2.ImgIcoNum set; a bitmap is stored only for a new
            // number, so entries sharing an icon number share one cached image.
            BitmapSource cuteIcon = IconUtility2.FileAssociatedImage(FileFullName, false, true);
            if (!IcoImg.ContainsKey(IconUtility2.ImgIcoNum))
            {
                IcoImg.Add(IconUtility2.ImgIcoNum, cuteIcon);
            }
        }

        /// <summary>
        /// 再帰検索用：dir と、その下で中を読めるフォルダーを全て返す。
        /// 読めないフォルダー（ドライブ直下の System Volume Information など）の中は飛ばす
        /// </summary>
        private static List<string> ReadableDirs(string dir)
        {
            // Builds a pre-order list: dir, then each readable subtree. A subfolder whose listing
            // throws UnauthorizedAccessException is left out along with everything beneath it, but
            // an error on the starting dir itself reaches the caller.
            var dirs = new List<string> { dir };
            foreach (string sub in Directory.GetDirectories(dir))
            {
                try { dirs.AddRange(ReadableDirs(sub)); }
                catch (UnauthorizedAccessException) { }
            }
            return dirs;
        }

        /// <summary>
        /// 抽出時と同じ訳の属性表示（ドロップ・日時属性変更で使う）
        /// </summary>
        public static string AttrText(FileSystemInfo info) => info is DirectoryInfo
            ? info.Attributes.ToString().Replace("Hidden", "隠しフォルダー").Replace("ReadOnly", "読み取り専用").Replace("Directory", "フォルダー")
            : info.Attributes.ToString().Replace("Hidden", "隠しファイル").Replace("ReadOnly", "読み取り専用").Replace("Archive", "ファイル").Replace("Normal", "ファイル");
    }
}
