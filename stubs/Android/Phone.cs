// Stand-in for the Android system around the app: the app process's main (UI) thread, the activity
// stack, the notification shade, the runtime permission dialog, the Forms screen with its alerts, and
// Firebase push delivery. These public members are the hooks of the phone (stubs/Device).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Xamarin.Forms.Internals;

namespace Android
{
    public static class Phone
    {
        static readonly object gate = new object();
        static readonly MainLooper looper = new MainLooper();
        static readonly List<Assembly> installed = new List<Assembly>();
        static readonly List<Activity> activities = new List<Activity>();
        static readonly HashSet<string> granted = new HashSet<string>();
        static readonly List<Notification> notifications = new List<Notification>();
        static readonly List<NotificationChannel> channels = new List<NotificationChannel>();
        static readonly List<string> topics = new List<string>();
        static readonly List<PhoneAlert> alerts = new List<PhoneAlert>();
        static List<Xamarin.Forms.Page> pagesOnScreen = new List<Xamarin.Forms.Page>();
        static Activity screenOwner;
        static FirebaseMessagingService messagingService;
        static Task pushQueue = Task.CompletedTask;
        static int pushesQueued;
        static Context appContext;

        static Phone()
        {
            // The Android side of Plugin.Permissions is in the process from its start.
            Plugin.Permissions.PermissionsImplementation.Current.Install();
        }

        // ---- The phone's settings ----

        /// <summary>The API level the phone runs (Build.VERSION.SdkInt).</summary>
        public static int ApiLevel { get; set; } = 33;

        /// <summary>The app's private data folder (/data/data/package): files/ and shared_prefs/ live here.</summary>
        public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "android-phone", "data");

        /// <summary>Google Play services' state as a ConnectionResult code (0 = Success).</summary>
        public static int PlayServicesStatus { get; set; }

        public static int ScreenWidthPixels { get; set; } = 1080;

        public static int ScreenHeightPixels { get; set; } = 2340;

        /// <summary>Pixels per density-independent unit.</summary>
        public static double Density { get; set; } = 2.75;

        // ---- The UI thread ----

        public static bool IsMainThread => looper.IsCurrent;

        /// <summary>Queues work on the UI thread.</summary>
        public static void Post(Action action) => looper.Post(_ => action(), null);

