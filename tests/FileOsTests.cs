/*
 * Checks file and OS helpers: a chunked file copier with progress, cancel and completion events,
 * filtering, sorting and equality of folder listings, reading the machine type and link time from
 * a PE image, listing installed apps from the registry, and a serial port check. Files are made in
 * a TempFolder that each fact disposes at its end. The PE facts use the library's own assembly and
 * a copy of it with an earlier link stamp to compare link times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Utils.FileSystem;
using Xunit;

namespace Utils.Tests
{
    public class CustomFileCopierTests
    {
        private static string MakeSource(TempFolder folder, int length)
        {
            string path = Path.Combine(folder.path, "source.bin");
            var data = new byte[length];
            // A fixed seed gives the same bytes on every run.
            new Random(1).NextBytes(data);
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void Copy_ReportsProgressAndCompletes()
        {
            using var folder = new TempFolder();
            // 2.5 MiB: with progress reported per 1 MiB, as the 40/80/100 reports show, the copy
            // takes two full chunks and a half one.
            string source = MakeSource(folder, 5 * 1024 * 1024 / 2);
            string dest = Path.Combine(folder.path, "dest.bin");
            var copier = new CustomFileCopier(source, dest);
            var reports = new List<double>();
            bool completed = false;
            // The handler gets the percentage and a ref cancel flag; leaving the flag false lets
            // the copy go on.
            copier.OnProgressChanged += (double percentage, ref bool cancel) => reports.Add(percentage);
            copier.OnComplete += () => completed = true;

            copier.Copy();

            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(dest));
            // 1 MiB of 2.5 MiB is 40 %, 2 MiB is 80 %, and the last half chunk brings it to 100 %.
            Assert.Equal(new[] { 40.0, 80.0, 100.0 }, reports);
            Assert.True(completed);
        }

        [Fact]
        public void Copy_CancelledByHandlerOrRefusedOverExistingFile()
        {
            using var folder = new TempFolder();
            string source = MakeSource(folder, 3 * 1024 * 1024);
            string dest = Path.Combine(folder.path, "dest.bin");
            var copier = new CustomFileCopier(source, dest);
            int reports = 0;
            bool completed = false;
            // Setting cancel on the first report stops the copy after that chunk.
            copier.OnProgressChanged += (double percentage, ref bool cancel) => { reports++; cancel = true; };
            copier.OnComplete += () => completed = true;

            copier.Copy();
            Assert.Equal(1, reports);
            // Only the first 1 MiB is written, and OnComplete is still raised after a cancel.
            Assert.Equal(1024 * 1024, new FileInfo(dest).Length);
            Assert.True(completed);

            completed = false;
            // A second Copy onto the existing file throws IOException, does not raise OnComplete
            // and leaves the partial file at its size.
            Assert.Throws<IOException>(() => copier.Copy());
            Assert.False(completed);
            Assert.Equal(1024 * 1024, new FileInfo(dest).Length);
        }
    }

    public class DiskFolderContentTests
    {
        /// <summary>
        /// Shared input with files out of name order and one subfolder ending in '/', so the facts
        /// can check that filtering and sorting don't change it.
        /// </summary>
        private static readonly DiskFolderContent Content = new DiskFolderContent("/data",
            new List<string> { "/data/b.log", "/data/a.txt", "/data/c.LOG" },
            new List<string> { "/data/zeta/", "/data/alpha" });

        [Fact]
        public void FolderListing_FilteredAndSorted()
        {
            // Each pattern is a regular expression; the .log pattern also matches c.LOG, so
            // matching ignores case, and "alpha" selects the subfolder.
            var filter = new DiskFolderContentFilter(Content, new List<string> { @"\.log$", "alpha" });
            Assert.Equal(new List<string> { "/data/b.log", "/data/c.LOG" }, filter.filtered_content.files);
            Assert.Equal(new List<string> { "/data/alpha" }, filter.filtered_content.subfolders);

            var sort = new DiskFolderContentSort(Content, DiskFolderContentSort.SortType.ByName, DiskFolderContentSort.SortOrder.Asc);
            // ByName ascending gives a.txt, b.log, c.LOG; subfolders sort alpha before zeta, and
            // the trailing '/' is kept.
            Assert.Equal(new List<string> { "/data/a.txt", "/data/b.log", "/data/c.LOG" }, sort.sorted_content.files);
            Assert.Equal(new List<string> { "/data/alpha", "/data/zeta/" }, sort.sorted_content.subfolders);
            // The shared list keeps its order, so the sort works on a copy.
            Assert.Equal("/data/b.log", Content.files[0]);
        }

        [Fact]
        public void Filter_NoMatchOverlappingPatternsAndNewContent()
        {
            // No match, or no patterns at all, both give empty content.
            Assert.True(new DiskFolderContentFilter(Content, "nothing").filtered_content.is_empty);
            Assert.True(new DiskFolderContentFilter(Content, new List<string>()).filtered_content.is_empty);

            var patterns = new List<string> { "c", @"\.log$" };
            var filter = new DiskFolderContentFilter(Content, patterns);
            // Results follow the pattern order: c.LOG, matched by "c", comes first and appears
            // once though ".log$" also matches it.
            Assert.Equal(new List<string> { "/data/c.LOG", "/data/b.log" }, filter.filtered_content.files);

            // SetContent filters the new content with the same patterns, and the path follows the
            // new content.
            filter.SetContent(new DiskFolderContent("/other", new List<string> { "/other/x.log" }));
            Assert.Equal("/other", filter.filtered_content.path);
            Assert.Equal(new List<string> { "/other/x.log" }, filter.filtered_content.files);
        }

        [Fact]
        public void Sort_BothTypesBothOrders()
        {
            var content = new DiskFolderContent("/", new List<string> { "/b/a.txt", "/a/c.txt", "/c/b.txt" });
            var sort = new DiskFolderContentSort(content, DiskFolderContentSort.SortType.ByFullPath, DiskFolderContentSort.SortOrder.Asc);
            // ByFullPath compares the whole path, so the folder names decide the order.
            Assert.Equal(new List<string> { "/a/c.txt", "/b/a.txt", "/c/b.txt" }, sort.sorted_content.files);
            sort.SortOriginalContent(DiskFolderContentSort.SortType.ByFullPath, DiskFolderContentSort.SortOrder.Desc);
            Assert.Equal(new List<string> { "/c/b.txt", "/b/a.txt", "/a/c.txt" }, sort.sorted_content.files);
            sort.SortOriginalContent(DiskFolderContentSort.SortType.ByName, DiskFolderContentSort.SortOrder.Desc);
            // ByName compares only the file names: c.txt, b.txt, a.txt in descending order.
            Assert.Equal(new List<string> { "/a/c.txt", "/c/b.txt", "/b/a.txt" }, sort.sorted_content.files);
            // sort_order follows the last call.
            Assert.Equal(DiskFolderContentSort.SortOrder.Desc, sort.sort_order);
        }

        [Fact]
        public void Content_EqualityFollowsPathAndListOrder()
        {
            // The copy constructor gives the copy lists of its own; reversing its files leaves
            // Content as it was.
            var copy = new DiskFolderContent(Content);
            Assert.True(copy == Content);
            Assert.Equal(Content.GetHashCode(), copy.GetHashCode());
            copy.files.Reverse();
            // Equality compares the lists in order, so the reversed copy differs.
            Assert.True(copy != Content);
            Assert.False(Content.Equals(null));
            // Two null references compare equal, and contents with different paths differ.
            Assert.True((DiskFolderContent)null == null);
            Assert.True(new DiskFolderContent("/x") != new DiskFolderContent("/y"));
        }
    }

    public class PeImageTests
    {
        private static readonly Assembly Library = typeof(OsUtils).Assembly;

        [Fact]
        public void MachineType_ReadFromThePeHeader()
        {
            Assert.True(OsUtils.GetDllMachineType(Library.Location, out OsUtils.MachineType machine));
            // The library is built for I386, so its machine type is not 64-bit.
            Assert.Equal(OsUtils.MachineType.IMAGE_FILE_MACHINE_I386, machine);
            Assert.False(OsUtils.MachineIs64Bit(machine));
            Assert.True(OsUtils.MachineIs64Bit(OsUtils.MachineType.IMAGE_FILE_MACHINE_AMD64));
            Assert.True(OsUtils.MachineIs64Bit(OsUtils.MachineType.IMAGE_FILE_MACHINE_IA64));
        }

        [Fact]
        public void MachineType_NotAPeImageOrMissing()
        {
            using var folder = new TempFolder();
            // 256 zero bytes hold no PE header: the result is false and the type UNKNOWN.
            File.WriteAllBytes(Path.Combine(folder.path, "zeros.dll"), new byte[256]);
            Assert.False(OsUtils.GetDllMachineType(Path.Combine(folder.path, "zeros.dll"), out OsUtils.MachineType machine));
            Assert.Equal(OsUtils.MachineType.IMAGE_FILE_MACHINE_UNKNOWN, machine);
            Assert.False(OsUtils.GetDllMachineType(Path.Combine(folder.path, "missing.dll"), out _));
            // An empty path also returns false rather than throwing.
            Assert.False(OsUtils.GetDllMachineType("", out _));
        }

        [Fact]
        public void LinkerTime_AndNewerAssembly()
        {
            DateTime linked = OsUtils.GetLinkerTime(Library, TimeZoneInfo.Utc);
            // The link time must fall between an hour before and a minute after the file's last
            // write.
            Assert.InRange(linked, File.GetLastWriteTimeUtc(Library.Location).AddHours(-1), File.GetLastWriteTimeUtc(Library.Location).AddMinutes(1));
            // Without a time zone the link time is given in local time.
            Assert.Equal(linked.ToLocalTime(), OsUtils.GetLinkerTime(Library));
            // An assembly is not newer than itself.
            Assert.False(OsUtils.SecondAssemblyIsNewer(Library, Library));

            // A copy of the library linked a day earlier.
            using var folder = new TempFolder();
            byte[] image = File.ReadAllBytes(Library.Location);
            // Offset 60 of a PE file holds the offset of the PE header, and its TimeDateStamp
            // field lies 8 bytes past that header's start.
            int stamp_offset = BitConverter.ToInt32(image, 60) + 8;
            int stamp = BitConverter.ToInt32(image, stamp_offset);
            // The stamp counts seconds, so subtracting 86400 moves the link time back one day.
            BitConverter.GetBytes(stamp - 86400).CopyTo(image, stamp_offset);
            // Its folder's name holds a '#' and a '%', which the assembly folder keeps.
            string older_path = Path.Combine(Directory.CreateDirectory(Path.Combine(folder.path, "a#%41")).FullName, "older.dll");
            File.WriteAllBytes(older_path, image);
            Assembly older = Assembly.LoadFile(older_path);
            // LoadFile keeps the path it was given, so GetLinkerTime reads the edited file.
            Assert.Equal(older_path, older.Location);
            Assert.Equal(linked.AddDays(-1), OsUtils.GetLinkerTime(older, TimeZoneInfo.Utc));
            Assert.True(OsUtils.SecondAssemblyIsNewer(older, Library));
            Assert.False(OsUtils.SecondAssemblyIsNewer(Library, older));
            Assert.Equal(Path.GetDirectoryName(Library.Location), OsUtils.GetAssemblyDirectory());
            // Invoking through the copy's own type runs GetAssemblyDirectory inside the copy, so
            // it must return the folder that holds the copy.
            Assert.Equal(Path.GetDirectoryName(older_path), older.GetType(typeof(OsUtils).FullName).GetMethod(nameof(OsUtils.GetAssemblyDirectory)).Invoke(null, null));
        }
    }

    public class InstalledAppsTests
    {
        [Fact]
        public void InstalledApps_ReadFromTheRegistry()
        {
            const string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // A new GUID in the key name keeps runs from clashing with each other or with a real
            // entry.
            string key = "BravevikTest_" + Guid.NewGuid().ToString("N");
            using (RegistryKey created = Registry.LocalMachine.CreateSubKey(uninstall + "\\" + key))
                created.SetValue("DisplayName", key + " App");
            var output = new StringWriter();
            TextWriter console = Console.Out;
            try
            {
                // GetInstalledApps writes to the console, so Console.Out is redirected to capture
                // it; finally restores it and deletes the test key even if the call throws.
                Console.SetOut(output);
                OsUtils.GetInstalledApps();
            }
            finally
            {
                Console.SetOut(console);
                Registry.LocalMachine.DeleteSubKeyTree(uninstall + "\\" + key);
            }
            // Each display name is written on a line of its own.
            Assert.Contains(key + " App" + Environment.NewLine, output.ToString());
        }
    }

    public class SerialPortTests
    {
        [Fact]
        public void SerialPort_ThatCannotBeOpenedIsNotAvailable()
        {
            // A port that can't be opened reports not available, and name keeps the text given.
            var checker = new SerialPortAvailabilityChecker("/dev/ttyBRAVEVIK_MISSING");
            Assert.False(checker.IsAvailable());
            Assert.Equal("/dev/ttyBRAVEVIK_MISSING", checker.name);
        }
    }
}
