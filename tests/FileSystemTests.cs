/*
 * Checks a folder watcher that keeps a regex-filtered listing of a folder current and raises an
 * event with each new listing, and a file-name base class that parses a name into typed
 * parameters. The watcher fact writes files and polls until the listing shows them, then moves the
 * folder away to force a failed scan and moves it back for one that succeeds. The file-name facts
 * use a subclass whose pattern and parser define the parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Utils.FileSystem;
using Utils.FileSystem.Generics;
using Xunit;

namespace Utils.Tests
{
    public class WatchedFolderFilteredContentsTests
    {
        [Fact]
        public void FilteredContents_FollowTheDisk()
        {
            using var folder = new TempFolder();
            string kept = folder.File("a.log");
            folder.File("b.txt");
            var updates = new List<DiskFolderContent>();
            var contents = new WatchedFolderFilteredContents(folder.path, false, new List<string> { @"\.log$" });
            // Updates may arrive on another thread, so the list is locked both here and where it
            // is read.
            contents.OnNewFilteredData += c => { lock (updates) updates.Add(c); };

            // contents_are_valid turns true after the first scan; the filtered list may fill
            // later, so it is polled as well.
            Assert.True(SpinWait.SpinUntil(() => contents.contents_are_valid, 5000));
            Assert.True(SpinWait.SpinUntil(() => contents.folder_content.filtered_content.files.Count == 1, 5000));
            Assert.Equal(kept, contents.folder_content.filtered_content.files.Single());

            string added = folder.File("c.log");
            Assert.True(SpinWait.SpinUntil(() => contents.folder_content.filtered_content.files.Contains(added), 10000));
            Assert.True(SpinWait.SpinUntil(() => { lock (updates) return updates.Any(u => u.files.Contains(added)); }, 5000));
            Assert.Equal(folder.path, contents.path);

            // A folder that can't be read gives false and frees the lock for later scans.
            string moved = folder.path + "_moved";
            Directory.Move(folder.path, moved);
            // With the folder gone, a blocking scan returns false.
            Assert.False(contents.UpdateContentListBlocking());
            Directory.Move(moved, folder.path);
            // The rescan runs on a task with a timeout, so a lock still held would fail the fact
            // instead of hanging it.
            Task<bool> rescan = Task.Run(contents.UpdateContentListBlocking);
            Assert.True(rescan.Wait(5000) && rescan.Result);

            // The finalizer's EventsPause may run after the runtime has finalized the watcher.
            var watched = new WatchedFolder(folder.path, false, "");
            ((IDisposable)typeof(WatchedFolder).GetField("_watcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(watched)).Dispose();
            watched.EventsPause();
        }
    }

    public class FileNameGenericTests
    {
        private class RunFileName : FileNameGeneric
        {
            public RunFileName(string path) : base(path) { }

            /// <summary>
            /// The named groups "device" and "run" are what the parser reads.
            /// </summary>
            public override string Pattern => @"^(?<device>[a-z]+)_(?<run>\d+)\.csv$";

            public override List<Param> ParseFileName()
            {
                var match = System.Text.RegularExpressions.Regex.Match(Name, Pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                return new List<Param>
                {
                    new Param<string>("device", match.Groups["device"].Value),
                    new Param<int>("run", int.Parse(match.Groups["run"].Value)),
                };
            }
        }

        [Fact]
        public void FileName_ParsedIntoTypedComparableParameters()
        {
            var first = new RunFileName(@"/data/probe_9.csv");
            var second = new RunFileName(@"/data/probe_10.csv");

            // extension holds no leading dot.
            Assert.Equal("csv", first.extension);
            Assert.True(first.TryGetValue("run", out Param run));
            Assert.Equal(9, run.Value);
            // Typed comparison: 9 < 10, where the text "9" would sort after "10".
            Assert.True(run.CompareTo(second.GetParam("run")) < 0);
            Assert.Equal(0, first.GetParam("device").CompareTo(second.GetParam("device")));
            // A string parameter compares equal to a plain string with the same value.
            Assert.True(((Param<string>)first.GetParam("device")).Equals("probe"));
        }

        [Fact]
        public void FileName_UnknownParameterAndNonMatchingName()
        {
            var name = new RunFileName("probe_1.csv");
            Assert.False(name.TryGetValue("missing", out Param p));
            // An unknown name gives false with a null out value, and GetParam gives null for it.
            Assert.Null(p);
            Assert.Null(name.GetParam(""));
            // A name that does not match the pattern makes the constructor throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new RunFileName("probe.csv"));
        }
    }
}
