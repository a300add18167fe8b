// Stand-in for Syncfusion.Licensing (SyncfusionLicenseProvider): keeps the registered licence key.
// This stand-in accepts no key, so every Syncfusion control stand-in runs unlicensed and the first
// one created writes a single licence warning to the console.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        private static readonly object gate = new object();
        private static string registeredKey;
        private static bool warned;

        public static void RegisterLicense(string licenseKey)
        {
            lock (gate)
            {
                registeredKey = licenseKey;
            }
        }

        /// <summary>
        /// Called by each control when it is created; reports the missing licence once per run.
        /// </summary>
        public static void ValidateLicense()
        {
            bool hasKey;
            lock (gate)
            {
                if (IsValid(registeredKey) || warned)
                {
                    return;
                }
                warned = true;
                hasKey = !string.IsNullOrEmpty(registeredKey);
            }
            Console.WriteLine(hasKey
                ? "Syncfusion licence warning: the registered licence key is not valid; the controls run unlicensed."
                : "Syncfusion licence warning: no licence key is registered; the controls run unlicensed.");
        }

        private static bool IsValid(string licenseKey)
        {
            // No key is valid for the stand-in: it has no Syncfusion licence keys to check against.
            return false;
        }
    }
}
