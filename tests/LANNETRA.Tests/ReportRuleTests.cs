using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using SQLite;
using Xunit;

namespace LANNETRA.Tests
{
    // The rules the home page and the report pages rest on: the access rights of each page and hotel
    // (DataService.AccesoPage, AccesoPageAll, AccesoHotelPage), the "N" badge, the months of Disponibilità.
    public class ReportRuleTests : ReportTest
    {
        public ReportRuleTests(ApiServerFixture server) : base(server)
        {
        }

        // Marco's rights on Fatturato (option 1) per hotel: Cons only with all three, a hotel
        // without the right, or without a rights row (null), stays empty, and without any the tile
        // is disabled.
        [Theory]
        [InlineData(false, false, true, "Prod. Totale  3,500\n")]
        [InlineData(true, false, true, "Prod. Totale  1,500  3,500\n")]
        [InlineData(null, false, true, "Prod. Totale  3,500\n")]
        [InlineData(false, false, false, "<DayFatturato> (disabled)")]
        public void FatturatoShowsTheHotelsOfTheUsersRights(bool? nord, bool ovest, bool stadio, string expected)
        {
            var rights = new[] { nord, ovest, stadio };
            Server.Edit(data =>
            {
                foreach (var row in data["SeguridadOpcionHotel"].Where(r => (int)r["SOH_OPCION"] == 1).ToList())
                {
                    if (rights[(int)row["SOH_HOTEL"] - 1] == null)
                        row.Remove();
                    else
                        row["SOH_ACCESO"] = rights[(int)row["SOH_HOTEL"] - 1];
                }
            });
            Rows("DayFatt",
                new { NomeHotel = "Nord", Data = Day(1), Prod_TOT = 1500 },
                new { NomeHotel = "Ovest", Data = Day(1), Prod_TOT = 2500 },
                new { NomeHotel = "Stadio", Data = Day(1), Prod_TOT = 3500 },
                new { NomeHotel = "Cons", Data = Day(1), Prod_TOT = 7500 });

            string screen = Home();

            if (rights.Any(r => r == true))
            {
                screen = Open("DayFatturato", "FacturadoPage");
            }
            Assert.Contains(expected, screen);
        }

        // A tile stays enabled until the rights are loaded again; a tap that the stored rights
        // deny shows the message and opens nothing.
        [Fact]
        public void ATapThatTheStoredRightsDenyShowsSenzaAccesso()
        {
            Home();
            using (var db = new SQLiteConnection(System.IO.Path.Combine(Options.DataDirectory, "files", "LANNETRA.db3")))
            {
                db.Execute("update SeguridadOpcionHotelLocalModel set SOH_ACCESO = 0 where SOH_OPCION = 2");
            }

            Type("tap DayTecnico");

            WaitFor("-- LANNETRA --\nSenza accesso a questa opzione\n[OK]");
            Type("answer OK");
            WaitForHome();
        }

        // "N" marks a tile whose data set was synced after the tile was last opened: a push
        // message syncing Fatturato brings it back; opening clears it; a full sync keeps it clear.
        [Fact]
        public void TheBadgeShowsDataSyncedSinceTheTileWasOpened()
        {
            Home();
            Open("DayFatturato", "FacturadoPage");
            Type("back");
            WaitFor("<DayFatturatoTitulo>\n<DayTecnico>");
            Thread.Sleep(1000);

            Type("push Update=Day_Faturatto");

            WaitFor("<DayFatturatoTitulo>\n\\uf111\nN\n<DayTecnico>");
            Open("DayFatturato", "FacturadoPage");
            Type("back");
            string synced = SyncDate(WaitFor("<DayFatturatoTitulo>\n<DayTecnico>"));
            Thread.Sleep(1000);
            Type("refresh");
            string home = Phone.WaitFor(s => s.Contains("== HomePage") && !s.Contains("(busy)") && SyncDate(s) != synced, "a new sync date");
            Assert.Contains("<DayFatturatoTitulo>\n<DayTecnico>", home);
            Assert.Contains("<DayTecnicoTitulo>\n\\uf111\nN\n", home);
        }

        // Disponibilità never goes before the current month: its back arrow is disabled there and a
        // past month picked is not shown, nor stepped from; a month without rows shows an empty grid.
        [Fact]
        public void DisponibilitaStaysFromTheCurrentMonthOn()
        {
            var today = DateTime.Today;
            Rows("Disponibilita", new { Data = today.ToString("s", CultureInfo.InvariantCulture), N_MANIF = false, N_CD = 10, N_CM = 1, N_CSUI = 2, DayOfWeek = 1, DayName = "" });
            Home();
            string row = today.ToString("dd") + "  10  1  11  2  13\n";
            string title = "[" + Title(today) + "]";

            Assert.Contains("[\\uf053] (disabled)  " + title, Open("Disponibilita", "DisponibilidadPage"));
            Assert.Contains(row, Phone.Screen);
            Type("tap \\uf054");
            WaitFor("[" + Title(today.AddMonths(1)) + "]");
            Type("tap \\uf054");
            string later = "[" + Title(today.AddMonths(2)) + "]";
            string empty = WaitFor(later);
            Assert.Contains("TOT\n" + SyncDate(empty), empty);
            if (today.Month > 1)
            {
                Type("tap " + Title(today.AddMonths(2)), "pick " + CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(today.AddMonths(-1).Month) + " " + today.Year);
                Thread.Sleep(1500);
                Assert.Contains(later, Phone.Screen);
                Type("tap \\uf054");
                WaitFor("[" + Title(today.AddMonths(3)) + "]");
            }
        }

        // The month picker shows the culture's abbreviations: the French juin and juillet share
        // their first three letters, and the Japanese month names are shorter than three.
        [Theory]
        [InlineData("fr-FR", "juil.", "juillet")]
        [InlineData("ja-JP", "7月", "7月")]
        public void DisponibilitaPicksAMonthInTheCultureOfThePhone(string culture, string picked, string shown)
        {
            int year = DateTime.Today.Year + 1;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(culture);
            try
            {
                Home();
                Open("Disponibilita", "DisponibilidadPage");

                Type("tap " + Title(DateTime.Today), "pick " + picked + " " + year);

                WaitFor("[" + shown + " - " + year + "]");
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        static string Title(DateTime month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month.Month) + " - " + month.Year;
        }
    }
}
