/*
 * Gives each test its own temp folder, writes named files there, and deletes it with its contents
 * on Dispose.
 */
using System;
using System.IO;

namespace Utils.Tests
{
    /// <summary>
    /// A fresh folder under the system temp folder, removed on Dispose.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits without hyphens, so each instance gets a distinct
        /// folder name.
        /// </summary>
        public string path { get; } = Path.Combine(Path.GetTempPath(), "bravevik_tests_" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(path);
        }

        public string File(string name, string content = "")
        {
            string file = Path.Combine(path, name);
            // Fully qualified because the File method hides System.IO.File here; an existing file
            // is overwritten.
            System.IO.File.WriteAllText(file, content);
            return file;
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a locked folder does not fail Dispose.
            try { Directory.Delete(path, true); } catch (IOException) { }
        }
    }
}
