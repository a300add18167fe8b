// Stand-in for the phone (stubs/Device): the handset around the Android stand-in. It sets the phone's
// identity and settings, launches the app's launcher activity, keeps the screen as text (read on the
// UI thread whenever its work runs out and five times a second, printed when it changes) and carries
// out typed commands. Tests drive it in-process; Program drives it from the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android;
using LANNETRA.Droid;
using Plugin.DeviceInfo;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TextPhone
{
    public sealed class Handset : IDisposable
    {
        public const string Commands = "commands: tap <text> | back | refresh | answer <button> | pick <value> <value> | " +
            "push <key>=<value> ... | notify tap <id> | notify action <id> <title> | wait <seconds> | quit";

        readonly object gate = new object();
        readonly TextWriter console;
        readonly StringBuilder output = new StringBuilder();
        string screen = string.Empty;
        int mark;
        EmailMessage mail;
        Timer poll;

        /// <param name="console">Where the screen and events are printed as well (null: kept in Output only).</param>
        public Handset(TextWriter console = null)
        {
            this.console = console;
        }

        public PhoneOptions Options { get; private set; }

        /// <summary>The screen as text, as last printed.</summary>
        public string Screen
        {
            get { lock (gate) return screen; }
        }

        /// <summary>Everything printed: each new screen and the events (permission answers, crashes).</summary>
        public string Output
        {
            get { lock (gate) return output.ToString(); }
        }

        EmailMessage Mail
        {
            get { lock (gate) return mail; }
        }

        /// <summary>Sets the phone up from the options and launches the app, as its icon does.</summary>
        public void Start(PhoneOptions options)
        {
            Options = options;
            var info = CrossDeviceInfo.Current;
            info.Id = options.Id;
            info.Manufacturer = options.Manufacturer;
            info.Model = options.Model;
            info.DeviceName = options.DeviceName;
            info.Version = options.Version;
            info.AppVersion = options.AppVersion;
            Phone.ApiLevel = options.ApiLevel;
            Phone.DataDirectory = options.DataDirectory;
            Phone.Idle += Refresh;
            Phone.PermissionRequested += AnswerPermission;
            Phone.Crashed += Crash;
            Email.Composed += Compose;
            lock (gate)
            {
                mark = output.Length;
            }
            Phone.Install(typeof(SplashScreenActivity).Assembly);
            Phone.Launch();
            // Work that runs off the UI thread changes the screen too: look again five times a second.
            poll = new Timer(_ => Phone.Post(() => { }), null, 200, 200);
        }

        /// <summary>Ends the app's process (Phone.Reset); the phone keeps its settings and data folder.</summary>
        public void Stop()
        {
            if (poll == null)
            {
                return;
            }
            poll.Dispose();
            poll = null;
            Phone.Idle -= Refresh;
            Phone.PermissionRequested -= AnswerPermission;
            Phone.Crashed -= Crash;
            Email.Composed -= Compose;
            Phone.Reset();
            lock (gate)
            {
                mail = null;
                screen = string.Empty;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Carries out one typed line; false for quit.</summary>
        public bool Type(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            lock (gate)
            {
                mark = output.Length;
            }
            switch (words[0])
            {
                case "":
                    break;
                case "quit":
                    return false;
                case "wait":
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                    break;
                case "tap":
                    Phone.Run(() => (Read().Find(rest) ?? throw new ArgumentException("Nothing on screen shows \"" + rest + "\".")).Invoke());
                    break;
                case "answer":
                    Phone.Run(() =>
                    {
                        if (Phone.PendingPermissionRequest == null && Phone.Alert == null)
                        {
                            throw new InvalidOperationException("No alert is open.");
                        }
                        (Read().Find(rest) ?? throw new ArgumentException("The alert has no button \"" + rest + "\".")).Invoke();
                    });
                    break;
                case "back":
                    Phone.Run(Back);
                    break;
                case "refresh":
                    Phone.Run(() => (Read().RefreshView ?? throw new InvalidOperationException("Nothing on screen can be pulled to refresh.")).IsRefreshing = true);
                    break;
                case "pick":
                    Phone.Run(() => Read().Pick(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
                    break;
                case "push":
                    var data = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2))
                        .ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty);
                    Phone.DeliverPush(data);
                    break;
                case "notify":
                    var args = rest.Split(new[] { ' ' }, 3);
                    int id = int.Parse(args.Length > 1 ? args[1] : "", CultureInfo.InvariantCulture);
                    if (args[0] == "tap")
                    {
                        Phone.Run(() => Phone.TapNotification(id));
                    }
                    else if (args[0] == "action" && args.Length == 3)
                    {
                        Phone.Run(() => Phone.TapNotificationAction(id, args[2]));
                    }
                    else
                    {
                        throw new ArgumentException("notify tap <id> | notify action <id> <title>");
                    }
                    break;
                default:
                    throw new ArgumentException("Unknown command \"" + words[0] + "\". " + Commands);
            }
            return true;
        }

        /// <summary>Waits until the screen, or what was printed since the start or the last typed line, shows the text.</summary>
        public string WaitFor(string text, double seconds = 30)
        {
            return WaitFor(s => s.Contains(text), "\"" + text + "\"", seconds, true);
        }

        /// <summary>Waits until the screen meets the condition; returns the screen.</summary>
        public string WaitFor(Func<string, bool> condition, string what, double seconds = 30)
        {
            return WaitFor(condition, what, seconds, false);
        }

        string WaitFor(Func<string, bool> condition, string what, double seconds, bool printed)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                string current;
                string recent;
                lock (gate)
                {
                    current = screen;
                    recent = printed ? output.ToString(mark, output.Length - mark) : string.Empty;
                }
                if (condition(current) || (printed && condition(recent)))
                {
                    return current;
                }
                if (DateTime.UtcNow > end)
                {
                    string all = Output;
                    throw new TimeoutException("Waited " + seconds + " s for " + what + ". Printed:\n" + all.Substring(Math.Max(0, all.Length - 6000)));
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>Prints a line on the phone's console.</summary>
        public void Print(string text)
        {
            lock (gate)
            {
                output.Append(text).Append('\n');
                console?.WriteLine(text);
                console?.Flush();
            }
        }

        ScreenReader Read()
        {
            return ScreenReader.Read(Mail);
        }

        /// <summary>On the UI thread: reads the screen and prints it when it changed.</summary>
        void Refresh()
        {
            string text;
            try
            {
                text = Read().Text;
            }
            catch (Exception ex)
            {
                text = "(screen unreadable: " + ex.Message + ")";
            }
            lock (gate)
            {
                if (text == screen)
                {
                    return;
                }
                screen = text;
                Print("------------------------------\n" + text);
            }
        }

        /// <summary>The back key: closes the mail composer, an open picker or the flyout first.</summary>
        void Back()
        {
            var reader = Read();
            if (Mail != null)
            {
                lock (gate)
                {
                    mail = null;
                }
            }
            else if (reader.Picker != null && Phone.Alert == null && Phone.PendingPermissionRequest == null)
            {
                reader.Picker.PressCancelButton();
            }
            else if (reader.OpenFlyout != null && Phone.Alert == null && Phone.PendingPermissionRequest == null)
            {
                reader.OpenFlyout.IsPresented = false;
            }
            else
            {
                Phone.Back();
            }
        }

        void AnswerPermission(PermissionRequest request)
        {
            bool grant = !Options.RefusePermissions;
            Print("permission " + string.Join(", ", request.Permissions) + ": " + (grant ? "Allow" : "Deny"));
            request.Answer(grant);
        }

        void Compose(EmailMessage message)
        {
            lock (gate)
            {
                mail = message;
            }
        }

        void Crash(Exception ex)
        {
            Print("FATAL EXCEPTION: main\n" + ex);
        }
    }
}
