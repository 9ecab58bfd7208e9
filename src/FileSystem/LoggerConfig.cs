using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Serialization;
using ByteSizeLib;

namespace Utils.FileSystem
{
    // 🔹 Classe LoggerConfig
    public class LoggerConfig
    {
        public bool LogDebug { get; set; } = false;

        // 🔹 Abilita o disabilita il logging delle eccezioni
        public bool LogExceptions { get; set; } = true;
        // 🔹 Abilita o disabilita i Trace()
        public bool LogTraces { get; set; } = false;
        // 🔹 Abilita o disabilita i messagi informativi
        public bool LogInfo { get; set; } = false;
        // 🔹 Abilita o disabilita i warinings
        public bool LogWarning { get; set; } = true;

        // 🔹 Percorso della cartella di log
        public string LogDirectory { get; set; } = @"%LocalAppData%\Bravevik\{ProcessName}\Logs";

        // 🔹 Nome del file di log (supporta `{date:yyyyMMdd}`)
        public string LogFileNamePattern { get; set; } = "event_log_{date:yyyyMMdd}.log";

        // 🔹 ByteSize per una migliore gestione dei limiti di dimensione del file
        [Newtonsoft.Json.JsonIgnore]  // 👈 Ignora durante la serializzazione JSON
        [System.Text.Json.Serialization.JsonIgnore]  // 👈 Blocca anche System.Text.Json
        public ByteSize MaxFileSize { get; set; } = ByteSizeLib.ByteSize.FromKibiBytes(512);

        // 🔹 Abilita il logging durante il boot
        public bool LogFromBoot { get; set; } = true;

        /// <summary>
        /// This is the serialized form of the limit, since both serializers ignore MaxFileSize. The
        /// default is 512 KiB, which is 524288.
        /// </summary>
        public long MaxFileSizeBytes
        {
            get => (long)MaxFileSize.Bytes;
            set => MaxFileSize = ByteSizeLib.ByteSize.FromBytes(value);
        }

        /// <summary>
        /// %LocalAppData% style variables are expanded, and {ProcessName} becomes the process name
        /// without ".exe". GetFullPath resolves a relative result against the current directory.
        /// </summary>
        public string GetResolvedLogDirectory()
        {
            // 1) Ottengo il nome del processo (senza .exe)
            string processName = Process.GetCurrentProcess().ProcessName;

            // 2) Espando variabili d’ambiente e sostituisco il placeholder
            string raw = Environment.ExpandEnvironmentVariables(LogDirectory)
                                .Replace("{ProcessName}", processName);

            // 3) normalizzo
            return Path.GetFullPath(raw);
        }

        public string GetResolvedLogFileName()
        {
            string fileName = LogFileNamePattern;

            // Only the first {date:...} token is resolved. Without a closing brace the pattern is
            // returned unchanged.
            int dateTokenIndex = fileName.IndexOf("{date:");
            if (dateTokenIndex >= 0)
            {
                int endIndex = fileName.IndexOf("}", dateTokenIndex);
                if (endIndex > dateTokenIndex)
                {
                    // With "event_log_{date:yyyyMMdd}.log" the token starts at 10, so the format
                    // runs from 16 up to the brace, giving "yyyyMMdd".
                    string dateFormat = fileName.Substring(dateTokenIndex + 6, endIndex - (dateTokenIndex + 6));
                    // This uses the current culture and the current date on every call.
                    string formatted = DateTime.Now.ToString(dateFormat);
                    fileName = fileName.Replace(fileName.Substring(dateTokenIndex, endIndex - dateTokenIndex + 1), formatted);
                }
            }

            return fileName;
        }

        /// <summary>
        /// The date is read on each call, so the path rolls over when the date changes.
        /// </summary>
        public string GetResolvedFilePath() => Path.Combine(GetResolvedLogDirectory(), GetResolvedLogFileName());
    }
}
