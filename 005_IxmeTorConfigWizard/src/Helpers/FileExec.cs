/*
 * Recursive directory copy, delete and move helpers built on System.IO. The public string overload
 * wraps both paths in DirectoryInfo and hands off to the private recursive copy. That copy places
 * the source folder itself inside the target, so copying C:\a into D:\b yields D:\b\a. It
 * overwrites existing files and skips .svn and _svn subfolders at every level. CopyAndDelDirectory
 * deletes the source only after the copy returns, so an exception while copying leaves the source
 * in place.
 */
using System.IO;

namespace IxmeTor.ConfigWizard.Helpers
{
    public class FileExec
    {

        /// <summary>
        /// 复制整个目录
        /// </summary>
        /// <param name="OldDirectory">需要复制的目录对象</param>
        /// <param name="NewDirectory">复制到的新位置目录对象</param>
        private static void CopyDirectory(DirectoryInfo OldDirectory, DirectoryInfo NewDirectory)
        {
            // 得到还没有创建的目标文件夹的全部文件名，并连接目标文件目录
            string strNewName = NewDirectory.FullName + "\\" + OldDirectory.Name;

            // 如果还没有创建目标文件夹，则创建目标文件目录
            if (!Directory.Exists(strNewName))
            {
                Directory.CreateDirectory(strNewName);
            }

            // 复制旧目录里面的文件
            FileInfo[] files = OldDirectory.GetFiles();

            // The overwrite flag set to true makes File.Copy replace a same-named file already in
            // the target.
            foreach (FileInfo f in files)
            {
                // 新建文件到新的目录
                File.Copy(f.FullName, strNewName + "\\" + f.Name, true);
            }

            // 旧文件的子文件夹
            DirectoryInfo[] directories = OldDirectory.GetDirectories();
            // Each subfolder recurses with strNewName as its parent, so the source tree's shape is
            // rebuilt level by level under the new folder.
            foreach (DirectoryInfo d in directories)
            {
                // 过滤 ".svn"
                if (d.Name == ".svn" || d.Name == "_svn")
                {
                    // Skipping here leaves the whole subtree below that folder uncopied.
                    continue;
                }
                // 创建新的子目录
                DirectoryInfo dd = new DirectoryInfo(strNewName);

                // 在复制子目录的文件内容
                CopyDirectory(d, dd);
            }

        }
        //复制文件夹
        public static void CopyDirectory(string OldDirectoryStr, string NewDirectoryStr)
        {
            DirectoryInfo OldDirectory = new DirectoryInfo(OldDirectoryStr);
            DirectoryInfo NewDirectory = new DirectoryInfo(NewDirectoryStr);
            CopyDirectory(OldDirectory, NewDirectory);
        }
        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="OldDirectoryStr">需要删除的目录</param>
        public static void DelDirectory(string OldDirectoryStr)
        {
            DirectoryInfo OldDirectory = new DirectoryInfo(OldDirectoryStr);
            // Delete(true) removes the folder with all its files and subfolders, and throws if the
            // folder does not exist.
            OldDirectory.Delete(true);

        }
        /// <summary>
        /// 移动目录
        /// </summary>
        /// <param name="OldDirectory">需要移动的目录</param>
        /// <param name="NewDirectory">复制到的新位置目录</param>
        public static void CopyAndDelDirectory(string OldDirectory, string NewDirectory)
        {
            CopyDirectory(OldDirectory, NewDirectory);
            // The .svn and _svn folders that the copy skipped are deleted here with the rest of
            // the source.
            DelDirectory(OldDirectory);
        }
    }
}
