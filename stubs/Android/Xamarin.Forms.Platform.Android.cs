// Stand-in for Xamarin.Forms.Platform.Android (Forms.Init, FormsAppCompatActivity): gives the real
// Xamarin.Forms 5 its platform on the phone: Device.PlatformServices, Device.Info, an
// ISystemResourcesProvider, the answer to Page.DisplayAlert, and the page on screen with its
// Appearing/Disappearing. Nothing is drawn: the phone prints the visual tree.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object alertSubscriber = new object();
        static bool platformInstalled;

        /// <summary>True once Init has run in the app's process (Phone.Reset ends the process).</summary>
        public static bool IsInitialized { get; internal set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (!platformInstalled)
            {
                Device.PlatformServices = new AndroidPlatformServices();
                Device.Info = new AndroidDeviceInfo();
                // The idiom is always Phone here; Xamarin.Forms on Android picks Tablet when the
                // screen's smallest width is 600 dp or more.
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
                MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, arguments) => Phone.ShowAlert(arguments));
                platformInstalled = true;
            }
            IsInitialized = true;
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();
            static readonly HashSet<Timer> timers = new HashSet<Timer>();

            public bool IsInvokeRequired => !Phone.IsMainThread;

            /// <summary>
            /// The theme is always Light in this stub; Xamarin.Forms on Android reads dark or light
            /// from the system's UI mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);

            public Ticker CreateTicker() => new AndroidTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                    return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
                }
            }

            /// <summary>Android's text sizes in scaled pixels.</summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro:
                        return 10;
                    case NamedSize.Small:
                        return 14;
                    case NamedSize.Medium:
                        return 17;
                    case NamedSize.Large:
                        return 22;
                    case NamedSize.Body:
                        return 16;
                    case NamedSize.Header:
                        return 96;
                    case NamedSize.Title:
                        return 24;
                    case NamedSize.Subtitle:
                        return 16;
                    case NamedSize.Caption:
                        return 12;
                    default:
                        return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new FilesStorage(Phone.FilesDirectory);

            /// <summary>The phone has no other app to open a URI in.</summary>
            public void OpenUriAction(Uri uri)
            {
            }

            /// <summary>Runs the callback on the UI thread after each interval while it returns true.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Phone.Post(() =>
                {
                    if (callback())
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                        return;
                    }
                    lock (timers)
                        timers.Remove(timer);
                    timer.Dispose();
                }));
                lock (timers)
                    timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication()
            {
                foreach (var activity in Phone.Activities)
                    activity.Finish();
            }

            /// <summary>No native view is drawn, so none takes up room.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest(Size.Zero);
            }
        }

        /// <summary>Animation frames on the UI thread, about sixty a second.</summary>
        sealed class AndroidTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => Phone.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        sealed class AndroidDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(Phone.ScreenWidthPixels, Phone.ScreenHeightPixels);

            public override Size ScaledScreenSize => new Size(Phone.ScreenWidthPixels / Phone.Density, Phone.ScreenHeightPixels / Phone.Density);

            public override double ScalingFactor => Phone.Density;
        }

        sealed class ResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// The dictionary is empty in this stub, so Device.Styles keys such as TitleStyleKey
            /// find nothing; Xamarin.Forms on Android fills it with styles for them.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>The application's store, in the app's files folder.</summary>
        sealed class FilesStorage : IIsolatedStorageFile
        {
            readonly string root;

            public FilesStorage(string root)
            {
                this.root = root;
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Path.Combine(root, path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(root, path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(root, path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Path.Combine(root, path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        /// <summary>
        /// This stub only stores TabLayoutResource and ToolbarResource; Xamarin.Forms inflates
        /// these layouts for the tab bar and the toolbar.
        /// </summary>
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>Puts the application's MainPage on screen; its pages get Appearing once the activity is up.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Phone.ShowApplication(this, application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        /// <summary>The page on screen handles back first (a NavigationPage pops); otherwise the activity closes.</summary>
        public override void OnBackPressed()
        {
            if (application?.MainPage != null && application.MainPage.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }
}
