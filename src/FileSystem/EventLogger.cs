using ByteSizeLib;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Utils.Logging;

namespace Utils.FileSystem
{
    // 🔹 Classe EventLogger con Configuration
// 🚀 EventLogger: BlockingCollection, con Flush() per test
public class EventLogger : IDisposable
{
    private static readonly object _sync_key = new object();
    private class FlushRequest
    {
        public TaskCompletionSource<bool> Tcs { get; } = new TaskCompletionSource<bool>();
    }

    /// <summary>
    /// volatile makes the double-checked read in CreateInstance see a fully constructed instance.
    /// </summary>
    private static volatile EventLogger? _instance;
    private LoggerConfig? _config = null;
    private ByteSize _file_size;
    private WatchedFile _file_watcher;
    private bool _disposed;
    private string _file_path = string.Empty;

    /// <summary>
    /// This holds log lines and FlushRequest markers in arrival order. The writer is its only
    /// consumer.
    /// </summary>
    private readonly BlockingCollection<object> _queue;
    private Task _writerTask;
    private readonly CancellationTokenSource _cts = new CancellationTokenSource();
    private readonly ManualResetEvent _flushed = new ManualResetEvent(initialState: true);
    private readonly int _queueCapacity = 10_000;
public event Action<LoggerConfig>? OnConfigChanged;
    public event Action? OnContentChanged;
    //────────────────────────────────────────────────────////
    //                                                    ////
    //                    C O N S T R U C T O R S         ////
    //                                                    ////
    ////────────────────────────────────────────────────////


