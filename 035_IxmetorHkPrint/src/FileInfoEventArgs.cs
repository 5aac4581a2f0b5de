namespace Ixmetor.Hk.Print
{
    public class FileInfoEventArgs : System.EventArgs
    {
        public FileInfoEventArgs(string fullFileName, bool isNewFile)
        {
            FullFileName = fullFileName;
            IsNewFile = isNewFile;
        }

        public string FullFileName { get; private set; }

        /// <summary>True for a path picked in the Save As dialog.</summary>
        public bool IsNewFile { get; private set; }
    }
}
