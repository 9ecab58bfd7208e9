/*
 * Holds a folder path and lists of its file and subfolder names, with value equality: two
 * instances are equal when their paths compare equal and both lists hold the same entries in the
 * same order. The constructors copy any lists they receive, so later changes to a caller's list do
 * not reach the instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Utils.FileSystem
{
    public class DiskFolderContent
    {
        public string path;
        public List<string> files;
        public List<string> subfolders;

        /// <summary>
        /// True only when both lists are empty; the path is not considered.
        /// </summary>
        public bool is_empty
        {
            get
            {
                return files.Count == 0 && subfolders.Count == 0;
            }
        }

        public DiskFolderContent()
        {
            path = string.Empty;
            files = new List<string>();
            subfolders = new List<string>();
        }

        /// <summary>
        /// Null lists become empty ones, so is_empty and the equality operators can rely on both
        /// lists existing after this constructor.
        /// </summary>
        public DiskFolderContent(string folder_path_, List<string> files_ = null, List<string> subfolders_ = null)
        {
            path = folder_path_;
            if (files_ == null)
            {
                files = new List<string>();
            }
            else
            {
                files = new List<string>(files_);
            }
            if (subfolders_ == null)
            {
                subfolders = new List<string>();
            }
            else
            {
                subfolders = new List<string>(subfolders_);
            }
        }

        /// <summary>
        /// Copies both lists, so sorting or editing the copy leaves the original unchanged, which
        /// DiskFolderContentSort relies on.
        /// </summary>
        public DiskFolderContent(DiskFolderContent original)
        {
            path = original.path;
            files = new List<string>(original.files);
            subfolders = new List<string>(original.subfolders);
        }

        public static bool operator ==(DiskFolderContent v1, DiskFolderContent v2)
        {
            bool ret;
            if (v1 is null && v2 is null)
            {
                ret = true;
            }
            else if (v1 is null || v2 is null)
            {
                ret = false;
            }
            else
            {
                // string.Compare is culture-sensitive and SequenceEqual is order-sensitive, so
                // lists [a, b] and [b, a] are not equal.
                ret = (string.Compare(v1.path, v2.path) == 0 && v1.subfolders.SequenceEqual(v2.subfolders) && v1.files.SequenceEqual(v2.files));
            }
            return ret;
        }

        public static bool operator !=(DiskFolderContent v1, DiskFolderContent v2)
        {
            bool ret;
            if (v1 is null && v2 is null)
            {
                ret = false;
            }
            else if (v1 is null || v2 is null)
            {
                ret = true;
            }
            else
            {
                ret = !(string.Compare(v1.path, v2.path) == 0 && v1.subfolders.SequenceEqual(v2.subfolders) && v1.files.SequenceEqual(v2.files));
            }
            return ret;
        }

        public override bool Equals(object obj)
        {
            DiskFolderContent content = obj as DiskFolderContent;
            return this == content;
        }

        /// <summary>
        /// Hashes the path followed by the joined lists, so instances that are equal under the
        /// operator get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            StringBuilder bld = new StringBuilder();
            bld.Append(path);
            bld.Append(string.Join(";", files));
            bld.Append(string.Join(";", subfolders));
            return bld.ToString().GetHashCode();
        }
    }
}