        /// <summary>Runs work on the UI thread and waits for it.</summary>
        public static void Run(Action action) => looper.Send(_ => action(), null);

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            looper.Send(_ => result = func(), null);
            return result;
        }

        /// <summary>Raised on the UI thread each time its queue runs empty: the screen may have changed.</summary>
        public static event Action Idle;

        /// <summary>An exception that escaped the UI thread's work (on Android the app would stop).</summary>
        public static event Action<Exception> Crashed;

        // ---- Installing and starting the app ----

        /// <summary>Installs the app package: its activities, services and receivers are found in it.</summary>
        public static void Install(Assembly app)
        {
            lock (gate)
            {
                if (!installed.Contains(app))
                    installed.Add(app);
            }
        }

        /// <summary>Starts the launcher activity ([Activity(MainLauncher = true)]), as the home screen does.</summary>
        public static void Launch()
        {
            var launcher = FindComponents(typeof(Activity))
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher == null)
                throw new InvalidOperationException("No installed activity has MainLauncher = true.");
            StartActivity(new Intent(AppContext, launcher).AddFlags(ActivityFlags.NewTask));
        }

        public static IReadOnlyList<Activity> Activities
        {
            get { lock (gate) return activities.ToList(); }
        }

        public static Activity CurrentActivity
        {
            get { lock (gate) return activities.LastOrDefault(); }
        }

        public static event Action<Activity> ActivityStarted;

        /// <summary>
        /// The back key: denies the open permission dialog or closes the open alert, else goes to the
        /// activity on top.
        /// </summary>
        public static void Back()
        {
            Post(() =>
            {
                var alert = Alert;
                if (PendingPermissionRequest != null)
                    PendingPermissionRequest.Answer(false);
                else if (alert != null)
                    alert.Close(false);
                else
                    CurrentActivity?.OnBackPressed();
            });
        }

        /// <summary>
        /// Ends the app's process as far as Android goes (activities, Forms.IsInitialized) and clears
        /// what the system keeps for it (notifications, channels, topics, alerts, permissions), so that
        /// a run in the same process starts on a fresh phone. The settings and the data folder stay.
        /// </summary>
        public static void Reset()
        {
            Run(() =>
            {
                foreach (var activity in Activities.Reverse())
                    activity.Finish();
                CancelAllNotifications();
                lock (gate)
                {
                    channels.Clear();
                    topics.Clear();
                    alerts.Clear();
                    granted.Clear();
                    messagingService = null;
                }
                PendingPermissionRequest = null;
                Xamarin.Forms.Forms.IsInitialized = false;
                // Plugin.Permissions lives in the app's process: the answers it kept go with it.
                foreach (Plugin.Permissions.Abstractions.Permission permission in Enum.GetValues(typeof(Plugin.Permissions.Abstractions.Permission)))
                    Plugin.Permissions.CrossPermissions.Current.SetStatus(permission, Plugin.Permissions.Abstractions.PermissionStatus.Unknown);
            });
        }

        // ---- The Forms screen ----

        /// <summary>The Forms application on screen, loaded by FormsAppCompatActivity.LoadApplication.</summary>
        public static Xamarin.Forms.Application Application { get; private set; }

        public static Xamarin.Forms.Page MainPage => Application?.MainPage;

        /// <summary>The pages on screen, outermost first (for a NavigationPage its current page follows it).</summary>
        public static IReadOnlyList<Xamarin.Forms.Page> PagesOnScreen
        {
            get { lock (gate) return pagesOnScreen.ToList(); }
        }

        /// <summary>The alert on top, or null.</summary>
        public static PhoneAlert Alert
        {
            get { lock (gate) return alerts.LastOrDefault(); }
        }

        // ---- Runtime permissions ----

        /// <summary>Granted Android permissions (manifest names); the phone may grant some beforehand.</summary>
        public static void Grant(string permission)
        {
            lock (gate)
                granted.Add(permission);
        }

        public static bool IsGranted(string permission)
        {
            // Before API 23 the manifest's permissions are granted at install; POST_NOTIFICATIONS is a
            // runtime permission from API 33 only.
            if (ApiLevel < 23 || (permission == Manifest.Permission.PostNotifications && ApiLevel < 33))
                return true;
            lock (gate)
                return granted.Contains(permission);
        }

        /// <summary>The permission dialog waiting for the user's answer, or null.</summary>
        public static PermissionRequest PendingPermissionRequest { get; private set; }

        /// <summary>Raised on the UI thread when the app asks for permissions; answer with request.Answer.</summary>
        public static event Action<PermissionRequest> PermissionRequested;

        // ---- Notifications ----

        public static IReadOnlyList<Notification> Notifications
        {
            get { lock (gate) return notifications.ToList(); }
        }

        public static IReadOnlyList<NotificationChannel> NotificationChannels
        {
            get { lock (gate) return channels.ToList(); }
        }

        /// <summary>Taps a posted notification: sends its content intent, and removes it if it auto-cancels.</summary>
        public static void TapNotification(int id)
        {
            var notification = FindNotification(id);
            if (notification.AutoCancel)
                CancelNotification(id);
            notification.ContentIntent?.Send();
        }

        /// <summary>Taps one of a posted notification's action buttons, by its title.</summary>
        public static void TapNotificationAction(int id, string title)
        {
            var action = FindNotification(id).Actions.FirstOrDefault(a => a.Title == title);
            if (action == null)
                throw new ArgumentException("Notification " + id + " has no action \"" + title + "\".");
            action.ActionIntent?.Send();
        }

        // ---- Firebase ----

        /// <summary>The push registration token, made once for the installation and kept in its data folder.</summary>
        public static string PushToken
        {
            get
            {
                lock (gate)
                {
                    var file = Path.Combine(DataDirectory, "shared_prefs", "firebase_token");
                    if (File.Exists(file))
                        return File.ReadAllText(file);
                    var token = Guid.NewGuid().ToString("N") + ":" + Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, token);
                    return token;
                }
            }
        }

        public static IReadOnlyList<string> Topics
        {
            get { lock (gate) return topics.ToList(); }
        }

        /// <summary>
        /// Delivers a push data message to the app's FirebaseMessagingService (the installed service with
        /// the MESSAGING_EVENT intent filter), on a background thread one message after another, as
        /// Firebase does. The task ends when OnMessageReceived has returned. The service is created for
        /// the first message and, as Android stops it once no message is waiting, again after that.
        /// </summary>
        public static Task DeliverPush(IDictionary<string, string> data, string from = null)
        {
            var message = new RemoteMessage(from, new Dictionary<string, string>(data));
            lock (gate)
            {
                pushesQueued++;
                pushQueue = pushQueue.ContinueWith(_ =>
                {
                    if (messagingService == null)
                    {
                        var type = FindComponents(typeof(FirebaseMessagingService))
                            .FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>()
                                .Any(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
                        if (type == null)
                            throw new InvalidOperationException("No installed service receives com.google.firebase.MESSAGING_EVENT.");
                        messagingService = (FirebaseMessagingService)Activator.CreateInstance(type);
                    }
                    try
                    {
                        messagingService.OnMessageReceived(message);
                    }
                    finally
                    {
                        lock (gate)
                        {
                            if (--pushesQueued == 0)
                                messagingService = null;
                        }
                    }
                }, TaskScheduler.Default);
                return pushQueue;
            }
        }

        // ---- Used by the stand-in's classes ----

        internal static Context AppContext
        {
            get
            {
                lock (gate)
                    return appContext ?? (appContext = new Android.App.Application());
            }
        }

        internal static string FilesDirectory
        {
            get
            {
                var path = Path.Combine(DataDirectory, "files");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void OnIdle() => Idle?.Invoke();

        internal static void OnCrash(Exception ex)
        {
            var crashed = Crashed;
            if (crashed == null)
                Console.Error.WriteLine("FATAL EXCEPTION: main\n" + ex);
            else
                crashed(ex);
        }

        internal static void StartActivity(Intent intent)
        {
            var request = new Intent(intent);
            Post(() =>
            {
                if ((request.Flags & ActivityFlags.ClearTop) != 0)
                {
                    var existing = Activities.FirstOrDefault(a => a.GetType() == request.Component);
                    if (existing != null)
                    {
                        foreach (var above in Activities.SkipWhile(a => a != existing).Reverse())
                            above.Finish();
                    }
                }
                var activity = (Activity)Activator.CreateInstance(request.Component);
                activity.Intent = request;
                lock (gate)
                    activities.Add(activity);
                ActivityStarted?.Invoke(activity);
                activity.PerformCreate();
            });
        }

        internal static void FinishActivity(Activity activity)
        {
            lock (gate)
                activities.Remove(activity);
            if (activity == screenOwner)
                ShowApplication(null, null);
        }

        internal static void SendBroadcast(Intent intent)
        {
            var request = new Intent(intent);
            Post(() =>
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(request.Component);
                receiver.OnReceive(AppContext, request);
            });
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Post(() =>
            {
                var request = new PermissionRequest(activity, permissions, requestCode);
                if (permissions.All(IsGranted))
                {
                    request.Answer(true);
                    return;
                }
                PendingPermissionRequest = request;
                PermissionRequested?.Invoke(request);
            });
        }

        internal static void OnPermissionAnswered(PermissionRequest request)
        {
            if (PendingPermissionRequest == request)
                PendingPermissionRequest = null;
        }

        internal static void CreateChannel(NotificationChannel channel)
        {
            lock (gate)
            {
                // Creating a channel again with an existing id keeps the one already there.
                if (!channels.Any(c => c.Id == channel.Id))
                    channels.Add(channel);
            }
        }

        internal static void PostNotification(int id, Notification notification)
        {
            // Without POST_NOTIFICATIONS the system drops the notification.
            if (!IsGranted(Manifest.Permission.PostNotifications))
                return;
            notification.Id = id;
            lock (gate)
            {
                notifications.RemoveAll(n => n.Id == id);
                notifications.Add(notification);
            }
        }

        internal static void CancelNotification(int id)
        {
            lock (gate)
                notifications.RemoveAll(n => n.Id == id);
        }

        internal static void CancelAllNotifications()
        {
            lock (gate)
                notifications.Clear();
        }

        internal static void SubscribeToTopic(string topic)
        {
            lock (gate)
            {
                if (!topics.Contains(topic))
                    topics.Add(topic);
            }
        }

        internal static void ShowAlert(AlertArguments arguments)
        {
            Post(() =>
            {
                var alert = new PhoneAlert(arguments);
                lock (gate)
                    alerts.Add(alert);
            });
        }

        internal static void OnAlertClosed(PhoneAlert alert)
        {
            lock (gate)
                alerts.Remove(alert);
        }

        /// <summary>Puts an activity's Forms application on screen (null takes it off).</summary>
        internal static void ShowApplication(Activity owner, Xamarin.Forms.Application application)
        {
            if (Application != null)
                Application.PropertyChanged -= OnScreenPropertyChanged;
            screenOwner = owner;
            Application = application;
            if (application != null)
                application.PropertyChanged += OnScreenPropertyChanged;
            // The pages appear once the activity's views are attached, after its callbacks.
            Post(UpdateScreen);
        }

        static void OnScreenPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MainPage" || e.PropertyName == "CurrentPage" || e.PropertyName == "Detail" || e.PropertyName == "Flyout")
                Post(UpdateScreen);
        }

        /// <summary>Sends Disappearing to the pages that left the screen and Appearing to those that came on it.</summary>
        static void UpdateScreen()
        {
            var now = new List<Xamarin.Forms.Page>();
            CollectPages(Application?.MainPage, now);
            var before = PagesOnScreen;
            lock (gate)
                pagesOnScreen = now;
            foreach (var page in before.Except(now).Reverse())
            {
                page.PropertyChanged -= OnScreenPropertyChanged;
                page.DescendantAdded -= OnDescendantAdded;
                page.SendDisappearing();
            }
            foreach (var page in now.Except(before))
            {
                page.PropertyChanged += OnScreenPropertyChanged;
                page.DescendantAdded += OnDescendantAdded;
                EnablePlatform(page);
                page.SendAppearing();
            }
        }

        static void OnDescendantAdded(object sender, Xamarin.Forms.ElementEventArgs e) => EnablePlatform(e.Element);

        /// <summary>
        /// Marks the elements as having their native views, as their renderers would; a page's alerts
        /// wait for this.
        /// </summary>
        static void EnablePlatform(Xamarin.Forms.Element element)
        {
            if (element is Xamarin.Forms.VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((Xamarin.Forms.IElementController)element).LogicalChildren)
                EnablePlatform(child);
        }

        static void CollectPages(Xamarin.Forms.Page page, List<Xamarin.Forms.Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            if (page is Xamarin.Forms.IPageContainer<Xamarin.Forms.Page> container)
            {
                CollectPages(container.CurrentPage, pages);
            }
            else if (page is Xamarin.Forms.FlyoutPage flyout)
            {
                CollectPages(flyout.Flyout, pages);
                CollectPages(flyout.Detail, pages);
            }
        }

        static Notification FindNotification(int id)
        {
            var notification = Notifications.FirstOrDefault(n => n.Id == id);
            if (notification == null)
                throw new ArgumentException("No notification " + id + " is posted.");
            return notification;
        }

        static IEnumerable<Type> FindComponents(Type baseType)
        {
            Assembly[] assemblies;
            lock (gate)
                assemblies = installed.Count > 0 ? installed.ToArray() : AppDomain.CurrentDomain.GetAssemblies();
            return assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t));
        }

        /// <summary>The looper of the main thread: one thread running queued work in order.</summary>
        sealed class MainLooper : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            readonly Thread thread;

            public MainLooper()
            {
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }

            public bool IsCurrent => Thread.CurrentThread == thread;

            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent)
                {
                    d(state);
                    return;
                }
                Exception error = null;
                using (var done = new ManualResetEventSlim())
                {
                    queue.Add(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }

            public override SynchronizationContext CreateCopy() => this;

            void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var work in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        work();
                    }
                    catch (Exception ex)
                    {
                        OnCrash(ex);
                    }
                    if (queue.Count == 0)
                    {
                        try
                        {
                            OnIdle();
                        }
                        catch (Exception ex)
                        {
                            OnCrash(ex);
                        }
                    }
                }
            }
        }
    }

    /// <summary>An open Forms alert (Page.DisplayAlert) waiting for the user's answer.</summary>
    public sealed class PhoneAlert
    {
        readonly AlertArguments arguments;

        internal PhoneAlert(AlertArguments arguments)
        {
            this.arguments = arguments;
        }

        public string Title => arguments.Title;

        public string Message => arguments.Message;

        /// <summary>The buttons: accept first, then cancel.</summary>
        public IReadOnlyList<string> Buttons => new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).ToList();

        /// <summary>Presses a button by its text: the accept button answers true, the cancel button false.</summary>
        public void Answer(string button)
        {
            if (!Buttons.Contains(button))
                throw new ArgumentException("The alert has no button \"" + button + "\".");
            Phone.Post(() => Close(button == arguments.Accept));
        }

        internal void Close(bool result)
        {
            Phone.OnAlertClosed(this);
            arguments.SetResult(result);
        }
    }

    /// <summary>The runtime permission dialog: the app's activity waits for the user's answer.</summary>
    public sealed class PermissionRequest
    {
        internal PermissionRequest(Activity activity, string[] permissions, int requestCode)
        {
            Activity = activity;
            Permissions = permissions;
            RequestCode = requestCode;
        }

        public Activity Activity { get; }

        public IReadOnlyList<string> Permissions { get; }

        public int RequestCode { get; }

        /// <summary>Allows or denies; the activity gets OnRequestPermissionsResult on the UI thread.</summary>
        public void Answer(bool grant)
        {
            Phone.Post(() =>
            {
                Phone.OnPermissionAnswered(this);
                if (grant)
                {
                    foreach (var permission in Permissions)
                        Phone.Grant(permission);
                }
                var results = Permissions.Select(p => Phone.IsGranted(p) ? Content.PM.Permission.Granted : Content.PM.Permission.Denied).ToArray();
                Activity.OnRequestPermissionsResult(RequestCode, Permissions.ToArray(), results);
            });
        }
    }
}
