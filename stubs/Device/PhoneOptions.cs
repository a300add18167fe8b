// Stand-in for the phone's own settings (stubs/Device): its identity as Plugin.DeviceInfo reports it,
// the Android API level, the app's private data folder and whether its user refuses permissions.
using System;
using System.Globalization;

namespace TextPhone
{
    public sealed class PhoneOptions
    {
        public const string Usage = "options: --id <id> --manufacturer <name> --model <name> --name <device name> " +
            "--android <version> --app-version <version> --api-level <n> --data <folder> --refuse-permissions";

        public string Id { get; set; } = "0123456789abcdef";

        public string Manufacturer { get; set; } = "Google";

        public string Model { get; set; } = "Pixel 7";

        public string DeviceName { get; set; } = "Pixel 7";

        public string Version { get; set; } = "13";

        public string AppVersion { get; set; } = "1.0";

        public int ApiLevel { get; set; } = 33;

        /// <summary>The app's private data folder; it keeps the local store from one run to the next.</summary>
        public string DataDirectory { get; set; } = Android.Phone.DataDirectory;

        /// <summary>The user answers every permission request with Deny.</summary>
        public bool RefusePermissions { get; set; }

        public static PhoneOptions Parse(string[] args)
        {
            var options = new PhoneOptions();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--refuse-permissions")
                {
                    options.RefusePermissions = true;
                    continue;
                }
                if (i + 1 == args.Length)
                {
                    throw new ArgumentException("Missing value for " + args[i] + "\n" + Usage);
                }
                string value = args[++i];
                switch (args[i - 1])
                {
                    case "--id": options.Id = value; break;
                    case "--manufacturer": options.Manufacturer = value; break;
                    case "--model": options.Model = value; break;
                    case "--name": options.DeviceName = value; break;
                    case "--android": options.Version = value; break;
                    case "--app-version": options.AppVersion = value; break;
                    case "--api-level": options.ApiLevel = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "--data": options.DataDirectory = value; break;
                    default: throw new ArgumentException("Unknown option " + args[i - 1] + "\n" + Usage);
                }
            }
            return options;
        }
    }
}