    private EventLogger(LoggerConfig? config)
    {
        // The queue is bounded. Log makes room by dropping the oldest entry, while Add in Flush
        // blocks while the queue is full.
        _queue = new BlockingCollection<object>(_queueCapacity);
        ApplyConfig(config);
        Logger.OnLog += OnLog;
        var startupSignal = new TaskCompletionSource<bool>();
        // LongRunning gives the writer its own thread, because it blocks on the queue for the
        // logger's whole lifetime.
        _writerTask = Task.Factory.StartNew(() =>
            {
                startupSignal.SetResult(true);
                WriterLoop();
            },
            _cts.Token,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
        //  fai attendere il costruttore finchè il primo loop non è pronto
        startupSignal.Task.Wait();
    }
    /// <summary>
    /// Only the config from the first call is used. Later calls return the existing instance and
    /// ignore their argument; use ApplyConfig to change settings.
    /// </summary>
    public static EventLogger CreateInstance(LoggerConfig config)
    {
        if (_instance == null)
        {
            lock (_sync_key)
            {
                if (_instance == null)
                {
                    // il costruttore di EventLogger avvierà il WriterLoop e attenderà la sua prontezza
                    _instance = new EventLogger(config);
                }
            }
        }
        return _instance;
    }

    public static EventLogger Instance
    {
        get
        {
            if (_instance == null)
                throw new InvalidOperationException("EventLogger not initialized. Call CreateInstance() first.");
            return _instance;
        }
    }

    public static bool InstanceAvailable => _instance != null;

    public LoggerConfig Config => _config;

    //────────────────────────────────────────────────────////
    //                                                    ////
    //                M E T H O D S         P U B L I C    ////
    //                                                    ////
    ////────────────────────────────────────────────────////

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public void ApplyConfig(LoggerConfig newConfig)
    {
        // LogDirectory is overwritten with the resolved absolute path. Environment variables and
        // {ProcessName} are therefore expanded once, and later resolutions see no placeholders.
        _config = newConfig ?? throw new ArgumentNullException(nameof(newConfig));
        _config.LogDirectory = _config.GetResolvedLogDirectory();
        UpdateFilePath();
        _file_size = ByteSizeLib.ByteSize.FromBytes(FileUtils.FileSize(_file_path));
        NotifyConfigChanges();
    }

    // binding-friendly properties
    public bool LogsExceptions
    {
        get => _config.LogExceptions;
        // The config is always written, but listeners are notified only on an actual change.
        set => SetEventLogState((cfg, v) => cfg.LogExceptions = v, value, _config.LogExceptions);
    }
    public bool LogsDebug
    {
        get => _config.LogDebug;
        set => SetEventLogState((cfg, v) => cfg.LogDebug = v, value, _config.LogDebug);
    }
    public bool LogsTraces
    {
        get => _config.LogTraces;
        set => SetEventLogState((cfg, v) => cfg.LogTraces = v, value, _config.LogTraces);
    }
    public bool LogsInfo
    {
        get => _config.LogInfo;
        set => SetEventLogState((cfg, v) => cfg.LogInfo = v, value, _config.LogInfo);
    }
    public bool LogsWarning
    {
        get => _config.LogWarning;
        set => SetEventLogState((cfg, v) => cfg.LogWarning = v, value, _config.LogWarning);
    }

    public bool IsLogging => LogsExceptions || LogsDebug || LogsTraces || LogsInfo || LogsWarning;

    // Percorso di log
    public string LogsPath
    {
        get => _config.LogDirectory;
        set
        {
            var old = _config.LogDirectory;
            _config.LogDirectory = value;
            // The file path is re-resolved only when the directory really changed.
            if (old != value)
            {
                UpdateFilePath();
                NotifyConfigChanges();
            }
        }
    }

    public string LogFileNamePattern
    {
        get => _config.LogFileNamePattern;
        set
        {
            var old = _config.LogFileNamePattern;
            _config.LogFileNamePattern = value;
            if (old != value)
            {
                UpdateFilePath();
                NotifyConfigChanges();
            }
        }
    }

    // Limitazione dimensione file
    public ByteSize MaxFileSize
    {
        get => _config.MaxFileSize;
        set
        {
            var old = _config.MaxFileSize;
            _config.MaxFileSize = value;
            // Nothing is rotated here. The new limit takes effect at the next line written.
            if (old != value)
                NotifyConfigChanges();
        }
    }

    public string FilePath => _file_path;
    public ByteSize FileSize => _file_size;

    // ⚡️ Logging (enqueue lock-free, drop-if-full)
    public void Log(LogLevel level, string trace)
    {
        var bEnabled = false;
        switch (level)
        {
            case LogLevel.Error:
            case LogLevel.Fatal:
                bEnabled = LogsExceptions;
                break;
            case LogLevel.Trace:
                bEnabled = LogsTraces;
                break;
            case LogLevel.Debug:
                bEnabled = LogsDebug;
                break;
            case LogLevel.Info:
                bEnabled = LogsInfo;
                break;
            case LogLevel.Warn:
                bEnabled = LogsWarning;
                break;
            case LogLevel.Off:
            default:
                bEnabled = false;
                break;
        }
        if (!bEnabled) return;
        // The level is padded to the longest LogLevel name so messages line up. Each continuation
        // line of a multi-line trace is indented by four spaces so it stays under one entry.
        var lvl = level.ToString().ToUpperInvariant().PadRight(LevelWidth);
        // Format: "dd/MM/yyyy HH:mm:ss.ff [LEVEL] trace"
        var line = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:dd/MM/yyyy HH:mm:ss.ff} [{1}] {2}", DateTime.Now, lvl, trace)
                        .Replace(Environment.NewLine, Environment.NewLine + "    ")
                        + Environment.NewLine;
        // salviamo in coda; se è piena scartiamo l’item più vecchio
        if (!_queue.TryAdd(line))
        {
            // When the queue is full, the oldest entry is removed so the newest line gets the
            // slot.
            _queue.TryTake(out var oldest);      // drop oldest
            // A Flush marker is not dropped: it goes back behind the queued lines, and this line is
            // dropped in its place, so the Flush still completes.
            _queue.TryAdd(oldest is FlushRequest ? oldest : line);        // ora c’è spazio
        }
    }

