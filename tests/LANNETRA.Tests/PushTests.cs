using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNETRA.Common.Models.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using Xunit;

namespace LANNETRA.Tests
{
    // The push message "Update" and its notification.
    public class PushTests : PushTest
    {
        public PushTests(ApiServerFixture server) : base(server)
        {
        }

        [Fact]
        public void UpdatePushRefreshesTheNamedDataAndPostsTheNotification()
        {
            Phone.Start(Options);
            WaitForHome();
            ChangeFigures();

            Type("push Update=Day_Faturatto,Andamento,Online_Hotel");

            WaitFor("#100 LANNETRA - NUOVO UPDATE: | Day_Faturatto | Andamento | Online [Ok]");
            AssertStoreHolds<DayFattLocalModel>("DayFatt");
            AssertStoreHolds<CompAnnoPrecLocalModel>("CompAnnoPrec");
            AssertStoreHolds<OnlineHotelLocalModel>("OnlineHotel");
            AssertStoreHolds<OnlineHotelTotalLocalModel>("OnlineHotelTotal");
            Assert.NotEqual(Rows(Server.Read()["DayTecnico"].ToObject<List<DayTecnicoLocalModel>>()), Rows(Store<DayTecnicoLocalModel>()));
        }

        [Fact]
        public void OkDismissesTheNotificationAndTappingItOpensTheAppWithTheMessageData()
        {
            Phone.Start(Options);
            WaitForHome();
            Type("push Update=Day_Pax");
            WaitFor("#100 LANNETRA - NUOVO UPDATE: | Day_Pax [Ok]");

            Type("notify action 100 Ok");
            Phone.WaitFor(s => !s.Contains("-- notifications --"), "the notification to go");

            Type("push Update=Day_Pax,OccupMese");
            WaitFor("#100 LANNETRA - NUOVO UPDATE: | Day_Pax | OccupMese [Ok]");
            var started = new List<string>();
            Action<Android.App.Activity> record = a => started.Add(a.GetType().Name + " " + a.Intent.Extras?.Get("Update"));
            Android.Phone.ActivityStarted += record;
            try
            {
                Type("notify tap 100");
                WaitFor("== LoginPage");
                WaitForHome();
            }
            finally
            {
                Android.Phone.ActivityStarted -= record;
            }
            Assert.Equal(new[] { "SplashScreenActivity Day_Pax,OccupMese", "MainActivity Day_Pax,OccupMese" }, started);
            Assert.Empty(Android.Phone.Notifications);
        }
    }

    // The rules the push message rests on.
    public class PushRuleTests : PushTest
    {
        public PushRuleTests(ApiServerFixture server) : base(server)
        {
        }

        // GetTypeNotificacion lists only the names whose page the user may open (Giulia may not open
        // Comparazione, page 6); a name the app does not know is listed as it is. "UpdateUser" is
        // handled first, so the permissions it refreshes (here: Online, page 4, taken away) decide.
        [Theory]
        [InlineData("fedcba9876543210", 0, "Andamento,Day_Pax,Online_Hotel,Foo", "| Day_Pax | Online | Foo")]
        [InlineData("0123456789abcdef", 4, "Online_Motel,Day_Faturatto,UpdateUser", "| UpdateUser | Day_Faturatto")]
        public void TheNotificationListsTheNamesTheUserMaySee(string id, int deniedPage, string update, string expected)
        {
            Options.Id = id;
            Phone.Start(Options);
            WaitForHome();
            Server.Edit(data =>
            {
                foreach (var row in data["SeguridadOpcionHotel"].Where(r => (int)r["SOH_OPCION"] == deniedPage))
                {
                    row["SOH_ACCESO"] = false;
                }
            });

            Type("push Update=" + update);

            WaitFor("#100 LANNETRA - NUOVO UPDATE: " + expected + " [Ok]");
            string user = (string)Server.Device(Server.Read(), id)["IdUsuario"];
            Assert.Equal(Rows(Server.Read()["SeguridadOpcionHotel"].ToObject<List<SeguridadOpcionHotelLocalModel>>().Where(s => s.SOH_USUARIO == user)),
                Rows(Store<SeguridadOpcionHotelLocalModel>()));
        }

