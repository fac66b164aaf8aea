/*
 * Sets up the main window in order. It creates the view model objects used as data contexts. It
 * upgrades user settings when the per-user roaming config file does not exist yet. It applies an
 * external window style when UIUTL.dll is found in the working directory, and wires Help and
 * window closing to the main view model. Dropped files or folders are passed on as a list of paths
 * to DDGetFoldersFiles.
 */
using static DateNaChan.DNCcfg;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DateNaChan
{
    public partial class MainWindow : Window
    {

        public MainWindow()
        {
            InitializeComponent();
            // DNCSTT uses named controls such as SLV1, STSBar and MenuStyle, so it must run after
            // InitializeComponent has created them.
            DNCSTT();
        }

        private void DNCSTT()
        {
            // MainWindowと関連付けるViewModelクラスのインスタンスを作成
            //MainWindows初期設定

            DateNaChanMain contextmodel = new DateNaChanMain();
            // The window gets the main view model, but SLV1 and RNTab1 get their own objects, so
            // bindings inside them resolve against those instead.
            DataContext = contextmodel;

            SLV1.DataContext = new DirFileItems();  // リストビューの挙動
            RNTab1.DataContext = new DirFileRename();
            //ココまでがリストビューシリーズ。

            //設定保存
            try
            {
                // exe.config ファイル の場所を取得
                string ConfigPath = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoaming).FilePath;
                // exe.config が実体として存在するか確認
                if (!File.Exists(ConfigPath))
                {
                    // Settings.settings に記録されているアップグレード
                    Properties.Settings.Default.Upgrade();
                    // DNCCFG.STYLE_COLOR takes the upgraded Color only in this branch; when the
                    // config file already exists it is left as it was.
                    DNCCFG.STYLE_COLOR = Properties.Settings.Default.Color;
                }
            }
            catch(Exception ex)
            {
                // A failed upgrade is only reported, and startup continues.
                MessageBox.Show(ex.Message, "Upgrade Configuration", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            //Windowスタイル
            if (File.Exists("UIUTL.dll"))
            {
                try
                {
                    // The pack URI loads WindowStyle.xaml from the UIUTL assembly; the dictionary
                    // must be merged into application resources before FindResource can find
                    // WndStyle.
                    ResourceDictionary rd = new ResourceDictionary()
                    {
                        Source = new Uri
                        ("pack://application:,,,/UIUTL;component/UI/WindowStyle.xaml", UriKind.RelativeOrAbsolute)
                    };
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                    Style = Application.Current.FindResource("WndStyle") as Style;
                    MenuStyle.Visibility = System.Windows.Visibility.Visible;
                    // The menu and style color are applied only on this styled path, after the
                    // style is set.
                    SelectBrush.Current.ChangeStyleColor(DNCCFG.STYLE_COLOR);

                    // リサイズに使う GripResize を作る
                    System.Windows.Controls.Primitives.StatusBarItem SBarI4 = new System.Windows.Controls.Primitives.StatusBarItem();
                    // The resize grip is added only under the custom style, as a bottom-right item
                    // of the status bar.
                    System.Windows.Controls.Primitives.ResizeGrip GripResize1 = new System.Windows.Controls.Primitives.ResizeGrip();
                    SBarI4.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    SBarI4.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    SBarI4.Content = GripResize1;
                    STSBar.Items.Add(SBarI4);
                }
                catch (System.Exception ex)
                {
                    // A failure stops the remaining steps of this block, but steps already done,
                    // such as the merged dictionary, stay applied.
                    System.Windows.MessageBox.Show(ex.Message, "DateNaChan - Start", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }
            }

            //コマンドバインド
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, contextmodel.Help));
            Closing += contextmodel.MWClose;
        }

        private void MWindow_DragOver(object sender, DragEventArgs e)
        {
            // Data that is not a file drop gives null here, so the cursor shows no drop; file
            // lists get the Copy effect.
            string[] fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (fileNames == null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }
        private void MWindow_Drop(object sender, DragEventArgs e)
        {
            string[] fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (fileNames == null)
                return;
            // The dropped paths, files and folders alike, are passed on unfiltered.
            var paths = fileNames.ToList();
            DDGetFoldersFiles dropdown = new DDGetFoldersFiles();
            dropdown.DDExtract(paths);
        }
        private void AppExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close(); // Windowを閉じるには、これをCloseメソッドを実行
        }
    }
}