    ///<summary>
    /// Flush all queued log entries to disk (asynchronous with timeout).
    ///</summary>
    public void Flush(TimeSpan? timeout = null)
    {
        // 1) prendo il token e accodo il flush request
        if (timeout == null) timeout = TimeSpan.FromSeconds(10);

        // aspetta che il writer termini il consumo o che venga fatta una richiesta di flush
        SpinWait.SpinUntil(() => _queue.Count > 0 || _queue.IsAddingCompleted, 10);
        
        // The marker is queued behind every line already waiting. The writer completes it only
        // after appending them, so a completed Flush means earlier lines are on disk. The default
        // wait is 10 seconds, then TimeoutException.
        var req = new FlushRequest();
        _queue.Add(req);

        // 2) aspetto che il WriterLoop la completi o vada in timeout
        if (!req.Tcs.Task.Wait(timeout.Value))
            throw new TimeoutException("Flush timed out.");
    }

    ///<summary>
    /// Stop the logging (detatch events, cancel writer).
    ///</summary>
    public void Stop()
    {
        // Detach first so Logger stops feeding lines before the writer ends.
        Logger.OnLog -= OnLog;
        // Cancelling ends GetConsumingEnumerable, and lines still queued are not written. Call
        // Flush before Stop to keep them.
        _cts.Cancel();
        // NON chiamo _queue.CompleteAdding()
        try { _writerTask.Wait(); }
        catch (AggregateException) { }
        if (_file_watcher != null)
        {
            _file_watcher.OnContentChanged -= File_watcher_OnContentChanged;
            _file_watcher?.Dispose();
            _file_watcher = null;
        }
    }

    // ── Dispose: sospendo il writer e rilascio le risorse ──
    protected virtual void Dispose(bool disposing)
    {
        // Repeated calls do nothing, so Stop runs once through Dispose.
        if (_disposed) return;
        if (disposing)
        {
            Stop();
            _cts.Dispose();
            _flushed.Dispose();
            _queue.Dispose();
        }
        _disposed = true;
    }

    //────────────────────────────────────────────────────////
    //                                                    ////
    //                M E T H O D S        P R I V A T E   ////
    //                                                    ////
    ////────────────────────────────────────────────────////

