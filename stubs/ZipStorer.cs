// Replacement for ZipStorer, the outside zip library that EventLogger archives rotated logs with
// and that NuGet does not serve: the members EventLogger calls, handing the work on to the
// framework's ZipArchive. Archive and entry comments are not kept, as ZipArchive on net48 has no
// place for them.
using System.Collections.Generic;
using System.Linq;

namespace System.IO.Compression
{
    public class ZipStorer
    {
        public enum Compression
        {
            Store,
            Deflate
        }

        public class ZipFileEntry
        {
            public string FilenameInZip { get; set; }
        }

        private readonly ZipArchive _archive;

        private ZipStorer(Stream stream, ZipArchiveMode mode)
        {
            _archive = new ZipArchive(stream, mode);
        }

        public static ZipStorer Create(string path, string comment)
        {
            return new ZipStorer(new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite), ZipArchiveMode.Update);
        }

        public static ZipStorer Open(string path, FileAccess access)
        {
            return new ZipStorer(new FileStream(path, FileMode.Open, access),
                access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update);
        }

        public List<ZipFileEntry> ReadCentralDir(bool loadComments)
        {
            return _archive.Entries.Select(e => new ZipFileEntry { FilenameInZip = e.FullName }).ToList();
        }

        public void AddFile(Compression method, string path, string filenameInZip, string comment)
        {
            var entry = _archive.CreateEntry(filenameInZip,
                method == Compression.Store ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
            entry.LastWriteTime = File.GetLastWriteTime(path);
            using (var source = File.OpenRead(path))
            using (var target = entry.Open())
            {
                source.CopyTo(target);
            }
        }

        public void Close()
        {
            _archive.Dispose();
        }
    }
}
