using System;
using System.IO;
using System.Linq;

namespace Utils.FileSystem
{
    public class WatchedFolderContentChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A folder on disk, its subfolders too when asked, whose changes raise
    /// OnLocalFolderContentChanged until EventsPause.
    /// </summary>
    public class WatchedFolder
    {
        private readonly FileSystemWatcher _watcher;
        private readonly bool _monitor_subfolders;
        private readonly string _file_filter;
        private bool _paused;

        public event Action<WatchedFolderContentChangedEventArgs> OnLocalFolderContentChanged;

        public string path { get; private set; }

        /// <summary>
        /// file_filter is a wildcard pattern such as "*.log"; an empty one takes every file.
        /// </summary>
        public WatchedFolder(string path_, bool monitor_subfolders_, string file_filter_)
        {
            path = path_;
            _monitor_subfolders = monitor_subfolders_;
            _file_filter = string.IsNullOrEmpty(file_filter_) ? "*" : file_filter_;
            _watcher = new FileSystemWatcher(path);
            _watcher.IncludeSubdirectories = _monitor_subfolders;
            _watcher.Changed += _watcher_OnEvent;
            _watcher.Created += _watcher_OnEvent;
            _watcher.Deleted += _watcher_OnEvent;
            _watcher.Renamed += _watcher_OnEvent;
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Files and subfolders as full paths, the whole tree when subfolders are monitored.
        /// </summary>
        public DiskFolderContent GetContents()
        {
            SearchOption option = _monitor_subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            return new DiskFolderContent(path,
                Directory.GetFiles(path, _file_filter, option).ToList(),
                Directory.GetDirectories(path, "*", option).ToList());
        }

        /// <summary>
        /// Only sets a flag: a finalizer calls it, when the watcher may already be finalized.
        /// </summary>
        public void EventsPause()
        {
            _paused = true;
        }

        private void _watcher_OnEvent(object sender, FileSystemEventArgs e)
        {
            if (!_paused)
                OnLocalFolderContentChanged?.Invoke(new WatchedFolderContentChangedEventArgs());
        }
    }
}
