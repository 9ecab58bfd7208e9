/*
 * Wraps a FileSystemWatcher on the file's folder, with the file's name as filter. Every write,
 * creation or deletion of that file becomes one OnContentChanged call that carries no details.
 */
using System;
using System.IO;

namespace Utils.FileSystem
{
    /// <summary>
    /// Raises OnContentChanged whenever the file is written, created or deleted, until disposed.
    /// </summary>
    public class WatchedFile : IDisposable
    {
        private readonly FileSystemWatcher _watcher;

        public event Action OnContentChanged;

        public WatchedFile(string path)
        {
            _watcher = new FileSystemWatcher(Path.GetDirectoryName(path), Path.GetFileName(path));
            _watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName;
            _watcher.Changed += _watcher_OnEvent;
            _watcher.Created += _watcher_OnEvent;
            _watcher.Deleted += _watcher_OnEvent;
            _watcher.EnableRaisingEvents = true;
        }

        public void Dispose()
        {
            // Events stop first, so no handler runs while the watcher is being disposed.
            _watcher.EnableRaisingEvents = false;
            _watcher.Dispose();
        }

        private void _watcher_OnEvent(object sender, FileSystemEventArgs e)
        {
            // Handlers run on the watcher's thread, not the thread that created this object.
            OnContentChanged?.Invoke();
        }
    }
}
