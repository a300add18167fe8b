/*
 * Builds device-based IDs from random Guid text and opens the platform mail composer.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LANNETRA.Common.Helpers
{
    public static class Utility
    {
        public static string GetUid(string idDevice)
        {
            string cSerie = Guid.NewGuid().ToString();
            // A Guid string reads 8-4-4-4-12 hex digits joined by hyphens, so this takes "abcd-"
            // and "-ef01" around idDevice, giving "abcd-DEV-ef01".
            return cSerie.Substring(9, 5) + idDevice + cSerie.Substring(13, 5);
        }
        public static async Task SendEmail(string subject, string body)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To=null
                };
                // Every failure is swallowed, so callers never learn whether the composer opened.
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
                // Some other exception occurred
            }
        }
    }
}
