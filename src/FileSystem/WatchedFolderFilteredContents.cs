/*
 * Keeps a regex-filtered listing of a folder up to date: a WatchedFolder reports changes, and each
 * change, like each new filter set, starts a thread that rescans the folder into a
 * DiskFolderContentFilter. Subscribers to OnNewFilteredData receive the filtered content. Scans
 * are serialized through a LockCounted. The first scan runs on its own thread, so
 * contents_are_valid stays false until one scan succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Utils.FileSystem
{
    // Normal scan of the content of a folder
    public class WatchedFolderFilteredContents
    {
        private LockCounted _update_lock;
        private List<string> _regex_filters;
        public event Action<DiskFolderContent> OnNewFilteredData;
        private WatchedFolder _folder_watcher = null;

        private DiskFolderContentFilter _filter = null;

        private bool _contents_are_valid = false;
        
        private string _path = string.Empty;

        public WatchedFolderFilteredContents(string path_, bool monitor_subfolders_, List<string> regex_filters_, string file_filter = "")
        {
            _path = path_;

            _update_lock = new LockCounted(this);
            _folder_watcher = new WatchedFolder(_path, monitor_subfolders_, file_filter);
            _folder_watcher.OnLocalFolderContentChanged += _folder_watcher_OnLocalFolderContentChanged;
            SetNewFilters(regex_filters_);
        }

        /// <summary>
        /// Only pauses the watcher's events; the watcher is not disposed here.
        /// </summary>
        ~WatchedFolderFilteredContents()
        {
            if (_folder_watcher != null)
            {
                _folder_watcher.EventsPause();
            }
        }

        public void SetNewFilters(List<string> regex_filters_)
        {
            if (_filter == null)
            {
                _regex_filters = regex_filters_;
                // The filter is built over a new DiskFolderContent for the path, and its listing
                // comes from the scan thread started next, so folder_content is already set before
                // any scan has finished.
                _filter = new DiskFolderContentFilter(new DiskFolderContent(_path, null, null), _regex_filters);
                new System.Threading.Thread(() => UpdateContentListBlocking()).Start();
            }
            else
            {
                // The same filters in any order cause no rescan. Different filters build a new
                // filter over the existing unfiltered content and rescan in the background.
                if (_regex_filters.ContentMatchesNotConsideringOrder(regex_filters_))
                {
                    return;
                }
                else
                {
                    _regex_filters = regex_filters_;
                    _filter = new DiskFolderContentFilter(_filter.original_content, _regex_filters);
                    new System.Threading.Thread(() => UpdateContentListBlocking()).Start();
                }
            }
        }

        public DiskFolderContentFilter folder_content
        {
            get
            {
                return _filter;
            }
        }

        public bool contents_are_valid
        {
            get
            {
                return _contents_are_valid;
            }
        }

        public string path
        {
            get
            {
                var output = string.Empty;
                if (_folder_watcher != null)
                {
                    // Empty string when no watcher exists.
                    output = _folder_watcher.path;
                }
                return output;
            }
        }

        public bool UpdateContentListBlocking()
        {
            var ret_val = false;
            // Only one scan runs at a time. A call that finds the lock held waits for it, then
            // scans. A folder that can't be read, e.g. deleted, returns false and frees the lock.
            if (_update_lock.TryEnter())
            {
                try
                {
                    _filter.SetContent(_folder_watcher.GetContents());
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    return ret_val;
                }
                finally
                {
                    _update_lock.Exit();
                }
                // Set only after a successful scan; a failed scan leaves the earlier value
                // unchanged.
                _contents_are_valid = true;
                ret_val = true;
                // Checked after the lock is released: the event is raised only when the lock's
                // counter reads zero, and otherwise this call still returns true without
                // notifying.
                if (_update_lock.counter == 0)
                {
                    // nobody say we care
                    OnNewFilteredData?.SafeInvoke<DiskFolderContent>(_filter.filtered_content);
                }
            }
            return ret_val;
        }

        private void _folder_watcher_OnLocalFolderContentChanged(WatchedFolderContentChangedEventArgs obj)
        {
            // Each change starts its own thread. Overlapping threads wait at TryEnter and scan in
            // turn.
            new System.Threading.Thread(() => UpdateContentListBlocking()).Start();
        }
    }
}
