/*
 * Renames single files and folders in three ways: replacing text in the name, giving a whole new
 * name for numbered renaming, or changing only the extension. The four name methods build the
 * target in the same directory and return null when the name would not change. While another item
 * holds the target name, they add "(1)", "(2)" and so on. Then they move the item and return its
 * new path. The extension method moves without adding a suffix. Any exception from a replacement
 * or a move is shown in a message box and also yields null, so callers see null both for "nothing
 * to do" and for failure.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;


namespace DateNaChan
{
    internal class ReNamePart
    {
        public ReNamePart()
        {
        }


        /// <summary>
        /// フォルダの名前を新しい名前に変更する
        /// </summary>
        /// <param name="OldPath">変更するフォルダのパス＋フォルダ名</param>
        /// <param name="OldName">変更する文字列</param>
        /// <param name="NewName">新しい文字列</param>
        /// <returns>true：変更済みフォルダのパス＋フォルダ名, false：アクセス権がない</returns>
        public string FolderReName(string OldPath, string OldName, string NewName, bool Chk)
        {
            // Path is the parent folder. Only the last segment is edited, so the folder stays in
            // the same place.
            string Path = System.IO.Path.GetDirectoryName(OldPath);
            string OldFolderName = System.IO.Path.GetFileName(OldPath);
            string NewFolderName = string.Empty;

            try
            {
                // With Chk the replacement is literal and case-sensitive, and an empty OldName
                // throws. Without Chk, OldName is a regular expression matched without case, and
                // an invalid pattern throws. Both errors are reported below. Example: OldName "a"
                // and NewName "x" on "Abc" gives "Abc" with Chk, but "xbc" without it.
                NewFolderName = Chk
                    ? OldFolderName.Replace(OldName, NewName)
                    : Regex.Replace(OldFolderName, OldName, NewName, RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Folder ReName", MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }


            string MovePath = Path + "\\" + NewFolderName;

            // The comparison is ordinal, so a change in letter case alone does not count as the
            // same path. Such a change finds the folder itself in the existence check below, and
            // gets no numbered suffix.
            if (OldPath == MovePath)
            {
                return null;
            }

            int i = 0;
            // Example: renaming to "photo" when "photo" and "photo(1)" both exist tries "photo(1)"
            // and settles on "photo(2)". Each try is built from the bare name plus the counter, so
            // suffixes never stack.
            while (System.IO.Directory.Exists(MovePath) && !string.Equals(OldPath, MovePath, StringComparison.OrdinalIgnoreCase))
            {
                i++;
                MovePath = Path + "\\" + NewFolderName + "(" + i + ")";
            }

            try
            {
                MoveDir(OldPath, MovePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Folder.Move - ReName", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return null;
            }

            return MovePath;
        }

        /// <summary>
        /// ファイルの名前を新しいものに変更する
        /// </summary>
        /// <param name="OldPath">変更するファイルのパス＋フォルダ名</param>
        /// <param name="OldName">変更する文字列</param>
        /// <param name="NewName">新しい文字列</param>
        /// <returns>true：変更済みファイルのパス＋フォルダ名, false：アクセス権がない</returns>
        public string FileReName(string OldPath, string OldName, string NewName, bool Chk)
        {
            // Only the name without its extension is edited. OldExt, dot included, is added back
            // unchanged, so the replacement never touches the extension.
            string OldDir = Path.GetDirectoryName(OldPath);
            string OldFileName = Path.GetFileNameWithoutExtension(OldPath);
            string OldExt = Path.GetExtension(OldPath);
            string NewFilName = string.Empty;

            try
            {
                // Uses the same rule as FolderReName: literal and case-sensitive with Chk, a
                // case-insensitive regular expression without it.
                NewFilName = Chk
                    ? OldFileName.Replace(OldName, NewName)
                    : Regex.Replace(OldFileName, OldName, NewName, RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File ReName", MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }


            string MovePath = OldDir + "\\" + NewFilName + OldExt;

            // An ordinal match means the replacement changed nothing, so null is returned and the
            // disk is not touched.
            if (OldPath == MovePath)
            {
                return null;
            }

            int i = 0;
            // The suffix goes before the extension. Example: if "a.txt" is taken, the file becomes
            // "a(1).txt". A change in letter case alone finds the file itself, and gets no suffix.
            while (File.Exists(MovePath) && !string.Equals(OldPath, MovePath, StringComparison.OrdinalIgnoreCase))
            {
                i++;
                MovePath = OldDir + "\\" + NewFilName + "(" + i + ")" + OldExt;
            }

            try
            {
                File.Move(OldPath, MovePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File.Move - ReName", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return null;
            }

            return MovePath;
        }


        /// <summary>
        /// 連番で、新しいフォルダ名に変更する
        /// </summary>
        /// <param name="OldPath">変更するフォルダのパス＋フォルダ名</param>
        /// <param name="NewName">新しい文字列</param>
        /// <returns>true：変更済みフォルダのパス＋フォルダ名, false：アクセス権がない</returns>
        public string FolderReNameNum(string OldPath, string NewName)
        {
            string Path = System.IO.Path.GetDirectoryName(OldPath);

            // NewName replaces the whole folder name; nothing of the old name is kept.
            string MovePath = Path + "\\" + NewName;

            if (OldPath == MovePath)
            {
                return null;
            }


            int i = 0;
            while (System.IO.Directory.Exists(MovePath) && !string.Equals(OldPath, MovePath, StringComparison.OrdinalIgnoreCase))
            {
                i++;
                MovePath = Path + "\\" + NewName + "(" + i + ")";
            }

            try
            {
                MoveDir(OldPath, MovePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Folder.Move - ReName Number", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return null;
            }

            return MovePath;
        }

        /// <summary>
        /// 連番で、新しいファイル名に変更する
        /// </summary>
        /// <param name="OldPath">変更するファイルのパス＋フォルダ名</param>
        /// <param name="NewName">新しい文字列</param>
        /// <returns>true：変更済みファイルのパス＋フォルダ名, false：アクセス権がない</returns>
        public string FileReNameNum(string OldPath, string NewName)
        {
            string OldDir = Path.GetDirectoryName(OldPath);
            string OldExt = Path.GetExtension(OldPath);
            // The base name is replaced and the old extension is kept. Example: "IMG_01.jpg" with
            // NewName "trip_001" becomes "trip_001.jpg".
            string MovePath = OldDir + "\\" + NewName + OldExt;

            if (OldPath == MovePath)
            {
                return null;
            }

            int i = 0;
            while (File.Exists(MovePath) && !string.Equals(OldPath, MovePath, StringComparison.OrdinalIgnoreCase))
            {
                i++;
                MovePath = OldDir + "\\" + NewName + "(" + i + ")" + OldExt;
            }

            try
            {
                System.IO.File.Move(OldPath, MovePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File.Move - ReName Number", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return null;
            }

            return MovePath;
        }

        /// <summary>
        /// フォルダーを移動する。大文字・小文字だけの変更は Directory.Move が同じパスとして断るので、一時名を経由する
        /// </summary>
        private static void MoveDir(string OldPath, string MovePath)
        {
            // Case-insensitive equality here means that only letter case differs. The folder is
            // first moved to its own path with "~" appended. If a folder with that name already
            // exists, this move throws and the caller reports the error.
            if (string.Equals(OldPath, MovePath, StringComparison.OrdinalIgnoreCase))
            {
                System.IO.Directory.Move(OldPath, OldPath + "~");
                OldPath += "~";
            }
            System.IO.Directory.Move(OldPath, MovePath);
        }

        /// <summary>
        /// 拡張子のみ、リネームする
        /// </summary>
        /// <param name="OldPath">元のファイルパス＋フォルダ名＋拡張子</param>
        /// <param name="OldExt">元の拡張子</param>
        /// <param name="NewExt">新しい拡張子</param>
        public string ExtentionRenew(string OldPath, string OldExt, string NewExt, bool Chk)
        {
            string OldDir = Path.GetDirectoryName(OldPath);
            string OldName = Path.GetFileNameWithoutExtension(OldPath);
            // The dot is trimmed so that OldExt and NewExt are matched against the bare extension,
            // such as "txt".
            string FileExt = System.IO.Path.GetExtension(OldPath).TrimStart('.');
            string MovePath = string.Empty;

            //拡張子なしの場合(*)
            if (OldExt == "*" || OldExt == "")
            {
                try
                {
                    MovePath = System.IO.Path.ChangeExtension(OldPath, NewExt);
                    File.Move(OldPath, MovePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "File.Move - Extention Renew(*)",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return null;
                }

                return MovePath;
            }

            string NewFileExt = string.Empty;

            try
            {
                // The replacement runs on the bare extension only. Without Chk it is a
                // case-insensitive regular expression, so OldExt "JPG" also matches "jpg".
                NewFileExt = Chk
                    ? FileExt.Replace(OldExt, NewExt)
                    : Regex.Replace(FileExt, OldExt, NewExt, RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Extention Renew", MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }

            // The dot is added back before the new extension. No numbered suffix is tried, so if
            // the target exists, File.Move throws and the error is reported.
            MovePath = OldDir + "\\" + OldName + "." + NewFileExt;

            if (MovePath == OldPath)
            {
                return null;
            }

            try
            {
                File.Move(OldPath, MovePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File.Move - Extention Renew", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return null;
            }

            return MovePath;
        }
    }
}
