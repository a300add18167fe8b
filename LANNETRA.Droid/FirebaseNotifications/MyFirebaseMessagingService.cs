/*
 * Receives Firebase messages, queues them in pila and handles them one at a time in the order they
 * arrived. For each message, ProcesarNotificacion splits the comma-separated "Update" data value
 * into item names. It refreshes the local data for each distinct name, either through DB or
 * through UpdateOffLineDB depending on whether Xamarin.Forms is initialized. It then posts one
 * notification whose body lists the items the user may open. The fields working, pila and db are
 * shared across calls, and working keeps a second drain from starting while one is running. A
 * plain notification overload and a round-bitmap helper sit beside this path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Android.App;
using Android.Content;
using Android.Graphics;
using AndroidX.Core.App;
using Android.Media;

using Firebase.Messaging;
using Android.Util;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms;
using LANNETRA.Droid;
using LANNETRA.Services;
using LANNETRA.Helpers;
using LANNETRA.Common.Helpers;

namespace LANNETRA.Droid.FirebaseNotifications
{
    /// <summary>
    /// The MESSAGING_EVENT intent filter is how Firebase routes incoming messages to this
    /// FirebaseMessagingService subclass.
    /// </summary>
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Log tag used by Log.Debug in OnMessageReceived and Log.Error in ProcesarNotificacion.
        private const string TAG = "MyFirebaseMsgService";
        // Set to true by the SendNotification drain loop and reset in its finally block;
        // OnMessageReceived starts a drain only while it is false.
        bool working;
        // FIFO queue of messages, created on the first message; the head stays at index 0 while it
        // is processed and is removed only afterwards.
        List<RemoteMessage> pila;
        // Created on the first message that carries an Update value and reused afterwards,
        // including by GetTypeNotificacion and the settings reads.
        DB db;

        // This enqueues the message and, when no drain is running, drains the queue before it
        // returns: Android may stop the service once this callback returns, and Firebase hands over
        // the next message only then, so messages are handled in turn.
        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "From: " + message.From);
            if (pila == null)
            {
                pila = new List<RemoteMessage>();
            }
            // New messages go to the end; the drain always takes index 0, so arrival order is
            // kept.
            pila.Add(message);
            if (!working)
            {
                // Errors inside it are handled by its own catch.
                SendNotification().Wait();
            }
        }

        // Posts a simple notification with a fixed title that opens MainActivity, copying every
        // data pair into the intent extras.
        void SendNotification(string messageBody, IDictionary<string, string> data)
        {
            var intent = new Android.Content.Intent(this, typeof(MainActivity));
            // ClearTop brings an existing MainActivity forward and finishes any activities stacked
            // above it.
            intent.AddFlags(ActivityFlags.ClearTop);
            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }
            PendingIntent pendingIntent;
            // From API 31, a PendingIntent must state its mutability. Older versions use OneShot,
            // so the intent fires at most once. UpdateCurrent replaces the extras of one kept from
            // an earlier notification.
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                pendingIntent = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.Mutable | PendingIntentFlags.UpdateCurrent);
            }
            else
            {
                pendingIntent = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
            }
            var notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                .SetSmallIcon(2131492864)
                .SetContentTitle("FCM Message")
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);
            var notificationManager = NotificationManagerCompat.From(this);
            // Notify reuses MainActivity.NOTIFICATION_ID, the same id ProcesarNotificacion uses,
            // so a new notification replaces the one already shown instead of stacking.
            notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
        }

        // The count is read again on every pass, so messages added while one is awaited are
        // handled by the same run. For example, with pila = [A], if B arrives during A, then after
        // A is removed the count is 1 and B is processed next.
        async Task SendNotification()
        {
            try
            {
                working = true;
                int cant = 0;
                do
                {
                    cant = pila.Count();
                    if (cant > 0)
                    {
                        // ProcesarNotificacion catches its own exceptions, so a bad message still
                        // reaches the removal below and does not block the queue.
                        await ProcesarNotificacion(pila[0]);
                        if (pila.Count > 0)
                        {
                            pila.Remove(pila[0]);
                        }
                    }
                    cant = pila.Count();
                } while (cant > 0);
            }
            catch (Exception ex)
            {
                // An exception here ends the drain, and the remaining messages stay in pila. The
                // next OnMessageReceived starts a new drain, which handles them first.
                Helpers.MessageException.ShowBackGround(ex);
            }
            finally
            {
                // This reset in finally lets the next incoming message start a new drain, even
                // after a failure.
                working = false;
            }
        }

        // Turns one message into data refreshes and a single notification that opens
        // SplashScreenActivity. A message with an empty Update value does nothing.
        async Task ProcesarNotificacion(RemoteMessage message)
        {
            try
            {
                var updates = new List<string>();
                string update = message.Data["Update"];
                if (message.Data.ContainsKey("Update") && !string.IsNullOrEmpty(message.Data["Update"]))
                {
                    // Both suffixed names become "Online", so they are refreshed and listed under
                    // that one name. For example, "Andamento,Online_Hotel,Online_Motel" gives
                    // Andamento, Online, Online, and Distinct later reduces this to Andamento,
                    // Online.
                    string updatefnl = update.Replace("Online_Motel", "Online").Replace("Online_Hotel", "Online");
                    // The split does no trimming, so "Andamento, Day_Pax" yields " Day_Pax", which
                    // matches no branch and is skipped.
                    updates = updatefnl.Split(',').ToList();
                    // Swaps the first UpdateUser with the element at index 0 so the user refresh
                    // comes first. For example, [Andamento, Day_Pax, UpdateUser] becomes
                    // [UpdateUser, Day_Pax, Andamento].
                    if (updates.Contains("UpdateUser"))
                    {
                        var updateUser = (from n in updates.Select((n, i) => new { Value = n, Index = i }) where n.Value == "UpdateUser" select n).FirstOrDefault();
                        // A list from Split always has at least one element, so index 0 exists.
                        var index0 = (from n in updates.Select((n, i) => new { Value = n, Index = i }) where n.Index == 0 select n).FirstOrDefault();
                        updates[0] = updateUser.Value;
                        updates[updateUser.Index] = index0.Value;
                    }
                    // Tapping the notification opens this activity; the message data is copied
                    // into its extras before it is posted.
                    var intent = new Intent(this, typeof(SplashScreenActivity));
                    // Read once before the loop: when Forms is initialized, items refresh through
                    // UpdateOffLineDB, otherwise through db.
                    bool init = Xamarin.Forms.Forms.IsInitialized;

                    if (db == null)
                        db = new DB();

                    // Awaited, so the notification is built only after every refresh has finished.
                    // Each call has its own try, so one failing item does not stop the rest.
                    await Task.Run(async () =>
                    {
                        // Names that match no branch are skipped silently.
                        foreach (var item in updates.Distinct())
                        {
                            if (!init)
                            {
                                // Name-to-call mapping: Andamento to GetDataComparacion,
                                // Day_Faturatto to GetDataFacturado, Day_Pax to
                                // GetDataDatoTecnico, OccupMese to GetDataOcupacion, the Online
                                // names to GetDataOnline, Disponibilita to GetDataDisponibilidad,
                                // DisableDevice to DeleteAllTablas, and UpdateUser to UpdateUser.
                                if (item == "Andamento")
                                {
                                    try
                                    {
                                        await db.GetDataComparacion();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                    if (item == "Day_Faturatto")
                                {
                                    try
                                    {
                                        await db.GetDataFacturado();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                        if (item == "Day_Pax")
                                {
                                    try
                                    {
                                        await db.GetDataDatoTecnico();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                            if (item == "OccupMese")
                                {
                                    try
                                    {
                                        await db.GetDataOcupacion();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                                if (item == "Online")
                                {
                                    try
                                    {
                                        await db.GetDataOnline();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                if (item == "Online_Hotel")
                                {
                                    try
                                    {
                                        await db.GetDataOnline();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                if (item == "Online_Motel")
                                {
                                    try
                                    {
                                        await db.GetDataOnline();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                                    if (item == "Disponibilita")
                                {
                                    try
                                    {
                                        await db.GetDataDisponibilidad();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                    if (item == "DisableDevice")
                                {
                                    try
                                    {
                                        await db.DeleteAllTablas();
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                                else
                                    if (item == "UpdateUser")
                                {
                                    try
                                    {
                                        await db.UpdateUser();
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                            else
                            {
                                // Same mapping as the branch above, but through the static
                                // UpdateOffLineDB, where DisableDevice calls DeleteAllTables.
                                if (item == "Andamento")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataComparacion();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                        if (item == "Day_Faturatto")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataFacturado();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                        if (item == "Day_Pax")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataDatoTecnico();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                            if (item == "OccupMese")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataOcupacion();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                                if (item == "Online")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataOnline();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                if (item == "Online_Hotel" || item == "Online_Motel")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataOnline();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                                    if (item == "Disponibilita")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.GetDataDisponibilidad();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                    if (item == "DisableDevice")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.DeleteAllTables();
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                                else
                                    if (item == "UpdateUser")
                                {
                                    try
                                    {
                                        await UpdateOffLineDB.UpdateUser();
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                        }
                    });
                    // Below API 26, a false session setting from db ends the method without a
                    // notification. The data refreshes above have already run by then.
                    if ((int)Build.VERSION.SdkInt < 26)
                    {
                        var sesionNotif = await db.GetSettingNotification();
                        if (!sesionNotif)
                        {
                            return;
                        }
                    }
                    // This setting decides whether lights, sound and vibration are added further
                    // down.
                    var alertaNotif = await db.GetSettingAlertasNotification();
                    int notificationId = MainActivity.NOTIFICATION_ID;
                    // The "Ok" action is a broadcast to Receiver carrying the notification id.
                    var Confirmar = new Intent(this, typeof(Receiver));
                    Confirmar.PutExtra("notificationId", notificationId);
                    PendingIntent CancelconfirmarIntent;
                    if ((int)Build.VERSION.SdkInt >= 31)
                    {
                        // The mutability flags follow the same version split as the content intent
                        // below.
                        CancelconfirmarIntent = PendingIntent.GetBroadcast(this, notificationId, Confirmar, PendingIntentFlags.Mutable);
                    }
                    else
                    {
                        CancelconfirmarIntent = PendingIntent.GetBroadcast(this, notificationId, Confirmar, PendingIntentFlags.OneShot);
                    }
                    var cancel = new NotificationCompat.Action(0, "Ok", CancelconfirmarIntent);
                    // Android reads this array as alternating off and on times in milliseconds:
                    // wait 2000 ms, then vibrate 2000 ms.
                    long[] vibrationPattern = { 2000, 2000 };
                    string body = string.Empty;
                    // Lists only the items GetTypeNotificacion allows. For example, [UpdateUser,
                    // Andamento, Online] with Online denied gives "| UpdateUser | Andamento". If
                    // every item is denied, the body stays empty but the notification is still
                    // posted.
                    foreach (var item in updates.Distinct())
                    {
                        var newTitle = await GetTypeNotificacion(item);
                        if (!string.IsNullOrEmpty(newTitle))
                        {
                            if (string.IsNullOrEmpty(body))
                            {
                                body = "| " + item;
                            }
                            else
                            {
                                body = body + " | " + item;
                            }
                        }
                    }
                    // The large icon is decoded from a resource id, and the small icon below uses
                    // another resource id.
                    var largeIcon = BitmapFactory.DecodeResource(Resources, 2131165370);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    // All message data, including the raw Update value, is passed to
                    // SplashScreenActivity as extras.
                    foreach (var key in message.Data.Keys)
                    {
                        intent.PutExtra(key, message.Data[key]);
                    }
                    PendingIntent pendingIntentCentral;
                    if ((int)Build.VERSION.SdkInt >= 31)
                    {
                        // All three PendingIntents in this method use the same version rule as the
                        // plain SendNotification. UpdateCurrent gives a PendingIntent kept from an
                        // earlier notification this message's extras.
                        pendingIntentCentral = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.Mutable | PendingIntentFlags.UpdateCurrent);
                    }
                    else
                    {
                        pendingIntentCentral = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
                    }
                    // SetOnlyAlertOnce keeps sound and vibration from repeating when a
                    // notification with this id is reposted while it is still shown.
                    var notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                    .AddAction(cancel)
                    .SetColor(Android.Graphics.Color.ParseColor("#d3ab70"))
                    .SetContentTitle("LANNETRA - NUOVO UPDATE")
                    .SetContentIntent(pendingIntentCentral)
                    .SetContentText(body)
                    .SetOnlyAlertOnce(true)
                    .SetLargeIcon(largeIcon)
                    .SetSmallIcon(2131165371)
                    .SetStyle(new NotificationCompat.BigTextStyle())
                    .SetAutoCancel(true);
                    if (alertaNotif)
                    {
                        notificationBuilder.SetLights(Android.Graphics.Color.Yellow, 2000, 2000)
                        .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                        .SetVibrate(vibrationPattern);
                    }
                    var notificationManager = NotificationManagerCompat.From(this);
                    // Posted under the shared NOTIFICATION_ID, so it replaces any earlier
                    // notification from this service.
                    notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the drain loop still removes this message and moves to
                // the next one.
                Log.Error(TAG, ex.ToString());
            }
        }
        // Returns the name unchanged if the user may open its page, and an empty string if not.
        // Any name outside tipos except "Online" keeps acceso = true and is returned unchanged.
        async Task<string> GetTypeNotificacion(string nombre)
        {
            // If an access check throws, the name is returned unchanged, so the item still appears
            // in the body.
            try
            {
                // tipos is indexed by position in the checks below, so reordering it changes which
                // page number each name is checked against.
                var tipos = new List<string>
                {
                    "Andamento",
                    "Day_Faturatto",
                    "Day_Pax",
                    "OccupMese",
                    "Online_Hotel",
                    "Online_Motel",
                    "Disponibilita"
                };
                bool acceso = true;
                if(nombre == tipos[0])
                {
                    // Each name is checked against its page number. Online_Hotel and Online_Motel
                    // share page 4, as does "Online", the name ProcesarNotificacion makes of both.
                    acceso = await db.AccesoPage((int)PosiblePage.ComparacionPage);
                }
                else
                    if(nombre == tipos[1])
                {
                    acceso = await db.AccesoPage((int)PosiblePage.FacturadoPage);
                }
                else
                        if (nombre == tipos[2])
                {
                    acceso = await db.AccesoPage((int)PosiblePage.DatoTecnicoPage);
                }
                else
                            if (nombre == tipos[3])
                {
                    acceso = await db.AccesoPage((int)PosiblePage.OcupacionPage);
                }
                else
                                if (nombre == tipos[4] || nombre == "Online")
                {
                    acceso = await db.AccesoPage((int)PosiblePage.OnlinePage);
                }
                else
                    if (nombre == tipos[5])
                {
                    acceso = await db.AccesoPage((int)PosiblePage.OnlinePage);
                }
                else
                                if (nombre == tipos[6])
                {
                    acceso = await db.AccesoPage((int)PosiblePage.DisponibilidadPage);
                }
                // An empty return value tells the caller to leave this item out of the
                // notification body.
                if (!acceso)
                {
                    nombre = string.Empty;
                }
                return nombre;
            }
            catch (Exception)
            {
                return nombre;
            }
        }

        // Downloads the image bytes synchronously with WebClient, decodes them and returns the
        // result from getCroppedBitmap.
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                // When the download returns no bytes, imageBitmap stays null.
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return getCroppedBitmap(imageBitmap);
        }

        // Makes a circular bitmap. The input is first scaled to a square whose side is its larger
        // dimension, without keeping the aspect ratio: a 200x100 image becomes 200x200, stretched
        // vertically. The circle then masks the corners.
        public static Bitmap getCroppedBitmap(Bitmap bmp)
        {
            // size is the larger of width and height; an image that is already square is used as
            // it is.
            int size = bmp.Width > bmp.Height ? bmp.Width : bmp.Height;
            Bitmap sbmp;
            if (bmp.Width != size || bmp.Height != size)
                sbmp = Bitmap.CreateScaledBitmap(bmp, size, size, false);
            else
                sbmp = bmp;

            // Argb8888 keeps an alpha channel, so the corners outside the circle can stay
            // transparent.
            Bitmap output = Bitmap.CreateBitmap(sbmp.Width, sbmp.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(output);

            Paint paint = new Paint();
            Android.Graphics.Rect rect = new Android.Graphics.Rect(0, 0, sbmp.Width, sbmp.Height);

            paint.AntiAlias = true;
            paint.FilterBitmap = true;
            paint.Dither = true;
            // Clears the canvas to fully transparent before the mask is drawn.
            canvas.DrawARGB(0, 0, 0, 0);
            // The circle's colour does not show in the result. It serves only as a mask, because
            // SrcIn keeps source pixels only where the circle has alpha.
            paint.Color = Android.Graphics.Color.ParseColor("#BAB399");
            // The circle is centred with radius equal to half the side, so it touches all four
            // edges of the square.
            canvas.DrawCircle(sbmp.Width / 2 + 0f, sbmp.Height / 2 + 0f,
                sbmp.Width / 2 + 0f, paint);
            // From here on, drawing the bitmap keeps only the pixels that fall inside the circle.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            try
            {
                canvas.DrawBitmap(sbmp, rect, rect, paint);
            }
            catch (Exception ex)
            {
                // If drawing fails, the error is logged and the returned bitmap holds only the
                // mask circle.
                Android.Util.Log.Debug("Round Image Crash", ex.ToString());
            }

            return output;
        }
    }
}
