/*
 * Serves as the main window's command and event source. On construction it records the
 * executable's folder and restores the saved theme color name into the shared DNCcfg object. The
 * color command sets that name and reloads the theme through SelectBrush. The help handler opens a
 * page under the recorded folder, and the version command shows assembly, OS, process, culture,
 * machine and user details. When the window closes, the current color name is written back to the
 * application settings, so the choice carries over to the next run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Text;
using DateNaChan.Properties;

namespace DateNaChan
{
    public class DateNaChanMain
    {
        public DateNaChanMain()
        {
            GetCurrentDir();
            // SetColor only restores the color name; the theme itself is not loaded here.
            SetColor();
        }

        /// <summary>
        /// Exe 起動フォルダを取得する
        /// DNCcfg.DNCCFG.CurentDir にセットする
        /// </summary>
        private void GetCurrentDir()
        {
            string[] args = Environment.GetCommandLineArgs();
            try
            {
                // args[0] is the program path, and GetDirectoryName strips the file name from it.
                // Help builds its path from the folder that remains.
                DNCcfg.DNCCFG.CurentDir = System.IO.Path.GetDirectoryName(args[0]);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Curent Directory", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        private void SetColor()
        {
            // A missing or empty saved value keeps the default "None".
            if (!String.IsNullOrEmpty(Settings.Default.Color))
            {
                DNCcfg.DNCCFG.STYLE_COLOR = Settings.Default.Color;
            }
        }
        #region カラー指定

        private ICommand _colorSelect;
        public ICommand ColorSelect
        {
            get
            {
                // The command is created on first read and reused after that. Its parameter is a
                // color name such as "Blue", and it can always execute.
                return _colorSelect ?? (_colorSelect = new RelayCommand<string>(
                    param =>
                    {
                        DNCcfg.DNCCFG.STYLE_COLOR = param;
                        SelectBrush.Current.ChangeStyleColor(param);
                    }, param => true));
            }
        }

        #endregion カラー指定

        #region [Help]

        public void Help(object sender, ExecutedRoutedEventArgs e)
        {
            // The existence check gives a reinstall message for a missing help folder instead of
            // an exception from Process.Start.
            if (File.Exists(DNCcfg.DNCCFG.CurentDir + @"\help\index.html"))
            {
                try
                {
                    Process.Start(DNCcfg.DNCCFG.CurentDir + @"\help\index.html");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "HELP Files - Open", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                }
            }
            else
            {
                MessageBox.Show("[help]ファイルが見つかりません。\n再インストールしてください。", "HELP", MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }

        #endregion [Help]

        #region [Version]

        /// <summary>
        /// Builds the version box text: program name and assembly version, a blank line, OS and
        /// process bitness on one line, then culture, machine name and user name.
        /// </summary>
        private static string info()
        {
            var sb = new StringBuilder();
            var Asm = Assembly.GetExecutingAssembly();
            sb.Append("「だてなちゃん」" + Environment.NewLine +
                      "Version : " + Asm.GetName().Version + Environment.NewLine + "\r\n");
            if (Environment.Is64BitOperatingSystem)
            {
                sb.Append("64bit OS / ");
            }
            else
            {
                sb.Append("32bit OS / ");
            }
            if (Environment.Is64BitProcess)
            {
                sb.Append("64bit プロセス" + Environment.NewLine);
            }
            else
            {
                sb.Append("32bit プロセス" + Environment.NewLine);
            }

            sb.Append("言語（カルチャ情報） : " + Thread.CurrentThread.CurrentCulture.DisplayName + Environment.NewLine);
            sb.Append("コンピューター名 : " + Environment.MachineName + Environment.NewLine);
            sb.Append("ログオンしている人のユーザー名 : " + Environment.UserName + Environment.NewLine);
            return sb.ToString();
        }

        private ICommand _VerInfo;
        public ICommand VerInfo
        {
            get
            {
                return _VerInfo ?? (_VerInfo = new RelayCommand(() =>
                {
                    MessageBox.Show(info(), "だてなちゃん - Version");
                }, () => true));
            }
        }
        #endregion [Version]

        public void MWClose(object sender, CancelEventArgs e)
        {
            //保存：テーマカラー
            Settings.Default.Color = DNCcfg.DNCCFG.STYLE_COLOR;
            // Save persists the color so that SetColor restores it at the next start.
            Settings.Default.Save();
        }
    }
}