    private void UpdateFilePath()
    {
        string path;
        try
        {
            // An empty file name would resolve to the folder itself; like an invalid folder, it
            // keeps the previous _file_path.
            if (string.IsNullOrEmpty(_config.LogFileNamePattern))
                return;
            var dir = _config.GetResolvedLogDirectory();
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            // The file name depends on the current date, so this path changes when the date
            // changes. The directory is checked on every call for that reason.
            path = Path.GetFullPath(_config.GetResolvedFilePath());
        }
        catch (Exception e) when (e is ArgumentException || e is UnauthorizedAccessException)
        {
            // An invalid path, such as an empty folder, or a folder that can't be created keeps
            // the previous _file_path. Nothing is logged: the writer calls this before every
            // line, so each line would queue another.
            return;
        }

        if (path != _file_path)
        {
            _file_path = path;
            try
            {
                // An empty file is created so the size read and the watcher have a file to work
                // on.
                if (!File.Exists(_file_path))
                    File.Create(_file_path).Close();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { /* file may be locked or denied */ }
            _file_size = ByteSizeLib.ByteSize.FromBytes(Utils.FileSystem.FileUtils.FileSize(_file_path));
            // The old watcher is detached and disposed first, so events for the previous file no
            // longer update _file_size.
            if (_file_watcher != null)
            {
                _file_watcher.OnContentChanged -= File_watcher_OnContentChanged;
                _file_watcher.Dispose();
            }
            _file_watcher = new WatchedFile(_file_path);
            _file_watcher.OnContentChanged += File_watcher_OnContentChanged;
        }
    }

    // 🔍 Rotazione e compressione
    private void CheckLogRotation()
    {
        UpdateFilePath();
        // A MaxFileSize of zero disables rotation.
        if (_config.MaxFileSize.Bytes > 0)
        {
            _file_size = ByteSizeLib.ByteSize.FromBytes(FileUtils.FileSize(_file_path));
            // The check runs before each append, so a file can exceed the limit by one line.
            if (_file_size >= _config.MaxFileSize)
            {
                ArchiveLogFile();
            }
        }
    }

    private void ArchiveLogFile()
    {
        if (!File.Exists(_file_path)) return;
        // Archives go to an "archive" sub-folder next to the log, with one zip per log base name.
        var archiveDir = Path.Combine(Path.GetDirectoryName(_file_path)!, "archive");
        Directory.CreateDirectory(archiveDir);

        var baseName = Path.GetFileNameWithoutExtension(_file_path);
        var ext = Path.GetExtension(_file_path);
        var zipPath = Path.Combine(archiveDir, baseName + ".zip");

        ZipStorer zip = null;
        try
        {
            zip = File.Exists(zipPath)
                ? ZipStorer.Open(zipPath, FileAccess.ReadWrite)
                : ZipStorer.Create(zipPath, $"Archived logs for {baseName}");

            var entryName = Path.GetFileName(_file_path);
            // Carica i nomi già nello ZIP
            var existing = zip
                .ReadCentralDir(loadComments:false)
                .Select(e => e.FilenameInZip)
                .ToHashSet();

            // Trova un nome libero
            int i = 1;
            var candidate = entryName;
            // This finds a free entry name. For example, if "app.log" is taken, it tries
            // "app_1.log", then "app_2.log", and so on.
            while (existing.Contains(candidate))
            {
                candidate = Path.GetFileNameWithoutExtension(entryName) + "_" + i + ext;
                i++;
            }

            zip.AddFile(ZipStorer.Compression.Deflate, _file_path, candidate, "Archived log");
            zip.Close();

            // The log is deleted only after the zip is closed, and the next append recreates it.
            // On an IOException the log stays in place and rotation is retried before the next
            // line.
            File.Delete(_file_path);
            _file_size = ByteSize.FromBits(0);
            NotifyConfigChanges();
        }
        catch (IOException ioEx)
        {
            Utils.Logging.Logger.Error(ioEx);
        }
        catch (UnauthorizedAccessException uaEx)
        {
            Utils.Logging.Logger.Error(uaEx);
        }
        finally
        {
            // Closing again after the Close above does nothing; after an error it frees the zip.
            zip?.Close();
        }
    }
    private void WriterLoop()
        {
            try
            {
                // Items are handled one at a time in enqueue order.
                foreach (var item in _queue.GetConsumingEnumerable(_cts.Token))
                {
                    if (item is FlushRequest fr)
                    {
                        // Every line queued before this marker has already been appended.
                        fr.Tcs.SetResult(true);
                        continue;
                    }
                    if (item is not string line) continue;
                    try
                    {
                        // Rotation is checked before each append, so the line goes to the current
                        // file.
                        CheckLogRotation();
                        File.AppendAllText(_file_path, line, new UTF8Encoding(false));
                        _file_size = ByteSizeLib.ByteSize.FromBytes(FileUtils.FileSize(_file_path));
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (IOException ioEx)
                    {
                        Utils.Logging.Logger.Error(ioEx);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // A denied file loses this line and the writer goes on. Nothing is logged:
                        // an error line would go to the same file and be denied in turn.
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // nothing to do in loop body itself
            }
            finally
            {
                _flushed.Set();
            }
        }

    private void OnLog(LogLevel level, string trace) => Log(level, trace);

    /// <summary>
    /// This is computed once from the enum names.
    /// </summary>
    private static int LevelWidth { get; } = Enum.GetNames(typeof(LogLevel)).Max(n => n.Length);


    private void SetEventLogState(Action<LoggerConfig, bool> setter, bool newValue, bool oldValue)
    {
        setter(_config, newValue);
        if (oldValue != newValue) NotifyConfigChanges();
    }
    private void File_watcher_OnContentChanged()
    {
        // This runs on the watcher's callback, outside the writer thread.
        _file_size = ByteSizeLib.ByteSize.FromBytes(Utils.FileSystem.FileUtils.FileSize(_file_path));
        NotifyContentChanges();
    }
    private void NotifyContentChanges()
    {
        OnContentChanged?.SafeInvoke();
    }
    private void NotifyConfigChanges()
    {
        OnConfigChanged?.SafeInvoke(_config);
    }
}
}
