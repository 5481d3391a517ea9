// Stand-in for the phone's platform (no Android or iOS runs here): the services that
// Xamarin.Forms asks of a platform, and the system resources that Application reads.
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalteVan.Phone
{
    public class PhonePlatform : IPlatformServices, ISystemResourcesProvider
    {
        public static void Init()
        {
            Device.PlatformServices = new PhonePlatform();
            DependencyService.Register<ISystemResourcesProvider, PhonePlatform>();
        }

        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Runs the action at once on the calling thread, where a phone queues it on its main
        /// thread; IsInvokeRequired is fixed to false to match.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        /// <summary>
        /// Calls back after each interval until the callback returns false.
        /// </summary>
        public virtual void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // The callback runs on a pool thread, not on the main thread as on a phone.
            Task.Run(async () =>
            {
                do
                    await Task.Delay(interval);
                while (callback());
            });
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        // Not called by this app.
        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }
}
