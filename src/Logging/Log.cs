using System;
using System.IO;

namespace Utils.Logging
{
    /// <summary>
    /// A user-started log in one file: logging from creation until DisableLogging, one
    /// time-stamped line per Append.
    /// </summary>
    public class Log
    {
        private readonly object _write_lock = new object();

        public event Action OnContentChanged;

        public string file_path { get; private set; }

        public bool is_logging { get; private set; }

        public Log(string file_path_)
        {
            file_path = file_path_;
            is_logging = true;
        }

        public void DisableLogging()
        {
            is_logging = false;
        }

        /// <summary>
        /// Returns false, writing nothing, once logging is disabled or when the file can't be
        /// written.
        /// </summary>
        public bool Append(string msg)
        {
            bool written = false;
            lock (_write_lock)
            {
                if (is_logging)
                {
                    try
                    {
                        File.AppendAllText(file_path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {msg}{Environment.NewLine}");
                        written = true;
                    }
                    catch (IOException ex)
                    {
                        Logger.Error(ex);
                    }
                }
            }
            if (written)
            {
                OnContentChanged.SafeInvoke();
            }
            return written;
        }
    }
}
