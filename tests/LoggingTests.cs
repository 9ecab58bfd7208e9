/*
 * Tests the EventLogger singleton as it is written to through the static Logger: which levels
 * reach the file, how an oversize file rotates into a zip under an archive folder, and how the
 * file follows changes of folder and name pattern. UseLogger creates the instance and applies a
 * config pointing at the test's folder. Each test calls Flush before it reads the file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using ByteSizeLib;
using Utils.FileSystem;
using Utils.Logging;
using Xunit;

namespace Utils.Tests
{
    public class EventLoggerTests
    {
        /// <summary>
        /// EventLogger is a process-wide singleton: each test points it at its own folder.
        /// </summary>
        public static EventLogger UseLogger(string folder, bool traces = true, bool debug = false)
        {
            var config = new LoggerConfig { LogDirectory = folder, LogTraces = traces, LogDebug = debug };
            EventLogger logger = EventLogger.CreateInstance(config);
            // The same config is also applied to the returned instance, so its folder and level
            // switches are the ones this test asked for.
            logger.ApplyConfig(config);
            return logger;
        }

        [Fact]
        public void LoggerLines_ReachTheFileByLevelSwitch()
        {
            using var folder = new TempFolder();
            EventLogger logger = UseLogger(folder.path);

            Logger.Trace("first trace");
            // Debug is off by UseLogger's default, so this line must not appear.
            Logger.Debug("hidden debug");
            Logger.Error(new InvalidOperationException("broken"));
            logger.Flush();

            string text = File.ReadAllText(logger.FilePath);
            Assert.StartsWith(folder.path, logger.FilePath);
            // Each line is the date, the time, the level padded inside brackets, the calling
            // method's name and then the message.
            Assert.Matches(@"^\d\d/\d\d/\d{4} [\d:.]+ \[TRACE\s*\] LoggerLines_ReachTheFileByLevelSwitch: first trace", text);
            Assert.DoesNotContain("hidden debug", text);
            Assert.Contains("[ERROR", text);
            Assert.Contains("System.InvalidOperationException: broken", text);
        }

        [Fact]
        public void LogPastMaxFileSize_MovesIntoArchiveZip()
        {
            using var folder = new TempFolder();
            EventLogger logger = UseLogger(folder.path);
            // 150 bytes is small enough that five trace lines pass the limit twice, which gives
            // two rotations.
            logger.MaxFileSize = ByteSize.FromBytes(150);
            string name = Path.GetFileName(logger.FilePath);

            for (int i = 0; i < 5; i++)
                Logger.Trace("line " + i);
            logger.Flush();

            // The zip sits in an archive subfolder and is named after the log file without its
            // extension.
            string zip_path = Path.Combine(folder.path, "archive", Path.GetFileNameWithoutExtension(name) + ".zip");
            using (ZipArchive zip = ZipFile.OpenRead(zip_path))
            {
                // A second rotation into the same zip takes the next free entry name.
                string[] entries = zip.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray();
                // Sorted entry names: the first rotation keeps the log's own name and the second
                // gets "_1" before ".log".
                Assert.Equal(new[] { name, Path.GetFileNameWithoutExtension(name) + "_1.log" }, entries);
                using var reader = new StreamReader(zip.GetEntry(name).Open());
                Assert.Contains("line 0", reader.ReadToEnd());
            }
            string current = File.ReadAllText(logger.FilePath);
            // The live file keeps only the lines written after the last rotation.
            Assert.DoesNotContain("line 0", current);
            Assert.Contains("line 4", current);
        }

        [Fact]
        public void LogsPathChange_WatchesTheNewFileAndAnEmptyFolderKeepsTheOld()
        {
            using var folder = new TempFolder();
            using var other = new TempFolder();
            EventLogger logger = UseLogger(folder.path);
            int changes = 0;
            // The event may be raised off the test thread, so the count is updated with
            // Interlocked, read with Volatile and polled for up to five seconds.
            Action on_change = () => Interlocked.Increment(ref changes);
            logger.OnContentChanged += on_change;
            try
            {
                logger.LogsPath = other.path;
                Logger.Trace("in the new folder");
                logger.Flush();
                Assert.StartsWith(other.path, logger.FilePath);
                Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref changes) > 0, 5000));

                // An empty folder keeps the file, with no error line queued for each line written.
                string kept = logger.FilePath;
                logger.LogsPath = "";
                Logger.Trace("while empty");
                logger.Flush();
                // Two lines, the trace from the new folder and the one written while the folder
                // was empty, so no error line was added to the file.
                Assert.Equal(2, File.ReadAllLines(kept).Length);
                logger.LogsPath = folder.path;
                Logger.Trace("back");
                logger.Flush();
                // Back in the first folder, the file keeps the same name it had in the other
                // folder.
                Assert.Contains("back", File.ReadAllText(Path.Combine(folder.path, Path.GetFileName(kept))));

                // So does an empty file name, cleared before a new one is typed.
                kept = logger.FilePath;
                logger.LogFileNamePattern = "";
                Logger.Trace("no name");
                logger.Flush();
                // Exactly one line with "no name" lands in the file kept from before the pattern
                // was cleared.
                Assert.Single(File.ReadAllLines(kept), l => l.Contains("no name"));
                logger.LogFileNamePattern = "bar.txt";
                Logger.Trace("named");
                logger.Flush();
                Assert.Contains("named", File.ReadAllText(Path.Combine(folder.path, "bar.txt")));

                // A file that can't be written loses its lines, and the writer goes on.
                Directory.CreateDirectory(Path.Combine(folder.path, "denied.log"));
                logger.LogFileNamePattern = "denied.log";
                Logger.Trace("denied");
                logger.Flush();
                logger.LogFileNamePattern = "bar.txt";
                Logger.Trace("after denied");
                logger.Flush();
                Assert.Contains("after denied", File.ReadAllText(Path.Combine(folder.path, "bar.txt")));
            }
            finally
            {
                // Unsubscribes in finally so the shared logger stops counting into this test's
                // variable once the test ends.
                logger.OnContentChanged -= on_change;
            }
        }
    }
}
