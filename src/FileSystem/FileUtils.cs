using System.IO;

namespace Utils.FileSystem
{
    public static class FileUtils
    {
        /// <summary>
        /// Length in bytes; 0 when the file does not exist.
        /// </summary>
        public static long FileSize(string path)
        {
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }
    }
}
