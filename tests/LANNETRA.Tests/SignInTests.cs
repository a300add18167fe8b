/*
 * Starts the phone against the test server and follows the sign-in paths: a first start, an
 * unknown device that is registered and later activated, a stored sign-in used offline, a Retry
 * after the server was down, and an expired token. Server data is read and edited as JSON to set
 * the device's state and to inspect issued tokens.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace LANNETRA.Tests
{
    // Start, device check and sign-in, Retry and the activation mail, token renewal.
    public class SignInTests : PhoneTest
    {
        /// <summary>
        /// The user id given to the device when the test activates it.
        /// </summary>
        const string Giulia = "2b9e8d7c-6a5f-4e3d-8c2b-1a0f9e8d7c6b";

        public SignInTests(ApiServerFixture server) : base(server)
        {
        }

        [Fact]
        public void LauncherStartsMainActivityWhichShowsTheLoginPage()
        {
            Phone.Start(Options);

            Assert.Contains("LANNETRA\n", WaitFor("== LoginPage =="));
            // Exactly one activity must be running, and it must be MainActivity.
            Assert.Equal("MainActivity", Assert.Single(Android.Phone.Activities).GetType().Name);
            Assert.Contains(Android.Phone.NotificationChannels, c => c.Id == "my_notification_channel");
            Assert.True(Xamarin.Forms.Forms.IsInitialized);
            Assert.Contains("global", Android.Phone.Topics);
        }

        [Fact]
        public void UnknownDeviceIsRegisteredPendingAndSignsInOnceActivated()
        {
            // An id missing from the server's data, so the device check registers it.
            Options.Id = "9999000011112222";
            Phone.Start(Options);

            WaitFor("Il dispositivo non è abilitato!\nCodice Attivazione: 9999000011112222");
            // The device record now exists, but it is not active.
            Assert.False((bool)Server.Device(Server.Read(), Options.Id)["Activo"]);
            Server.Edit(data =>
            {
                var device = Server.Device(data, Options.Id);
                device["Activo"] = true;
                device["IdUsuario"] = Giulia;
                device["Usuario"] = "giulia.bianchi@hotel.example";
            });
            // Condividi on the alert opens the mail composer.
            Type("answer Condividi");
            WaitFor("-- mail: Attivazione LANNETRA --");
            // Back closes the composer, and Riprova repeats the device check, which now succeeds.
            Type("back", "tap Riprova");

            WaitFor("Ciao Giulia Bianchi");
            string home = WaitForHome();
            Assert.Contains("<DayFatturato>\n", home);
            // The activated user may not open Comparazione.
            Assert.Contains("<ComparacionAnoAnterior> (disabled)", home);
        }

        [Fact]
        public void OfflineTheStoredSignInOpensTheHomePage()
        {
            Phone.Start(Options);
            WaitForHome();
            // With the server stopped, the restart can only sign in from the store.
            Server.Stop();

            Restart();

            WaitFor("Ciao Marco Rossi");
            Assert.DoesNotContain("(disabled)", WaitForHome());
        }

        [Fact]
        public void OfflineWithoutAStoreShowsTheConnectionMessageAndRetrySignsIn()
        {
            Server.Stop();
            Phone.Start(Options);

            WaitFor("Impossibile raggiungere il server. Controllare la connessione a Internet.");
            // Dismissing the alert leaves the Riprova button; the server starts before the tap, so
            // the retry reaches it.
            Type("answer OK");
            WaitFor("[Riprova]");
            Server.Start();
            Type("tap Riprova");

            WaitFor("Ciao Marco Rossi");
            WaitForHome();
        }

        [Fact]
        public void CondividiComposesTheActivationMailWithTheDeviceId()
        {
            Options.Id = "9999000011112222";
            Phone.Start(Options);
            WaitFor("Il dispositivo non è abilitato!");
            Type("answer Condividi");
            WaitFor("-- mail: Attivazione LANNETRA --\n9999000011112222");
            Type("back");
            // Waits until the first composer is gone, so the mail seen below is the one the button
            // opens.
            Phone.WaitFor(s => !s.Contains("-- mail"), "the composer to close");

            Type("tap Condividi");

            WaitFor("-- mail: Attivazione LANNETRA --\n9999000011112222");
        }

        [Fact]
        public void AnExpiredTokenIsRenewedBeforeTheSync()
        {
            Server.Start(tokenLifetime: 8);
            Phone.Start(Options);
            string synced = SyncDate(WaitForHome());
            // The last token the server issued, compared after the refresh.
            string token = (string)Server.Read()["Tokens"].Last["Token"];
            WaitForTokenExpiry();

            Type("refresh");

            string home = Phone.WaitFor(s => SyncDate(s) != synced && !s.Contains("(busy)"), "a new sync date");
            // No alert is shown, so the renewal happened without the user.
            Assert.Null(Android.Phone.Alert);
            Assert.NotEqual(token, (string)Server.Read()["Tokens"].Last["Token"]);
        }

        /// <summary>
        /// The same pattern as ReportTest.SyncDate, which this class does not inherit.
        /// </summary>
        static string SyncDate(string screen)
        {
            return Regex.Match(screen, @"\d\d-\d\d-\d{4} \d\d:\d\d:\d\d").Value;
        }
    }
}