        // With the app not running (Forms not initialised) the service alone refreshes the store
        // through DB. A message without "Update", or with an empty one, does nothing; messages are
        // handled in turn; "DisableDevice" wipes the store, after which nothing is refreshed.
        [Fact]
        public void WithTheAppNotRunningTheServiceAloneRefreshesTheStore()
        {
            Phone.Start(Options);
            WaitForHome();
            Phone.Stop();
            // The permission granted at the first start stays granted on the phone.
            Android.Phone.Grant(Android.Manifest.Permission.PostNotifications);
            ChangeFigures();

            Android.Phone.DeliverPush(new Dictionary<string, string> { ["Other"] = "1" });
            Android.Phone.DeliverPush(new Dictionary<string, string> { ["Update"] = "" }).Wait();
            Assert.Empty(Android.Phone.Notifications);
            Android.Phone.DeliverPush(new Dictionary<string, string> { ["Update"] = "Day_Faturatto,Disponibilita" });
            Android.Phone.DeliverPush(new Dictionary<string, string> { ["Update"] = "Disponibilita,Day_Pax,Online" }).Wait();

            Assert.False(Xamarin.Forms.Forms.IsInitialized);
            Assert.Equal("| Disponibilita | Day_Pax | Online", Assert.Single(Android.Phone.Notifications).Text);
            AssertStoreHolds<DayFattLocalModel>("DayFatt");
            AssertStoreHolds<DayTecnicoLocalModel>("DayTecnico");
            AssertStoreHolds<DisponibilitaLocalModel>("Disponibilita");
            AssertStoreHolds<OnlineHotelLocalModel>("OnlineHotel");

            Android.Phone.DeliverPush(new Dictionary<string, string> { ["Update"] = "DisableDevice" }).Wait();
            Assert.Equal("| DisableDevice", Assert.Single(Android.Phone.Notifications).Text);
            Assert.Empty(Store<DayFattLocalModel>());
            Assert.Empty(Store<UsuarioLocalModel>());
            Assert.Empty(Store<DispositivoLocalModel>());
        }

        // With the app running, "DisableDevice" wipes the store and returns to the login page, where
        // the device check shows that the server has disabled the device.
        [Fact]
        public void DisableDeviceWithTheAppRunningReturnsToTheLoginPage()
        {
            Phone.Start(Options);
            WaitForHome();
            Server.Edit(data => Server.Device(data, Options.Id)["Activo"] = false);

            Type("push Update=DisableDevice");

            WaitFor("Il dispositivo non è abilitato!");
            Assert.Contains("== LoginPage", Phone.Screen);
            Assert.Empty(Store<DayFattLocalModel>());
            Assert.Empty(Store<UsuarioLocalModel>());
        }

        // Preferenze: below API 26 notifications off means no notification (the data is still
        // refreshed); from API 26 the channel decides. Sound, vibration and lights only with alerts on.
        [Theory]
        [InlineData(25, false, true, false, false)]
        [InlineData(33, false, true, true, true)]
        [InlineData(25, true, false, true, false)]
        public void PreferenzeDecideTheNotificationAndItsAlerts(int apiLevel, bool notifications, bool alerts, bool posted, bool alerted)
        {
            Options.ApiLevel = apiLevel;
            Phone.Start(Options);
            WaitForHome();
            Type("tap Menu");
            WaitFor("[Impostazioni]");
            Type("tap Impostazioni");
            WaitFor("Abilita / Disabilita Notifiche [x]");
            Settle();
            if (!notifications)
            {
                Toggle("Abilita / Disabilita Notifiche", s => !s.NOTIFICACION);
            }
            if (!alerts)
            {
                Toggle("Suono | Vibrazione | LED - Notifiche", s => !s.ALERTAS);
            }
            ChangeFigures();

            Android.Phone.DeliverPush(new Dictionary<string, string> { ["Update"] = "Day_Faturatto" }).Wait();

            AssertStoreHolds<DayFattLocalModel>("DayFatt");
            var notification = Android.Phone.Notifications.SingleOrDefault();
            Assert.Equal(posted, notification != null);
            if (posted)
            {
                Assert.Equal(alerted, notification.Sound != null);
                Assert.Equal(alerted, notification.Vibrate != null);
                Assert.Equal(alerted, notification.LightOnMs > 0);
            }
        }

        void Toggle(string label, Func<SettingNotificationLocalModel, bool> saved)
        {
            Type("tap " + label);
            Phone.WaitFor(s => Store<SettingNotificationLocalModel>().Any(saved), "the setting to be saved");
        }
    }

    /// <summary>Reading the phone's store and changing the server's figures.</summary>
    public abstract class PushTest : PhoneTest
    {
        protected PushTest(ApiServerFixture server) : base(server)
        {
        }

        /// <summary>The server changes one figure of each data set.</summary>
        protected void ChangeFigures()
        {
            Server.Edit(data =>
            {
                foreach (var (set, field) in new[] { ("DayFatt", "Prod_TOT"), ("DayTecnico", "NumCam"), ("CompAnnoPrec", "ProdTot_AnnoNow"), ("PercOcc", "N_OccPerc_HO"),
                    ("Disponibilita", "N_CD"), ("OnlineHotel", "CamOcc_C"), ("OnlineHotelTotal", "CamOcc_M") })
                {
                    data[set][0][field] = (double)data[set][0][field] + 1;
                }
            });
        }

        protected List<T> Store<T>() where T : new()
        {
            using (var connection = new SQLiteConnection(Path.Combine(Options.DataDirectory, "files", "LANNETRA.db3")))
            {
                return connection.Table<T>().ToList();
            }
        }

        protected void AssertStoreHolds<T>(string set) where T : new()
        {
            Assert.Equal(Rows(Server.Read()[set].ToObject<List<T>>()), Rows(Store<T>()));
        }

        /// <summary>The rows as JSON, without the store's own key.</summary>
        protected static List<string> Rows<T>(IEnumerable<T> rows)
        {
            return rows.Select(r => JObject.FromObject(r)).Select(o =>
            {
                o.Remove("ID");
                return o.ToString(Formatting.None);
            }).ToList();
        }
    }
}
