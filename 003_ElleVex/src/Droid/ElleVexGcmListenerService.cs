/*
 * Receives Firebase Cloud Messaging events. A refreshed registration token is stored on the shared
 * PushNotificationService. Each incoming data message is handed to that service on the UI thread
 * and is also shown as a system notification that reopens MainActivity.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.Util;
using ElleVex.Common.Models;
using ElleVex.Common.Services;
using Firebase.Messaging;
using Xamarin.Forms;

namespace ElleVex.Droid
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class ElleVexGcmListenerService : FirebaseMessagingService
    {
        const string TAG = "ElleVexGcmListenerService";

        public override void OnNewToken(string token)
        {
            Log.Debug(TAG, "Refreshed token: " + token);
            // Overwrites any earlier token. The service instance comes from the Xamarin.Forms
            // DependencyService.
            DependencyService.Get<PushNotificationService>().CurrentToken = token;
        }
        public override void OnMessageReceived(RemoteMessage message)
        {
            string title, messageBody, id;
            // Title, body and id are read from the data payload, not the notification payload. A
            // missing key leaves its variable null, and that null is passed on unchanged.
            message.Data.TryGetValue("notification_id", out id);
            message.Data.TryGetValue("notification_title", out title);
            message.Data.TryGetValue("notification_body", out messageBody);
            var pushService = DependencyService.Get<PushNotificationService>();
            // Marshalled to the main thread because FCM delivers this callback on a background
            // thread.
            Device.BeginInvokeOnMainThread(() => pushService.ReceivedNotification(new PushNotification(title, messageBody, id, true)));

            SendNotification(title, messageBody);
        }
        void SendNotification(string title, string message)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // OneShot lets the pending intent fire only once. Request code 0 means every
            // notification reuses the same pending intent slot.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            var notificationBuilder = new Notification.Builder(this, Resources.GetString(Resource.String.default_notification_channel_id))
                .SetSmallIcon(Resource.Drawable.notification_icon)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            // Notification id 0 is reused, so each new message replaces the one already shown
            // instead of adding another.
            notificationManager.Notify(0, notificationBuilder.Build());
        }
    }
}
