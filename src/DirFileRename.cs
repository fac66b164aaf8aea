/*
 * Runs the rename tab's actions on the rows checked in the file list: text replace, numbering,
 * extension change, and setting dates and attributes. Each command checks its inputs, then gives
 * RunReName a filter and a per-row action. RunReName takes the checked rows in the list's current
 * display order and runs the action on each one inside a modal progress window. Actions that
 * rename call Moved with the new path, which updates the row and, for a folder, the paths of rows
 * inside it. The constructor fills the combo boxes that NewDay later reads as ints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DateNaChan
{
    /// <summary>
    /// 名前の変更タブ（置換・連番・拡張子・日時・属性）の実行
    /// </summary>
    class DirFileRename
    {
        MainWindow MW = (MainWindow)Application.Current.MainWindow;
        ReNamePart _reNamePart = new ReNamePart();
        private ProgressWindowRN PWnd;

        public static bool HasCancel;

        private UCReNameTab RN => MW.RNTab1;

        /// <summary>
        /// MW is read when the object is created, and RN goes through it on every access, so the
        /// main window and its rename tab must already exist.
        /// </summary>
        public DirFileRename()
        {
            // 桁数（1～9）と時・分・秒のコンボボックス
            RN.CBox1.ItemsSource = Enumerable.Range(1, 9);
            foreach (ComboBox cb in new[] { RN.Time1H, RN.Time2H, RN.Time3H }) cb.ItemsSource = Enumerable.Range(0, 24);
            foreach (ComboBox cb in new[] { RN.Time1M, RN.Time1S, RN.Time2M, RN.Time2S, RN.Time3M, RN.Time3S }) cb.ItemsSource = Enumerable.Range(0, 60);
            // Selecting index 0 guarantees SelectedItem is never null, so the int casts in NewDay
            // and the digit count have a value; the digit box starts at 1.
            foreach (ComboBox cb in new[] { RN.CBox1, RN.Time1H, RN.Time1M, RN.Time1S, RN.Time2H, RN.Time2M, RN.Time2S, RN.Time3H, RN.Time3M, RN.Time3S }) cb.SelectedIndex = 0;
        }

        #region 置換
        private ICommand _replace_click;
        public ICommand Replace_Click
        {
            get
            {
                return _replace_click ??= new RelayCommand(() =>
                {
                    if (RN.TBox1.Text == "")
                    {
                        MessageBox.Show("変更する文字列が入力されていません。", "置換", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    // The checkbox is read once before the run, so every row uses the same
                    // setting.
                    bool chk = RN.ChkBox1.IsChecked == true;
                    // Every checked row is included; Directory.Exists picks the folder or the file
                    // method for each row.
                    RunReName("置換中", row => true, row =>
                        Moved(row, Directory.Exists(row.Dir)
                            ? _reNamePart.FolderReName(row.Dir, RN.TBox1.Text, RN.TBox2.Text, chk)
                            : _reNamePart.FileReName(row.Dir, RN.TBox1.Text, RN.TBox2.Text, chk)));
                });
            }
        }
        #endregion

        #region 連番
        private ICommand _number_click;
        public ICommand Number_Click
        {
            get
            {
                return _number_click ??= new RelayCommand(() =>
                {
                    if (RN.TBox3.Text == "")
                    {
                        MessageBox.Show("新しい名前が入力されていません。", "連番", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    if (!int.TryParse(RN.TBox4.Text, out int num))
                    {
                        MessageBox.Show("開始番号は整数で入力してください。", "連番", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    // 新しい名前＋桁数まで0で埋めた番号（img + 001, img + 002, …）
                    string digits = "D" + RN.CBox1.SelectedItem;
                    bool folder = RN.RB1.IsChecked == true;
                    // Only rows of the chosen kind, folders or files, are numbered, so the other
                    // kind takes no numbers out of the sequence.
                    RunReName("連番変更中", row => Directory.Exists(row.Dir) == folder, row =>
                    {
                        // Post-increment: with start 1, digits 3 and name "img", the first row in
                        // display order gets img001 and the next img002.
                        string NewName = RN.TBox3.Text + (num++).ToString(digits);
                        Moved(row, folder ? _reNamePart.FolderReNameNum(row.Dir, NewName) : _reNamePart.FileReNameNum(row.Dir, NewName));
                    });
                });
            }
        }
        #endregion

        #region 拡張子
        private ICommand _ext_click;
        public ICommand Ext_Click
        {
            get
            {
                return _ext_click ??= new RelayCommand(() =>
                {
                    if (RN.TBox6.Text == "")
                    {
                        MessageBox.Show("新しい拡張子が入力されていません。", "拡張子", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    bool chk = RN.ChkBox2.IsChecked == true;
                    // Only files; rows that are folders are left out of the run.
                    RunReName("拡張子変更中", row => !Directory.Exists(row.Dir), row =>
                        Moved(row, _reNamePart.ExtentionRenew(row.Dir, RN.TBox5.Text, RN.TBox6.Text, chk)));
                });
            }
        }
        #endregion

        #region 日時・属性
        private ICommand _dateattr_click;
        public ICommand DateAttr_Click
        {
            get
            {
                return _dateattr_click ??= new RelayCommand(() =>
                {
                    // Rejecting a checked day with no date ensures that NewDay's
                    // SelectedDate.Value always has a value.
                    if ((RN.Day1C.IsChecked == true && RN.Day1.SelectedDate == null) ||
                        (RN.Day2C.IsChecked == true && RN.Day2.SelectedDate == null) ||
                        (RN.Day3C.IsChecked == true && RN.Day3.SelectedDate == null))
                    {
                        MessageBox.Show("チェックした日時の日付が選択されていません。", "日時・属性", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    DateTime? D1 = NewDay(RN.Day1C, RN.Day1, RN.Time1H, RN.Time1M, RN.Time1S);
                    DateTime? D2 = NewDay(RN.Day2C, RN.Day2, RN.Time2H, RN.Time2M, RN.Time2S);
                    DateTime? D3 = NewDay(RN.Day3C, RN.Day3, RN.Time3H, RN.Time3M, RN.Time3S);
                    RunReName("日時・属性変更中", row => true, row =>
                    {
                        // FileInfo はファイル、DirectoryInfo はフォルダーの日時・属性を設定する
                        FileSystemInfo info = Directory.Exists(row.Dir) ? new DirectoryInfo(row.Dir) : new FileInfo(row.Dir);
                        // The setters run in order, so if one throws, the ones before it stay
                        // applied; the message is shown for that row and the run goes on with the
                        // next.
                        try
                        {
                            if (D1 != null) info.CreationTime = D1.Value;
                            if (D2 != null) info.LastWriteTime = D2.Value;
                            if (D3 != null) info.LastAccessTime = D3.Value;
                            if (RN.AttrRC.IsChecked == true)
                                info.Attributes = RN.AttrRA.IsChecked == true ? info.Attributes | FileAttributes.ReadOnly : info.Attributes & ~FileAttributes.ReadOnly;
                            if (RN.AttrHC.IsChecked == true)
                                info.Attributes = RN.AttHA.IsChecked == true ? info.Attributes | FileAttributes.Hidden : info.Attributes & ~FileAttributes.Hidden;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Date / Attributes", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        // Refresh re-reads the item, so the row shows the values actually stored,
                        // including after a failure.
                        info.Refresh();
                        row.Date1 = info.CreationTime;
                        row.Date2 = info.LastWriteTime;
                        row.Date3 = info.LastAccessTime;
                        row.Attr = DirFileItems.AttrText(info);
                    });
                });
            }
        }

        /// <summary>
        /// チェックされた日付に時・分・秒を付けて返す。チェックなしは null
        /// </summary>
        private static DateTime? NewDay(CheckBox DayC, DatePicker Day, ComboBox H, ComboBox M, ComboBox S)
        {
            // Date drops any time part and the TimeSpan adds the chosen time: hour 13, minute 5,
            // second 0 gives 13:05:00 on the selected day.
            return DayC.IsChecked == true ? Day.SelectedDate.Value.Date + new TimeSpan((int)H.SelectedItem, (int)M.SelectedItem, (int)S.SelectedItem) : null;
        }
        #endregion

        /// <summary>
        /// 名前が変わった行のパスと名前を更新する。フォルダーなら中の行のパスも新しいフォルダーへ移す
        /// </summary>
        private void Moved(DirFileItem row, string NewPath)
        {
            // null は変更なし、または警告済み
            if (NewPath == null) return;
            // Uses the old path plus a separator, so a folder named ab is not treated as inside a
            // folder named a; the match ignores case. This runs before row.Dir is replaced,
            // because it needs the old prefix.
            foreach (DirFileItem item in DirFileItems.FileList.Where(r => r.Dir.StartsWith(row.Dir + "\\", StringComparison.OrdinalIgnoreCase)))
            {
                // Renaming …\a\b to …\a\x turns the child …\a\b\c.txt into …\a\x + \c.txt.
                item.Dir = NewPath + item.Dir.Substring(row.Dir.Length);
            }
            row.Dir = NewPath;
            row.FileName = Path.GetFileName(NewPath);
        }

        /// <summary>
        /// チェックされた行を、リストの表示順に進捗ウィンドウ付きで処理する
        /// </summary>
        private void RunReName(string Title, Func<DirFileItem, bool> Target, Action<DirFileItem> Work)
        {
            HasCancel = false;
            // Reading Items, not the source list, follows the current sort; ToList takes a
            // snapshot before any action changes the rows.
            List<DirFileItem> rows = MW.SLV1.FilesLv.Items.Cast<DirFileItem>().Where(r => r.IsSelect && Target(r)).ToList();

            PWnd = new()
            {
                Owner = MW,
                Title = Title
            };

            // 進捗ウィンドウの表示後に処理を始める（ShowDialog は Close まで戻らない）
            PWnd.Loaded += new RoutedEventHandler(async (s, e) =>
            {
                int i = 0;
                // Work runs on the UI thread, one row at a time; with no rows the dialog opens and
                // closes at once.
                foreach (DirFileItem row in rows)
                {
                    if (HasCancel == true) { break; }
                    i++;

                    PWnd.textBlock4.Text = "変更前 : " + row.FileName;
                    Work(row);
                    // Integer percentage, for example 2 of 3 rows gives 66%.
                    PWnd.textBlock3.Text = string.Format(@"{0} / {1} ({2}%)", i, rows.Count, i * 100 / rows.Count);
                    PWnd.textBlock5.Text = "変更後 : " + row.FileName;
                    await Task.Run(() =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            PWnd.progressBar2.Value = i * 100 / rows.Count;
                        }));
                    });
                }
                // Redraws the list so the updated names, paths, dates and attributes appear.
                MW.SLV1.FilesLv.Items.Refresh();
                PWnd.Close();
            });

            PWnd.ShowDialog();
            MW.Activate();
        }
    }
}
