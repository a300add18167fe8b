/*
 * Drives the app on the test phone against the test API server and checks the printed screen text
 * and the phone's SQLite store. ReportTest holds the shared steps: replacing a table of the
 * server's data, writing dates as the server does, opening a page and waiting until it is loaded,
 * reading the sync date off the screen and querying the store. Each ReportTests test seeds rows,
 * calls Home so the phone syncs them, then opens one page. It then edits the server data and uses
 * refresh or Aggiorna to check that the page reloads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using SQLite;
using Xunit;

namespace LANNETRA.Tests
{
    /// <summary>Helpers of the tests of the home page and the report pages.</summary>
    public abstract class ReportTest : PhoneTest
    {
        /// <summary>Giulia Bianchi's phone: she may see Nord and Ovest, and no Comparazione.</summary>
        protected const string GiuliaPhone = "fedcba9876543210";

        protected ReportTest(ApiServerFixture server) : base(server)
        {
        }

        /// <summary>Replaces a table of the server's data file with these rows.</summary>
        protected void Rows(string table, params object[] rows)
        {
            // The whole table is replaced, so rows left out are gone; each anonymous object
            // becomes one JSON row with only the fields it sets.
            Server.Edit(data => data[table] = JArray.FromObject(rows));
        }

        /// <summary>Today less some days, as the server writes dates.</summary>
        protected static string Day(int daysAgo)
        {
            // Midnight of that day in the sortable yyyy-MM-ddTHH:mm:ss pattern with the invariant
            // culture, so the phone's culture cannot change it; a negative daysAgo gives a future
            // day, as the Occupazione test uses.
            return DateTime.Today.AddDays(-daysAgo).ToString("s", CultureInfo.InvariantCulture);
        }

        protected string Home()
        {
            // Options is read at start, so tests set Options.Id before calling Home.
            Phone.Start(Options);
            return WaitForHome();
        }

        /// <summary>Taps and waits for the page, loaded.</summary>
        protected string Open(string tap, string page)
        {
            Type("tap " + tap);
            // Both conditions are needed: the page header alone can appear while its data is still
            // loading and "(busy)" is shown.
            return Phone.WaitFor(s => s.Contains("== " + page) && !s.Contains("(busy)"), page + ", loaded");
        }

        protected static string SyncDate(string screen)
        {
            // Returns the first dd-MM-yyyy HH:mm:ss match, or an empty string when the screen
            // shows none; tests compare it before and after a sync.
            return Regex.Match(screen, @"\d\d-\d\d-\d{4} \d\d:\d\d:\d\d").Value;
        }

        /// <summary>Runs a query on the phone's local store.</summary>
        protected T Store<T>(string sql)
        {
            // A new connection per query, closed at once, reads whatever the app has written to
            // its database file under DataDirectory/files.
            using (var db = new SQLiteConnection(Path.Combine(Options.DataDirectory, "files", "LANNETRA.db3")))
            {
                return db.ExecuteScalar<T>(sql);
            }
        }
    }

    // The home page, the full sync, the six report pages and Preferenze.
    public class ReportTests : ReportTest
    {
        public ReportTests(ApiServerFixture server) : base(server)
        {
        }

        [Fact]
        public void HomeDownloadsAllDataAndShowsTheTilesTheUserMayOpenWithNewBadges()
        {
            // Set before Home, so the phone signs in as the device limited to Nord and Ovest.
            Options.Id = GiuliaPhone;
            string home = Home();

            // The full sync copies every DayFatt row of the server's starting data into the store.
            Assert.Equal(12, Store<int>("select count(*) from DayFattLocalModel"));
            Assert.Contains("<ComparacionAnoAnterior> (disabled)", home);
            // Icon glyphs are printed as escape text, so the pattern matches a backslash, uf111,
            // then an N line: five tiles carry it.
            Assert.Equal(5, Regex.Matches(home, @"\\uf111\nN\n").Count);
            // The date on screen must be the FechaSincLANNETRA parameter that the sync wrote.
            Assert.Equal(Store<string>("select Valor from ParametrosLocalModel where Nombre = 'FechaSincLANNETRA'"), SyncDate(home));
            Open("DayFatturato", "FacturadoPage");
            Type("back");
            // Back returns to HomePage with the tiles still in their order.
            Assert.Contains("<DayFatturatoTitulo>\n<DayTecnico>", WaitFor("== HomePage"));
        }

        [Fact]
        public void AggiornaReplacesTheTablesAndMovesTheSyncDate()
        {
            string synced = SyncDate(Home());
            // Two rows replace the table. The sync date has one-second resolution, so the sleep
            // makes sure the next sync prints a different date for the wait below.
            Rows("DayFatt", new { NomeHotel = "Nord", Data = Day(0), Prod_TOT = 4321 }, new { NomeHotel = "Cons", Data = Day(0), Prod_TOT = 4321 });
            Thread.Sleep(1000);

            Type("tap Menu", "tap \\uf013", "tap Aggiorna");

            Phone.WaitFor(s => s.Contains("== HomePage") && !s.Contains("(busy)") && SyncDate(s) != synced, "a new sync date");
            // Two rows rather than twelve shows the table was replaced, not appended to.
            Assert.Equal(2, Store<int>("select count(*) from DayFattLocalModel"));
            // One column per hotel row, with a comma as thousands separator: 4321 prints as 4,321.
            Assert.Contains("Prod. Totale  4,321  4,321\n", Open("DayFatturato", "FacturadoPage"));
        }

        [Fact]
        public void FatturatoShowsTheNewestDayAndRefreshes()
        {
            // Nord has two days; only the newest, yesterday, is shown, so 900 from Day(2) must not
            // appear.
            Rows("DayFatt",
                new { NomeHotel = "Nord", Data = Day(2), Prod_TOT = 900 },
                new { NomeHotel = "Nord", Data = Day(1), Prod_TOT = 1500, Rist = 300 },
                new { NomeHotel = "Ovest", Data = Day(1), Prod_TOT = 2500, Rist = 400 },
                new { NomeHotel = "Stadio", Data = Day(1), Prod_TOT = 3500, Rist = 500 },
                new { NomeHotel = "Cons", Data = Day(1), Prod_TOT = 7500, Rist = 1200 });
            Home();

            string page = Open("DayFatturato", "FacturadoPage");

            Assert.Contains("Fatturato del " + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), page);
            // Columns follow Nord, Ovest, Stadio, Cons.
            Assert.Contains("Prod. Totale  1,500  2,500  3,500  7,500\n", page);
            Assert.Contains("Ristorazione  300  400  500  1,200\n", page);
            // Row 1 is Nord's yesterday row; refresh reloads from the server, so 1,500 must become
            // 1,600.
            Server.Edit(data => data["DayFatt"][1]["Prod_TOT"] = 1600);
            Type("refresh");
            WaitFor("Prod. Totale  1,600  2,500");
            Type("back");
            WaitForHome();
        }

        // Giulia may see Nord and Ovest: the Stadio and Cons columns stay empty.
        [Fact]
        public void DatiTecniciShowOnlyTheHotelsTheUserMaySeeAndAggiornaRefreshes()
        {
            Options.Id = GiuliaPhone;
            Rows("DayTecnico",
                new { NomeHotel = "Nord", Data = Day(1), NumCam = 90 },
                new { NomeHotel = "Ovest", Data = Day(1), NumCam = 60 },
                new { NomeHotel = "Stadio", Data = Day(1), NumCam = 110 },
                new { NomeHotel = "Cons", Data = Day(1), NumCam = 260 });
            Home();

            // Only the Nord (90) and Ovest (60) values are printed.
            Assert.Contains("CAMERE  90  60\n", Open("DayTecnico", "TecnicoPage"));
            Server.Edit(data => data["DayTecnico"][1]["NumCam"] = 61);
            Type("tap \\uf013", "tap Aggiorna");
            WaitFor("CAMERE  90  61\n");
            Type("back");
            WaitForHome();
        }

        [Fact]
        public void DisponibilitaShowsTheMonthFromTodayAndMovesBetweenMonths()
        {
            var today = DateTime.Today;
            // The 3rd exists in every month, so the row for next month always prints as day 03;
            // from the 20th of a month this gives the 3rd of the one after.
            var next = new DateTime(today.Year, today.Month, 3).AddMonths(1);
            // Yesterday's row (cd 5) must stay hidden because the page starts at today.
            Rows("Disponibilita", Availability(today.AddDays(-1), 5), Availability(today, 10), Availability(next, 20));
            Home();

            string page = Open("Disponibilita", "DisponibilidadPage");

            // Nord's today row: N_CD 10, N_CM 1, 11 = 10+1, N_CSUI 2, 13 = 10+1+2.
            Assert.Contains(today.ToString("dd") + "  10  1  11  2  13\n", page);
            Assert.DoesNotContain("  5  1  6  2  8\n", page);
            Type("tap OVEST");
            // Ovest's today row: O_CS 3, O_CD 11, O_CM 1, 12 = 11+1, O_CSUI 0, O_FAM 1, 16 =
            // 3+11+1+0+1.
            WaitFor(today.ToString("dd") + "  3  11  1  12  0  1  16\n");
            Type("tap \\uf054");
            WaitFor("[" + MonthTitle(next) + "]");
            WaitFor("03  3  21  1  22  0  1  26\n");
            Type("tap \\uf783");
            WaitFor("[" + MonthTitle(today) + "]");
            // Tapping the title opens a picker, where "pick" chooses the abbreviated month name
            // and the year.
            Type("tap " + MonthTitle(today), "pick " + MonthName(next) + " " + next.Year);
            WaitFor("03  3  21  1  22  0  1  26\n");
            // Row 1 is today's row; O_CD 31 makes Ovest read 3 31 1 32 0 1 36.
            Server.Edit(data => data["Disponibilita"][1]["O_CD"] = 31);
            Type("refresh");
            // Refresh returns to the current month, so the next month is opened again after it.
            WaitFor("[" + MonthTitle(today) + "]");
            WaitFor(today.ToString("dd") + "  3  31  1  32  0  1  36\n");
            Type("tap \\uf054");
            WaitFor("[" + MonthTitle(next) + "]");
        }

        [Fact]
        public void OnlineShowsEachHotelsTablesAndTheTotals()
        {
            Rows("OnlineHotel",
                new { NomeHotel = "Nord", Data = At(8, 45), CamFerm_C = 2, CamFerm_N = 1, CamFerm_HO = 3, CamTot_HO = 40, OccPerc_HO = 0.75 },
                new { NomeHotel = "Ovest", Data = At(9, 10), CamFerm_C = 4, CamFerm_HO = 4, CamTot_HO = 20, OccPerc_HO = 0.5 },
                new { NomeHotel = "Stadi", Data = At(9, 20), CamFerm_C = 5, CamFerm_HO = 5, CamTot_HO = 30, OccPerc_HO = 0.25 });
            Rows("OnlineHotelTotal", new { NomeHotel = "Nord", Data = Day(0), CamOcc_M = 5, CamTot_MO = 10, OccPerc_MO = 0.5, CamTot_AL = 50, OccPerc_AL = 0.7 });
            Home();

            string page = Open("Online", "OnlinePage");

            // Nord's tab: CamFerm_C 2 and CamFerm_N 1.
            Assert.Contains("In Fermata  2  1\n", page);
            Type("tap OVEST");
            // The header takes the time of Ovest's own row.
            WaitFor("Online del " + DateTime.Today.ToString("dd") + " | Ore - O: 09:10");
            WaitFor("In Fermata  4\n");
            Type("tap CONS");
            // The CONS tab shows each hotel's row side by side; fractions print as percentages
            // with one decimal, 0.75 as 75.0 %.
            page = WaitFor("% Occupazione  75.0 %  50.0 %  25.0 %\n");
            Assert.Contains("Tot. Cam. Giorno  50  20  30\n", page);
            Assert.Contains("MOTEL\nCam. Occupate  5\n", page);
            // Nord's CamFerm_HO goes from 3 to 6, so the CONS row becomes 6, then Ovest's 4 and
            // Stadi's 5.
            Server.Edit(data => data["OnlineHotel"][0]["CamFerm_HO"] = 6);
            Type("refresh");
            WaitFor("In Fermata  6  4  5\n");
        }

        [Fact]
        public void OccupazioneShowsTheThreeSeriesAndTheDaysAndRefreshes()
        {
            // first is tomorrow and second the day after, as dd-MM.
            string first = DateTime.Today.AddDays(1).ToString("dd-MM"), second = DateTime.Today.AddDays(2).ToString("dd-MM");
            // Rows are given newest first, while the chart lists them oldest first.
            Rows("PercOcc",
                new { Data = Day(-2), N_OccPerc_HO = 0.5, N_OccPerc_MO = 0.25, N_OccPerc_AL = 0.25, O_OccPerc_AL = 0.5, S_OccPerc_AL = 0.75, C_OccPerc_AL = 0.5 },
                new { Data = Day(-1), N_OccPerc_HO = 0.75, N_OccPerc_MO = 0.5, N_OccPerc_AL = 0.5, O_OccPerc_AL = 0.75, S_OccPerc_AL = 0.25, C_OccPerc_AL = 0.5 });
            Home();

            string page = Open("PrecOccupazione", "OcupacionPage");

            // Charts use the _AL fraction times 100: Nord 0.5 tomorrow gives 50 and 0.25 the day
            // after gives 25.
            Assert.Contains("chart Nord: " + first + "=50 " + second + "=25\n", page);
            Assert.Contains("chart Ovest: " + first + "=75 " + second + "=50\n", page);
            Assert.Contains("chart Stadio: " + first + "=25 " + second + "=75\n", page);
            // The table lists the newest day first, with N_HO, N_MO, N_AL, O_AL, S_AL and C_AL, so
            // 0.25 prints as 25.0.
            Assert.Contains(second + "  50.0  25.0  25.0  50.0  75.0  50.0\n" + first + "  75.0  50.0  50.0  75.0  25.0  50.0\n", page);
            // Row 1 is tomorrow, so Nord's first point becomes 75.
            Server.Edit(data => data["PercOcc"][1]["N_OccPerc_AL"] = 0.75);
            Type("refresh");
            WaitFor("chart Nord: " + first + "=75 ");
        }

        [Fact]
        public void ComparazioneComparesEachTabWithThePreviousYear()
        {
            Rows("CompAnnoPrec",
                new { NomeHotel = "Cons", Data = Day(1), ProdTot_AnnoNow = 3000, ProdTot_AnnoPrec = 2000, ProdTot_Diff = 1000, ProdTot_DiffPerc = 0.5, ProdAlbCol_AnnoNow = 1500, ProdAlbCol_AnnoPrec = 1000 },
                new { NomeHotel = "Nord", Data = Day(1), ProdTot_AnnoNow = 1200, ProdTot_AnnoPrec = 1000, ProdTot_Diff = 200 },
                new { NomeHotel = "Ovest", Data = Day(1), ProdTot_AnnoNow = 900, ProdTot_AnnoPrec = 1000, ProdTot_Diff = -100 });
            Home();
            // Yesterday's year, which is last year on the first of January.
            int year = DateTime.Today.AddDays(-1).Year;

            string page = Open("ComparacionAnoAnterior", "ComparacionPage");

            Assert.Contains("Comparazione al " + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), page);
            // The Cons tab: this year 3,000 and 1,500, then the unset fields as 0 and 0.0; last
            // year 2,000 and 1,000; difference 1,000.
            Assert.Contains(year + "  3,000  1,500  0  0.0\n" + (year - 1) + "  2,000  1,000  0  0.0\nDiff.  1,000", page);
            Assert.Contains("chart " + year + ": Prod. Tot.=3000 Prod.Alb=1500\n", page);
            // This glyph marks the positive ProdTot_Diff; Ovest's -100 shows the other glyph.
            Assert.Contains("\\uf062", page);
            Type("tap OVEST");
            WaitFor("\\uf063");
            Server.Edit(data =>
            {
                data["CompAnnoPrec"][0]["ProdTot_AnnoNow"] = 3100;
                data["CompAnnoPrec"][0]["Data"] = Day(0);
            });
            // Back to the Cons tab before refresh, so the edited row is the one on screen.
            Type("tap CONS", "refresh");
            // The row is now dated today, so the year and the header date follow today.
            WaitFor(DateTime.Today.Year + "  3,100  1,500");
            WaitFor("Comparazione al " + DateTime.Today.ToString("dd/MM/yyyy"));
        }

        [Fact]
        public void PreferenzeKeepTheSwitchesInTheStore()
        {
            Home();
            Type("tap Menu", "tap Impostazioni");
            // Both switches start on.
            WaitFor("Abilita / Disabilita Notifiche [x]\nSuono | Vibrazione | LED - Notifiche [x]");

            Type("tap Abilita / Disabilita Notifiche");

            WaitFor("Abilita / Disabilita Notifiche [ ]");
            // Polls the store, since the write may come after the screen has changed.
            Phone.WaitFor(s => !Store<bool>("select NOTIFICACION from SettingNotificationLocalModel"), "the setting stored");
            Assert.True(Store<bool>("select ALERTAS from SettingNotificationLocalModel"));
            // After the restart the switch must be read back from the store.
            Restart();
            WaitForHome();
            Type("tap Menu", "tap Impostazioni");
            WaitFor("Abilita / Disabilita Notifiche [ ]\nSuono | Vibrazione | LED - Notifiche [x]");
        }

        /// <summary>
        /// cd moves each hotel's CD: Nord gets cd, Ovest cd+1 and Stadio cd+2. DayOfWeek is shifted
        /// so Sunday, 0 in .NET, is stored as 1.
        /// </summary>
        static object Availability(DateTime day, int cd)
        {
            return new
            {
                Data = day.ToString("s", CultureInfo.InvariantCulture), N_MANIF = false, N_CD = cd, N_CM = 1, N_CSUI = 2,
                O_MANIF = false, O_CD = cd + 1, O_CM = 1, O_CS = 3, O_CSUI = 0, O_FAM = 1,
                S_MANIF = false, S_CD = cd + 2, S_CM = 1, S_CSUI = 0, S_FAM = 0, DayOfWeek = (int)day.DayOfWeek + 1, DayName = ""
            };
        }

        static string MonthTitle(DateTime month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month.Month) + " - " + month.Year;
        }

        static string MonthName(DateTime month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(month.Month);
        }

        /// <summary>
        /// Today at that hour and minute, in the server's date format.
        /// </summary>
        static string At(int hour, int minute)
        {
            return DateTime.Today.AddHours(hour).AddMinutes(minute).ToString("s", CultureInfo.InvariantCulture);
        }
    }
}
