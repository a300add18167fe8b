/*
 * Backs a preferences page with two switches, notifications and alerts, whose values live together
 * in one SettingNotificationLocalModel for the current user. Construction starts a background load
 * through MainViewModel's DataService that fills the model and then both switch properties. Every
 * assignment to either switch copies its value into the shared model and starts a background
 * TransaccionInsertUpdate of the whole model, so the load itself writes the record back twice.
 */
using LANNETRA.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LANNETRA.Common.Models.Local;

namespace LANNETRA.ViewModels
{
    public class PreferenciasPageViewModel : BaseViewModel
    {
        //---------------------------------
        // Services
        //---------------------------------
        private ApiServices apiService;

        public PreferenciasPageViewModel()
        {
            this.apiService = new ApiServices();
            BackCommand = new Command(async () => await NavegarAtras());

            // ID is fixed at 1 and the user id is read from the MainViewModel singleton, whose
            // Usuario must already be set; this single instance is used by the load and by every
            // later save.
            SettingNotification = new SettingNotificationLocalModel { ID = 1, ID_USUARIO = MainViewModel.GetInstance().Usuario.IdUsuario };

            // The load is not awaited, so the constructor returns with both switches false until
            // the stored values are assigned from a thread-pool thread.
            Task.Run(async () =>
            {
                await GetSettingNotificacion();
            });
        }

        //---------------------------------
        // Atributos
        //---------------------------------

        private bool isVisible;
        private bool isRunning;
        private bool isCheckedSettingPreferencias;
        private bool isCheckedNotificacion;

        public bool IsRunning
        {
            set { SetValue(ref this.isRunning, value); }
            get { return this.isRunning; }
        }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { SetValue(ref this.isVisible, value); }
        }

        public bool IsCheckedNotificacion
        {
            get { return isCheckedNotificacion; }
            set
            {
                SetValue(ref this.isCheckedNotificacion, value);
                // The save starts on every assignment, including the ones made by the load, and is
                // not awaited, so the setter returns before the write finishes.
                Task.Run(async () =>
                {
                    await SetActivaNotification();
                });
            }
        }

        public bool IsCheckedSettingPreferencias
        {
            get { return isCheckedSettingPreferencias; }
            set
            {
                SetValue(ref this.isCheckedSettingPreferencias, value);
                Task.Run(async () =>
                {
                    await SetActivaAlertasNotification();
                });
            }
        }

        public SettingNotificationLocalModel SettingNotification { get; set; }

        //---------------------------------
        // Comandos
        //---------------------------------

        public Command BackCommand { get; set; }

        //---------------------------------
        // Métodos
        //---------------------------------

        private async Task NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }

        private async Task GetSettingNotificacion()
        {
            try
            {

                SettingNotification.NOTIFICACION = await MainViewModel.GetInstance().DataService.GetSettingNotification();
                SettingNotification.ALERTAS = await MainViewModel.GetInstance().DataService.GetSettingAlertasNotification();

                // Both model fields are filled before either switch is set, so each save triggered
                // here writes back what was just read: loading NOTIFICACION true and ALERTAS false
                // leads to two writes of true and false.
                IsCheckedNotificacion = SettingNotification.NOTIFICACION;
                IsCheckedSettingPreferencias = SettingNotification.ALERTAS;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private async Task SetActivaNotification()
        {
            try
            {
                // Copying the switch into the model first means the save carries this flag
                // together with the other flag's current value, since both sit on the same object.
                SettingNotification.NOTIFICACION = IsCheckedNotificacion;

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate(SettingNotification);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private async Task SetActivaAlertasNotification()
        {
            try
            {
                SettingNotification.ALERTAS = IsCheckedSettingPreferencias;

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate(SettingNotification);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
