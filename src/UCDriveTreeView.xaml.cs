/*
 * Builds a folder tree that loads lazily. The constructor adds top-level items for several known
 * and special folders, then one for each ready drive, with the DirectoryInfo or DriveInfo kept in
 * Tag. Every item starts with a placeholder child so it shows an expander. On expansion,
 * TreeViewItem_Expanded replaces the children with the item's subdirectories, skipping reparse
 * points, and each new child gets its own placeholder. Headers pair a 16×16 icon with a display
 * name from IconUtility2.
 */
using System;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DateNaChan
{
    public partial class UCDriveTreeView : UserControl
    {

        public UCDriveTreeView()
        {
            this.InitializeComponent();
            // One try covers all special folders. The first failure skips the folders after it,
            // but drives are still listed below. A known folder that this machine lacks
            // (GetKnownFolder gives null) is only left out.
            try //スカイドライブ、windowsLiveFolder
            {
                DirectoryInfo SPSkyDrive = SPFolderUtil.GetKnownFolder(SPFolderUtil.KnownFolder.SkyDrive) is string SPSkyDrivePath ? new DirectoryInfo(SPSkyDrivePath) : null;
                // ToString gives back the path the DirectoryInfo was built from, and that path
                // becomes the key for the icon lookup in CustomizeTreeViewItem.
                if (SPSkyDrive?.Exists == true)
                    DTreeView1.Items.Add(CreateTreeItem(SPSkyDrive, SPSkyDrive.ToString()));
                DirectoryInfo SPObjects3D = SPFolderUtil.GetKnownFolder(SPFolderUtil.KnownFolder.Objects3D) is string SPObjects3DPath ? new DirectoryInfo(SPObjects3DPath) : null;
                if (SPObjects3D?.Exists == true)
                    DTreeView1.Items.Add(CreateTreeItem(SPObjects3D, SPObjects3D.ToString()));
                DirectoryInfo SPDownloads = SPFolderUtil.GetKnownFolder(SPFolderUtil.KnownFolder.Downloads) is string SPDownloadsPath ? new DirectoryInfo(SPDownloadsPath) : null;
                if (SPDownloads?.Exists == true)
                    DTreeView1.Items.Add(CreateTreeItem(SPDownloads, SPDownloads.ToString()));
                //個人ファイルデスクトップ
                DirectoryInfo PFDesktop = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                if (PFDesktop.Exists)
                    DTreeView1.Items.Add(CreateTreeItem(PFDesktop, PFDesktop.ToString()));
                DirectoryInfo PFPersonal = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (PFPersonal.Exists)
                    DTreeView1.Items.Add(CreateTreeItem(PFPersonal, PFPersonal.ToString()));
                DirectoryInfo spdpict = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
                if (spdpict.Exists)
                    DTreeView1.Items.Add(CreateTreeItem(spdpict, spdpict.ToString()));
                DirectoryInfo spdvideo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos));
                if (spdvideo.Exists)
                    DTreeView1.Items.Add(CreateTreeItem(spdvideo, spdvideo.ToString()));
                DirectoryInfo spdmusic = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
                if (spdmusic.Exists)
                    DTreeView1.Items.Add(CreateTreeItem(spdmusic, spdmusic.ToString()));
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "GetSPFolder", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            //ドライブ名等の取得＆表示
            DriveInfo[] drives = DriveInfo.GetDrives();
            // Each drive has its own try, so one failing drive shows a message and the loop moves
            // on to the next; drives that are not ready are left out without notice.
            foreach (DriveInfo drive in drives)
            {
                try
                {
                    if (drive.IsReady)   //ドライブ準備ok
                        DTreeView1.Items.Add(CreateTreeItem(drive, drive.ToString()));
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "GetDrives", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }
        /// <summary>イベント：拡張したときにフォルダを読み込む</summary>
        public void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanded is a bubbling routed event, so e.Source is the item actually expanded, not
            // an ancestor it passes through.
            TreeViewItem item = e.Source as TreeViewItem;

            // Clearing removes the "Loading..." placeholder and any children from an earlier
            // expansion, so every expand reads the disk again.
            item.Items.Clear();

            DirectoryInfo di = null; // dummy

            // ドライブ？ディレクトリ？
            if (item.Tag is DriveInfo)
                di = (item.Tag as DriveInfo).RootDirectory;
            // A Tag of any other type leaves di null; GetDirectories below then throws, and the
            // general handler reports it.
            if (item.Tag is DirectoryInfo)
                di = item.Tag as DirectoryInfo;

            //エラー回避４：とりあえず先に読み込む。
            try
            {
                // GetDirectories builds the whole list first, so if it fails the item is left with
                // no children; a failure from GetAttributes inside the loop keeps the folders
                // already added.
                foreach (var CD in di.GetDirectories())
                {
                    // Reparse points such as junctions and symbolic links are not listed, since
                    // they can point back up the tree and make it expand without end.
                    if ((File.GetAttributes(CD.FullName) & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                    { }
                    else
                    {
                        item.Items.Add(CreateTreeItem(CD, CD.FullName));
                    }
                }
            }
            catch (SecurityException ex)
            {
                // SecurityException gets its own title; other errors, including
                // UnauthorizedAccessException, fall through to the general handler.
                MessageBox.Show(ex.Message, "SecurityException", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "GetDirectories", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            //スクロールバー対処
            DTreeView1.Focus();
            // The children are brought into view from last to first, so the final call, on child
            // 0, decides where the scroll comes to rest.
            TreeViewItem treeViewItem = (TreeViewItem)e.OriginalSource;
            for (int i = VisualTreeHelper.GetChildrenCount(treeViewItem) - 1; i >= 0; i--)
                ((FrameworkElement)VisualTreeHelper.GetChild(treeViewItem, i)).BringIntoView();
        }
        private void DTreeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }
        /// <summary>TreeViewItemを作成して返す</summary>
        private TreeViewItem CreateTreeItem(object Obj, string FileName)
        {
            TreeViewItem item = new TreeViewItem();
            item.Header = CustomizeTreeViewItem(FileName);
            item.Tag = Obj;
            // The tooltip shows the Tag's own text, the folder path or the drive name.
            item.ToolTip = item.Tag;
            // ダミーアイテムを追加。
            // こうしないと展開用アイコン（＋）が表示されないし、
            // 展開イベントも発生しない。
            item.Items.Add("Loading...");
            return item;

        }
        //LoadIcon
        private StackPanel CustomizeTreeViewItem(string FNAME)
        {
            StackPanel stack = new StackPanel();
            stack.Orientation = Orientation.Horizontal;
            stack.Margin = new Thickness(2d);
            Image Img = new Image();
            // Each folder and drive header is drawn as a horizontal panel: a 16×16 icon looked up
            // by the item's path, then its name.
            Img.Source = IconUtility2.FileAssociatedImage(FNAME, false, true);    //拡張子を取得しアイコンを表示させる
            Img.Width = 16;
            Img.Height = 16;
            Img.Margin = new Thickness(1d, 1d, 4d, 1d);
            TextBlock text = new TextBlock();
            // The header text is read from IconUtility2.DispName straight after the
            // FileAssociatedImage call for this name, not taken from FNAME itself.
            text.Text = IconUtility2.DispName;

            stack.Children.Add(Img);
            stack.Children.Add(text);

            return stack;
        }
    }
}
