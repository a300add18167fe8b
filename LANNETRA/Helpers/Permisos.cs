/*
 * Checks the phone permission and, if it is not yet granted, requests it, first showing an
 * explanatory alert when the plugin says a rationale should be shown. The method returns true only
 * if the status read after the request is Granted.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace LANNETRA.Helpers
{
    public static class Permisos
    {
        public static async Task<bool> AccesoTelefono()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();

            if (status != PermissionStatus.Granted)
            {

              
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Informazioni", "È necessario concedere l'autorizzazione a leggere le informazioni del telefono", "OK");
                }

                await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                // The status is read again here rather than taken from the request call's result.
                status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();

                return status == PermissionStatus.Granted;

            }
            else
            {
                return true;
            }

        }
    }
}
