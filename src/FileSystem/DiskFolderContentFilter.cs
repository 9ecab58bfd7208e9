/*
 * Builds a filtered copy of a DiskFolderContent that keeps the files and subfolders matching any
 * of a list of regular expressions, ignoring case, and keeps both the input and the result for
 * reading. SetContent can be called again with new content. The pattern list given to the
 * constructor is kept by reference and used on every call.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Utils.FileSystem
{
    public class DiskFolderContentFilter
    {
        private DiskFolderContent _original_content;
        private DiskFolderContent _filtered_content;
        private readonly List<string> _regex_filters;

        public DiskFolderContent filtered_content
        {
            get
            {
                return _filtered_content;
            }
            
        }

        public DiskFolderContent original_content
        {
            get
            {
                return _original_content;
            }

        }

        public DiskFolderContentFilter(DiskFolderContent content_, string regex_filter_)
            : this(content_, new List<string> { regex_filter_ })
        { }

        public DiskFolderContentFilter(DiskFolderContent content_, List<string> regex_filters)
        {
            _regex_filters = regex_filters;
            SetContent(content_);
        }

        /// <summary>
        /// Entries are grouped by pattern: with patterns [\.txt$, ^a] and files [a.log, b.txt],
        /// b.txt is added first, then a.log. An entry matching several patterns is added once, and
        /// no patterns gives empty lists.
        /// </summary>
        public bool SetContent(DiskFolderContent new_content)
        {
            DiskFolderContent new_filtered_content = new DiskFolderContent(new_content.path);
            foreach (string pattern in _regex_filters)
            {
                new_content.subfolders.ForEach(subfolder =>
                {
                    if (Regex.IsMatch(subfolder, pattern, RegexOptions.IgnoreCase) &&
                        !new_filtered_content.subfolders.Contains(subfolder))
                    {
                        new_filtered_content.subfolders.Add(subfolder);
                    }
                });
                new_content.files.ForEach(filename =>
                {
                    if (
                        Regex.IsMatch(filename, pattern, RegexOptions.IgnoreCase) &&
                        !new_filtered_content.files.Contains(filename)
                        )
                    {
                        new_filtered_content.files.Add(filename);
                    }
                });
            }
            // Filtering happens outside the lock; only the swap of the two fields is locked, so
            // readers see them updated together.
            lock (this)
            {
                _original_content = new_content;
                _filtered_content = new_filtered_content;
            }
            return true;
        }

    }
}
