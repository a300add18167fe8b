/*
 * Turns an exception into an alert on the app's main page, joining its message with those of up to
 * two levels of inner exceptions, separated by blank lines. Show awaits the alert on the caller's
 * thread, while ShowBackGround posts the alert to the main thread so it can be called from
 * background work.
 */
using System;
using Xamarin.Forms;
namespace LANNETRA.Helpers
{
    public class MessageException
    {
        public static async void Show(Exception ex)
        {
            try
            {
                String message = ex.Message;
                if (ex.InnerException != null)
                {
                    message = message + "\n\n" + ex.InnerException.Message;
                }
                // For example, an outer message "A", inner "B" and inner-inner "C" give
                // "A\n\nB\n\nC"; any deeper inner exceptions are left out.
                if (ex.InnerException != null)
                {
                    if (ex.InnerException.InnerException != null)
                    {
                        message = message + "\n\n" + ex.InnerException.InnerException.Message;
                    }
                }
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("ATTENZIONE", message, "OK");
            }
            catch (Exception e)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("ATTENZIONE", e.Message, "OK");

            }
        }

        public static void ShowBackGround(Exception ex)
        {
            try
            {
                String message = ex.Message;
                if (ex.InnerException != null)
                {
                    message = message + "\n\n" + ex.InnerException.Message;
                }
                if (ex.InnerException != null)
                {
                    if (ex.InnerException.InnerException != null)
                    {
                        message = message + "\n\n" + ex.InnerException.InnerException.Message;
                    }
                }

                // Only the alert is posted to the main thread; the message is built on the
                // caller's thread and captured by the lambda.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("AVVISO DI SINCRONIZZAZIONE", message, "OK");

               });
                

            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("AVVISO DI SINCRONIZZAZIONE", e.Message, "OK");
                });

            }
        }
    }
}
