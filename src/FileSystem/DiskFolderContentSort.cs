/*
 * Produces a sorted copy of a DiskFolderContent, ordering files and subfolders either by whole
 * path or by last path segment, ascending or descending. The original instance is never reordered.
 * Each call to SortOriginalContent rebuilds sorted_content from it and records the chosen type and
 * order.
 */
using System;
using System.IO;

namespace Utils.FileSystem
{
    public class DiskFolderContentSort
    {
        private DiskFolderContent _original_content;
        private DiskFolderContent _sorted_content;
        private SortType _sort_type;
        private SortOrder _sort_order;

        public enum SortType
        {
            ByName,
            ByFullPath
        }

        public enum SortOrder
        {
            Asc,
            Desc
        }

        public DiskFolderContent sorted_content
        {
            get
            {
                return _sorted_content;
            }

        }

        public DiskFolderContent original_content
        {
            get
            {
                return _original_content;
            }

        }

        public SortType sort_type
        {
            get
            {
                return _sort_type;
            }
        }

        public SortOrder sort_order
        {
            get
            {
                return _sort_order;
            }
        }

        public DiskFolderContentSort(DiskFolderContent content_, SortType sort_type_, SortOrder sort_order_)
        {
            _original_content = content_;
            SortOriginalContent(sort_type_, sort_order_);
        }

        public void SortOriginalContent(SortType sort_type_, SortOrder sort_order_)
        {
            _sort_type = sort_type_;
            _sort_order = sort_order_;
            // Starting from a copy of the original means a re-sort with a different order never
            // depends on an earlier sort.
            _sorted_content = new DiskFolderContent(_original_content);
            Comparison<string> compare_function = null;
            if (_sort_type == SortType.ByFullPath)
            {
                if (_sort_order == SortOrder.Asc)
                {
                    compare_function = (f1, f2) => string.Compare(f1, f2);
                }
                else
                {
                    // Descending swaps the arguments rather than negating the result, so equal
                    // keys still compare as equal.
                    compare_function = (f1, f2) => string.Compare(f2, f1);
                }
            }
            else
            {
                if (_sort_order == SortOrder.Asc)
                {
                    // Trailing slashes are trimmed so a folder written as x/beta/ sorts by beta,
                    // not by the empty name Path.GetFileName returns for it. For [x/zeta.txt,
                    // y/alpha.txt], ByName puts alpha first, while ByFullPath puts x/zeta first.
                    compare_function = (f1, f2) =>
                    {
                        f1 = f1.TrimEnd(new char[] { '\\', '/' });
                        f2 = f2.TrimEnd(new char[] { '\\', '/' });
                        return string.Compare(Path.GetFileName(f1), Path.GetFileName(f2));
                    };
                }
                else
                {
                    compare_function = (f1, f2) =>
                    {
                        f1 = f1.TrimEnd(new char[] { '\\', '/' });
                        f2 = f2.TrimEnd(new char[] { '\\', '/' });
                        return string.Compare(Path.GetFileName(f2), Path.GetFileName(f1));
                    };
                }
            }
            // Files and subfolders are sorted as separate lists with the same comparison.
            // List.Sort is unstable, so entries that compare equal may change their relative
            // order.
            _sorted_content.files.Sort(compare_function);
            _sorted_content.subfolders.Sort(compare_function);
        }

    }
}
