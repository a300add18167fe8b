/*
 * Drives the availability page. It reads availability records from the local data service, filters
 * them to one month, and splits them into three grids, one for each PosibleHotel value used (Nord,
 * Ovest, Stadio). Each grid is filled only when the access check for that value passes.
 * FechaConsulta holds the month on screen: the previous, next and current-month commands move it
 * and then call ConsultaDisponibilidadAsync, which returns early for months it treats as past.
 * Sincronizar first refreshes the offline store and records a timestamp, then re-queries the
 * current month. A month and year picker is built from the current culture, and its selection
 * feeds SelectMes and Annio for ConsulaMesSeleccionado.
 */
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Services;
using LANNETRA.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    public class DisponibilidadPageViewModel : BaseViewModel
    {
        #region Attributes
        ApiServices apiService;
        string fechaSincronizacion;
        /// <summary>
        /// Each grid collection is replaced by a new one, through SetValue, on every query that
        /// reaches the end of its build, rather than edited in place.
        /// </summary>
        ObservableCollection<DisponibilitaGridViewModel> disponibilidadNord;
        ObservableCollection<DisponibilitaGridViewModel> disponibilidadOvest;
        ObservableCollection<DisponibilitaGridViewModel> disponibilidadStadio;
        bool isVisible;
        bool isRunning;
        string titulo;
        Color colorTabNord;
        Color colorTabOvest;
        Color colorTabStadio;
        Color colorTabCons;
        ObservableCollection<object> selectedDatePicker;
        string textoButtonCalendario;
        bool isEnabled;
        Mes selectMes;
        int annio;
        bool isEnabledButtonPrev;
        #endregion

        #region Properties
        public string FechaSincronizacion
        {
            get { return fechaSincronizacion; }
            set { SetValue(ref fechaSincronizacion, value); }
        }
        public ObservableCollection<DisponibilitaGridViewModel> DisponibilidadNord
        {
            get { return disponibilidadNord; }
            set { SetValue(ref disponibilidadNord, value); }
        }
        public ObservableCollection<DisponibilitaGridViewModel> DisponibilidadOvest
        {
            get { return disponibilidadOvest; }
            set { SetValue(ref disponibilidadOvest, value); }
        }
        public ObservableCollection<DisponibilitaGridViewModel> DisponibilidadStadio
        {
            get { return disponibilidadStadio; }
            set { SetValue(ref disponibilidadStadio, value); }
        }
        /// <summary>
        /// Setting IsRunning first sets IsEnabled to its opposite, so controls bound to IsEnabled
        /// are off while a load runs.
        /// </summary>
        public bool IsRunning
        {
            set
            {
                IsEnabled = !value;
                SetValue(ref isRunning, value);
            }
            get { return isRunning; }
        }
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetValue(ref isVisible, value); }
        }
        public string Titulo
        {
            set { SetValue(ref titulo, value); }
            get { return titulo; }
        }
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetValue(ref isEnabled, value); }
        }
        /// <summary>
        /// ConsultaDisponibilidadAsync sets this on every query that gets past its early return:
        /// false for the current month, true for any later one.
        /// </summary>
        public bool IsEnabledButtonPrev
        {
            get { return isEnabledButtonPrev; }
            set { SetValue(ref isEnabledButtonPrev, value); }
        }
        #endregion

        #region Properties DragList
        /// <summary>
        /// Taken from MainViewModel's instance in the constructor; it is not created here.
        /// </summary>
        public ObservableCollection<MiLista> Ajustes { get; set; }
        public Color ColorTabNord
        {
            get => colorTabNord;
            set => SetValue(ref colorTabNord, value);
        }
        public Color ColorTabOvest
        {
            get => colorTabOvest;
            set => SetValue(ref colorTabOvest, value);
        }
        public Color ColorTabStadio
        {
            get => colorTabStadio;
            set => SetValue(ref colorTabStadio, value);
        }
        public Color ColorTabCons
        {
            get => colorTabCons;
            set => SetValue(ref colorTabCons, value);
        }
        #endregion

        #region PROPIETA' DateTimePicker SYNCFUSION
        /// <summary>
        /// The picker's columns; after AddDatapicker it is the Date collection holding Month and
        /// Year.
        /// </summary>
        public ObservableCollection<object> SourceDatePicker { get; set; }
        /// <summary>
        /// Setting the picker selection also updates SelectMes and Annio from its two items: index
        /// 0 is the abbreviated month name, index 1 the year as a string.
        /// </summary>
        public ObservableCollection<object> SelectedDatePicker
        {
            get => selectedDatePicker;
            set
            {
                var seleccionado = value;
                // A null selection leaves SelectMes and Annio unchanged but is still stored. Meses
                // must already be built, as AddDatapicker does before it selects today; if no name
                // matches, SelectMes becomes null.
                if (seleccionado != null)
                {
                    /* Al ser un Picker tratado como una lista i valori non vengono reimpostati a ognuno di los registros en este caso el 'SelectMes' que es nulo */
                    SelectMes = Meses.Where(w => w.NombreMes == (string)seleccionado[0]).FirstOrDefault();
                    // The year arrives as text such as "2024" and becomes 2024; text that is not a
                    // number makes Convert.ToInt32 throw.
                    Annio = Convert.ToInt32(seleccionado[1]);
                }
                SetValue(ref selectedDatePicker, value);
            }
        }
        public string TextoButtonCalendario
        {
            get => textoButtonCalendario;
            set => SetValue(ref textoButtonCalendario, value);
        }
        /// <summary>
        /// Date is the source handed to the picker; Month and Year are its two columns, filled by
        /// AddDatapicker.
        /// </summary>
        public ObservableCollection<object> Date { get; set; }
        /// <summary>
        /// Maps abbreviated month name to full name; written only by AddDatapicker.
        /// </summary>
        internal Dictionary<string, string> Months { get; set; }
        internal ObservableCollection<object> Month { get; set; }
        internal ObservableCollection<object> Year { get; set; }

        /// <summary>
        /// The month being shown. The query uses only its month and year, except that the current
        /// month is also cut at today's day.
        /// </summary>
        public DateTime FechaConsulta { get; set; }
        /// <summary>
        /// One entry per month, numbered 1 to 12 and named by abbreviation; the picker setter looks
        /// up its selection here.
        /// </summary>
        public List<Mes> Meses { get; set; }
        public Mes SelectMes
        {
            get => selectMes;
            set => SetValue(ref selectMes, value);
        }

        public int Annio
        {
            get => annio;
            set => SetValue(ref annio, value);
        }
        #endregion

        /// <summary>
        /// The first query is started without being awaited. ConsultaDisponibilidad is async void,
        /// so the constructor moves on to AddDatapicker once that query reaches its first await.
        /// The month commands are assigned only after that.
        /// </summary>
        public DisponibilidadPageViewModel()
        {
            apiService = new ApiServices();

            Titulo = "Disponibilità";
            
            BackCommand = new Command(NavegarAtras);
            CargaDisponibilidadCommand = new Command(Sincronizar);
            MostrarAjustesCommand = new Command<object>(MostrarAjustes);

            Ajustes = MainViewModel.GetInstance().Ajustes;

            CambiarColores();

            FechaConsulta = DateTime.Now;
            ConsultaDisponibilidad(FechaConsulta);

            AddDatapicker();

            MesAnteriorCommand = new Command<object>(CargaDataMesAnterior);
            MesProximoCommand = new Command<object>(CargaDataMesProximo);
            MesActualCommand = new Command<object>(CargaDataMesActual);


            
        }

        #region Commands
        public Command BackCommand { get; set; }
        public Command CargaDisponibilidadCommand { get; set; }
        public Command MostrarAjustesCommand { get; set; }
        public Command MesAnteriorCommand { get; set; }
        public Command MesProximoCommand { get; set; }
        public Command MesActualCommand { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Wraps the sync for callers outside the commands. SincronizarDisponibilidadAsync already
        /// catches and shows its own errors, so this catch sees only what escapes that.
        /// </summary>
        public async void ReloadDataDisponibilidad()
        {
            try
            {
                await SincronizarDisponibilidadAsync();
            }
            catch (Exception ex)
            {
                MessageException.Show(ex);
            }
        }
        void MostrarAjustes(object obj)
        {
            // Toggles the settings list; the command parameter is ignored.
            IsVisible = !IsVisible;
        }

        /// <summary>
        /// Toggles IsVisible the same way, so it hides the list only when the list is shown.
        /// </summary>
        public void OcultarListAjustes()
        {
            IsVisible = !IsVisible;
        }

        async void NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }
        /// <summary>
        /// Bound to CargaDisponibilidadCommand; being async void, it returns to the command before
        /// the sync finishes.
        /// </summary>
        public async void Sincronizar()
        {
            await SincronizarDisponibilidadAsync();
        }
        /// <summary>
        /// The steps run in this order: pull fresh data into the offline store, re-query the
        /// current month from it, save the read time under FechaLecturaDisponibilidad, then restyle
        /// the home page. A failure at any step skips the rest, shows the error and clears
        /// IsRunning after the same one-second delay.
        /// </summary>
        async Task SincronizarDisponibilidadAsync()
        {
            try
            {
                IsRunning = true;
                await UpdateOffLineDB.GetDataDisponibilidad();
                // Uses today, not FechaConsulta, so a sync moves the page back to the current
                // month.
                await ConsultaDisponibilidadAsync(DateTime.Now);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaDisponibilidad", ConvertTo.GetDateString(DateTime.Now));
                await MainViewModel.GetInstance().HomePage.SetStyleNewsDisponibilidad();
                await Task.Delay(1000);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                IsRunning = false;
                MessageException.Show(ex);
            }
        }
        /// <summary>
        /// Fire-and-forget form for the constructor, which cannot await.
        /// </summary>
        async void ConsultaDisponibilidad(DateTime fechaConsulta)
        {
            await ConsultaDisponibilidadAsync(fechaConsulta);
        }
        /// <summary>
        /// Builds all three grids for the month of fechaConsulta from the local records. An error
        /// in any step, access checks included, goes to the catch, which shows the message and
        /// leaves the grids as they were.
        /// </summary>
        async Task ConsultaDisponibilidadAsync(DateTime fechaConsulta)
        {
            try
            {
                // This early return leaves everything unchanged, FechaConsulta included. Example:
                // with today in May 2024, a date in March 2024 returns here, while March 2025
                // continues.
                if (fechaConsulta.Month < DateTime.Now.Month && fechaConsulta.Year <= DateTime.Now.Year)
                {
                    return;
                }
                // The month shown is the one the previous and next buttons step from.
                FechaConsulta = fechaConsulta;

                IsRunning = true;
                // The previous-month button is on for any month after the current one and off for
                // the current month.
                IsEnabledButtonPrev = true;

                if (fechaConsulta.Month == DateTime.Now.Month && fechaConsulta.Year == DateTime.Now.Year)
                {
                    IsEnabledButtonPrev = false;
                }

                // All records are loaded, then filtered in memory.
                var disponibilidad = await MainViewModel.GetInstance().DataService.GetAllDisponibilitaLocal();
                if (fechaConsulta.Month == DateTime.Now.Month && fechaConsulta.Year == DateTime.Now.Year)
                {
                    // In the current month only today and later days are kept: on 15 May, the rows
                    // for 15 to 31 May. Other months keep every day. Both branches sort by date.
                    disponibilidad = disponibilidad.Where(w => w.Data.Month == fechaConsulta.Month && w.Data.Year == DateTime.Now.Year && w.Data.Day >= DateTime.Now.Day).OrderBy(o => o.Data).ToList();
                }
                else
                {
                    disponibilidad = disponibilidad.Where(w => w.Data.Month == fechaConsulta.Month && w.Data.Year == fechaConsulta.Year).OrderBy(o => o.Data).ToList();
                }

                // The label uses the full month name from the current culture, for example "May -
                // 2024" under English.
                TextoButtonCalendario = $"{CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(fechaConsulta.Month)} - {fechaConsulta.Year}";
                var datosDis = new ObservableCollection<DisponibilitaLocalModel>(disponibilidad);

                // The three builders start together and share the filtered collection, which they
                // only read.
                var taskNord = GetDisponibilidadNord(datosDis);
                var taskOvest = GetDisponibilidadOvest(datosDis);
                var taskStadio = GetDisponibilidadStadio(datosDis);

                await Task.WhenAll(taskNord, taskOvest, taskStadio);

                // WhenAll has already finished these tasks, so these awaits only collect their
                // results.
                DisponibilidadNord = new ObservableCollection<DisponibilitaGridViewModel>(await taskNord);
                DisponibilidadOvest = new ObservableCollection<DisponibilitaGridViewModel>(await taskOvest);
                DisponibilidadStadio = new ObservableCollection<DisponibilitaGridViewModel>(await taskStadio);

                // The sync label changes only when this parameter exists; otherwise the previous
                // text stays.
                var fecha = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincDisponibilita");

                if (fecha != null)
                {
                    FechaSincronizacion = fecha.Valor;
                }

                // IsRunning is cleared one second late, on success and on failure alike.
                await Task.Delay(1000);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                IsRunning = false;
                MessageException.Show(ex);
            }



        }
        /// <summary>
        /// Maps each record to a row using the N_ columns. Without access for this hotel the list
        /// stays empty, which empties its grid. Null counts become 0, and CD_CM is their sum: N_CD
        /// 3 and N_CM null give CD 3, CM 0 and CD_CM 3.
        /// </summary>
        async Task<List<DisponibilitaGridViewModel>> GetDisponibilidadNord(ObservableCollection<DisponibilitaLocalModel> disponibilidad)
        {
            try
            {
                var acceso = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DisponibilidadPage, (int)PosibleHotel.Nord);
                var filasDisponibilidad = new List<DisponibilitaGridViewModel>();
                if (acceso)
                {
                    filasDisponibilidad = disponibilidad.Select(s => new DisponibilitaGridViewModel()
                    {
                        DATA = s.Data,
                        MANIF = s.N_MANIF,
                        DayOfWeek = s.DayOfWeek,
                        DayName = s.DayName,
                        CD = s.N_CD ?? 0,
                        CM = s.N_CM ?? 0,
                        CSUI = s.N_CSUI ?? 0,
                        CD_CM = (s.N_CD ?? 0) + (s.N_CM ?? 0),
                        ColorDesde = SetColorDayDesde(s.N_MANIF, s.DayOfWeek, s.Data),
                        ColorHasta = SetColorDayHasta(s.N_MANIF, s.DayOfWeek, s.Data),
                    }).ToList();
                }
                return filasDisponibilidad;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Same mapping with the O_ columns; Ovest also fills CS and FAM, which the Nord mapping
        /// does not set.
        /// </summary>
        async Task<List<DisponibilitaGridViewModel>> GetDisponibilidadOvest(ObservableCollection<DisponibilitaLocalModel> disponibilidad)
        {
            try
            {
                var acceso = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DisponibilidadPage, (int)PosibleHotel.Ovest);
                var filasDisponibilidad = new List<DisponibilitaGridViewModel>();
                if (acceso)
                {
                    filasDisponibilidad = disponibilidad.Select(s => new DisponibilitaGridViewModel()
                    {
                        DATA = s.Data,
                        MANIF = s.O_MANIF,
                        DayOfWeek = s.DayOfWeek,
                        DayName = s.DayName,
                        CD = s.O_CD ?? 0,
                        CM = s.O_CM ?? 0,
                        CSUI = s.O_CSUI ?? 0,
                        CS = s.O_CS ?? 0,
                        CD_CM = (s.O_CD ?? 0) + (s.O_CM ?? 0),
                        FAM = s.O_FAM ?? 0,
                        ColorDesde = SetColorDayDesde(s.O_MANIF, s.DayOfWeek, s.Data),
                        ColorHasta = SetColorDayHasta(s.O_MANIF, s.DayOfWeek, s.Data),
                    }).ToList();
                }
                return filasDisponibilidad;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Same mapping with the S_ columns; it fills FAM but not CS.
        /// </summary>
        async Task<List<DisponibilitaGridViewModel>> GetDisponibilidadStadio(ObservableCollection<DisponibilitaLocalModel> disponibilidad)
        {
            try
            {
                var acceso = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DisponibilidadPage, (int)PosibleHotel.Stadio);
                var filasDisponibilidad = new List<DisponibilitaGridViewModel>();

                if (acceso)
                {
                    filasDisponibilidad = disponibilidad.Select(s => new DisponibilitaGridViewModel()
                    {
                        DATA = s.Data,
                        MANIF = s.S_MANIF,
                        DayOfWeek = s.DayOfWeek,
                        DayName = s.DayName,
                        CD = s.S_CD ?? 0,
                        CM = s.S_CM ?? 0,
                        CSUI = s.S_CSUI ?? 0,
                        FAM = s.S_FAM ?? 0,
                        CD_CM = (s.S_CD ?? 0) + (s.S_CM ?? 0),
                        ColorDesde = SetColorDayDesde(s.S_MANIF, s.DayOfWeek, s.Data),
                        ColorHasta = SetColorDayHasta(s.S_MANIF, s.DayOfWeek, s.Data),
                    }).ToList();
                }
                return filasDisponibilidad;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Gives the row's first color. A null manif is not equal to false, so null goes with true
        /// to "#ca6500". A false manif gives "#203764" on day values 1 and 7 and "#131313" on any
        /// other day.
        /// </summary>
        string SetColorDayDesde(bool? manif, int day, DateTime date)
        {
            var color = "#131313";
            if (manif == false)
            {
                if (day == 1 || day == 7)
                {
                    color = "#203764";

                }
            }
            else
            {
                color = "#ca6500";
            }
            return color;

        }

        /// <summary>
        /// Pairs with SetColorDayDesde and uses the same cases: "#ffdcb9" for manif true or null,
        /// "#bdd7ee" for manif false on day 1 or 7, "#404040" otherwise.
        /// </summary>
        string SetColorDayHasta(bool? manif, int day, DateTime date)
        {
            var color = "#404040";
            if (manif == false)
            {
                if (day == 1 || day == 7)
                {
                    color = "#bdd7ee";
                }
            }
            else
            {
                color = "#ffdcb9";
            }
            return color;

        }
        #endregion

        #region Métodos
        /// <summary>
        /// Reads four entries from the application resources; each key must exist and hold a Color,
        /// or the lookup or the cast throws.
        /// </summary>
        public void CambiarColores()
        {
            ColorTabNord = (Color)App.Current.Resources["ColorNord"];
            ColorTabOvest = (Color)App.Current.Resources["ColorOvest"];
            ColorTabStadio = (Color)App.Current.Resources["ColorStadio"];
            ColorTabCons = (Color)App.Current.Resources["ColorCons"];
        }
        #endregion

        #region METODO Carga de DateTimePicker
        /// <summary>
        /// Builds the two picker columns: abbreviated month names from the current culture and
        /// years from now up to 2049. It finishes by selecting today, which also sets SelectMes and
        /// Annio.
        /// </summary>
        void AddDatapicker()
        {
            Date = new ObservableCollection<object>();
            Month = new ObservableCollection<object>();
            Year = new ObservableCollection<object>();

            Months = new Dictionary<string, string>();
            Meses = new List<Mes>();
            for (int m = 1; m < 13; m++)
            {
                // Guards against two month names sharing the same abbreviation in some cultures.
                // Month and Meses still get an entry for each of the 12 months.
                if (!Months.ContainsKey(CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(m)))
                {
                    Months.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(m), CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(m));
                }

                // Meses pairs each abbreviation with its month number, which
                // ConsulaMesSeleccionado later passes to the query.
                var mes = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(m);
                Month.Add(mes);
                Meses.Add(new Mes() { NumeroMes = m, NombreMes = mes });
            }

            for (int i = DateTime.Now.Year; i < 2050; i++)
            {
                Year.Add(i.ToString());
            }

            // Order matters: Month at index 0 and Year at index 1 is the layout the
            // SelectedDatePicker setter reads.
            Date.Add(Month);
            Date.Add(Year);

            SourceDatePicker = new ObservableCollection<object>();
            SourceDatePicker = Date;

            SeleccionaFechaActual();
        }
        /// <summary>
        /// Builds a selection in the same shape as the picker items, abbreviated month first and
        /// year text second, so the setter finds the month in Meses and parses the year.
        /// </summary>
        void SeleccionaFechaActual()
        {
            var nuevafecha = new ObservableCollection<object>();
            nuevafecha.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(DateTime.Now.Date.Month));
            nuevafecha.Add(DateTime.Now.Date.Year.ToString());

            SelectedDatePicker = nuevafecha;
        }
        /// <summary>
        /// There is no upper bound. AddMonths rolls the year, so December 2024 becomes January
        /// 2025, and it clamps the day, so 31 January becomes 28 or 29 February.
        /// </summary>
        private async void CargaDataMesProximo(object obj)
        {
            FechaConsulta = FechaConsulta.AddMonths(1);
            await ConsultaDisponibilidadAsync(FechaConsulta);
        }
        private async void CargaDataMesAnterior(object obj)
        {
            // Stops at the current month and at any earlier year. Example: with today in June
            // 2024, a FechaConsulta in June 2024 returns here, while July 2024 moves to June 2024.
            if (FechaConsulta.Year < DateTime.Now.Year || (FechaConsulta.Month == DateTime.Now.Month && FechaConsulta.Year <= DateTime.Now.Year))
            {
                return;
            }
            FechaConsulta = FechaConsulta.AddMonths(-1);
            await ConsultaDisponibilidadAsync(FechaConsulta);
        }
        private async void CargaDataMesActual(object obj)
        {
            // Resets to today, so the query keeps only today and later days.
            FechaConsulta = DateTime.Now;
            await ConsultaDisponibilidadAsync(FechaConsulta);
        }

        /// <summary>
        /// Queries the first day of the picked month. SelectMes must be set by the picker setter,
        /// since a null SelectMes throws before any query runs. A picked month that
        /// ConsultaDisponibilidadAsync treats as past changes nothing.
        /// </summary>
        public async void ConsulaMesSeleccionado()
        {
            await ConsultaDisponibilidadAsync(new DateTime(Annio, SelectMes.NumeroMes, 1));
        }

        /// <summary>
        /// Holds a month number from 1 to 12 and its abbreviated name in the current culture.
        /// </summary>
        public class Mes
        {
            public int NumeroMes { get; set; }
            public string NombreMes { get; set; }
        }
        #endregion
    }
}
