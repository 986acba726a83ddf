// Stand-in for the phone (no Xamarin.Forms platform backend runs here): the platform services
// that Android would supply, a main thread that runs queued work, alerts held until a user answers
// them, and Application.Properties kept in a file so that a login survives a restart.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Ralviren.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Ralviren.Host;

public class Phone : SynchronizationContext, IPlatformServices, IDeserializer, ISystemResourcesProvider
{
    static readonly HttpClient http = new();
    readonly BlockingCollection<Action> queue = new();
    readonly string propertiesFile;
    int running;
    Thread main = Thread.CurrentThread;

    /// <summary>Alerts the app shows, oldest first, until they are answered.</summary>
    public List<AlertArguments> Alerts { get; } = new();

    /// <summary>What the app threw and nothing caught.</summary>
    public List<Exception> Errors { get; } = new();

    Phone(string propertiesFile) => this.propertiesFile = propertiesFile;

    /// <summary>Sets the platform up and starts a new App against the server, as the phone would.</summary>
    public static Phone Start(string serverAddress, string propertiesFile)
    {
        var phone = new Phone(propertiesFile);
        Device.PlatformServices = phone;
        Device.Info = new Display();
        Device.SetIdiom(TargetIdiom.Phone);
        DependencyService.RegisterSingleton<ISystemResourcesProvider>(phone);
        DependencyService.RegisterSingleton<IDeserializer>(phone);
        MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, phone.OnAlert);
        AppConstants.BaseAddress = serverAddress;
        // The app's first requests end in the screen's first Show, as an alert waits for its page to show.
        phone.Do(() => new App().SendStart(), wait: false);
        return phone;
    }

    /// <summary>Runs the action on the main thread, then the work it queues until the app waits for the user (unless not to wait).</summary>
    public void Do(Action action, bool wait = true)
    {
        main = Thread.CurrentThread;
        var previous = Current;
        SetSynchronizationContext(this);
        try
        {
            Run(action);
            var until = DateTime.UtcNow.AddSeconds(wait ? 20 : 0);
            while (DateTime.UtcNow < until)
            {
                bool waiting = running > 0 && Alerts.Count == 0;
                if (queue.TryTake(out var work, waiting ? 50 : 0))
                    Run(work);
                else if (!waiting)
                    break;
            }
        }
        finally
        {
            SetSynchronizationContext(previous);
        }
    }

    /// <summary>Answers the oldest alert with its accept (true) or cancel (false) button; run it in Do.</summary>
    public void Answer(bool accept)
    {
        var alert = Alerts[0];
        Alerts.RemoveAt(0);
        alert.SetResult(accept);
    }

    void OnAlert(Page page, AlertArguments alert) => Alerts.Add(alert);

    void Run(Action work)
    {
        try
        {
            work();
        }
        catch (Exception e)
        {
            Errors.Add(e);
        }
    }

    void Queue(Action work) => queue.Add(work);

    // The main thread's SynchronizationContext: continuations come back to the queue, and async
    // void handlers count as running until they end.
    public override void Post(SendOrPostCallback d, object state) => Queue(() => d(state));

    public override void Send(SendOrPostCallback d, object state) => d(state);

    public override void OperationStarted() => Interlocked.Increment(ref running);

    public override void OperationCompleted() => Interlocked.Decrement(ref running);

    public override SynchronizationContext CreateCopy() => this;

    // IPlatformServices
    public bool IsInvokeRequired => Thread.CurrentThread != main;

    public string RuntimePlatform => Device.Android;

    public OSAppTheme RequestedTheme => OSAppTheme.Light;

    public void BeginInvokeOnMainThread(Action action) => Queue(action);

    public Ticker CreateTicker() => new FrameTicker(this);

    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

    public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

    public string GetMD5Hash(string input) => GetHash(input);

    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small or NamedSize.Caption => 12,
        NamedSize.Medium or NamedSize.Subtitle => 16,
        NamedSize.Large or NamedSize.Title => 20,
        NamedSize.Header => 24,
        _ => 14,
    };

    public Color GetNamedColor(string name) => Color.Default;

    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

    public IIsolatedStorageFile GetUserStoreForApplication() => new Storage(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(propertiesFile)), "storage"));

    public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] opening {uri}");

    public void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        Timer timer = null;
        timer = new Timer(_ => Queue(() =>
        {
            if (callback())
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            else
                timer.Dispose();
        }), null, interval, Timeout.InfiniteTimeSpan);
    }

    public void QuitApplication() => Console.WriteLine("[phone] the app quits");

    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new(new Size(100, 20));

    // IDeserializer: Application.Properties in a file beside the host.
    public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(
        File.Exists(propertiesFile) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(propertiesFile)) : null);

    public Task SerializePropertiesAsync(IDictionary<string, object> properties)
    {
        File.WriteAllText(propertiesFile, JsonConvert.SerializeObject(properties));
        return Task.CompletedTask;
    }

    // ISystemResourcesProvider
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();

    /// <summary>Animation frames every 16 ms, run on the main thread.</summary>
    class FrameTicker : Ticker
    {
        readonly Phone phone;
        Timer timer;

        public FrameTicker(Phone phone) => this.phone = phone;

        protected override void EnableTimer() => timer = new Timer(_ => phone.Queue(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>The app's own storage (the image cache), a folder beside the properties file.</summary>
    class Storage : IIsolatedStorageFile
    {
        readonly string root;

        public Storage(string root) => this.root = root;

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(root, path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(root, path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(root, path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Path.Combine(root, path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
    }

    /// <summary>A phone-sized screen.</summary>
    class Display : DeviceInfo
    {
        public override Size PixelScreenSize => new(1080, 1920);

        public override Size ScaledScreenSize => new(360, 640);

        public override double ScalingFactor => 3;
    }
}
