using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Ellevex.Core;
using ElleVex.Common.Models;
using ElleVex.Common.Services;
using ElleVex.Droid.Services;
using Xamarin.Forms;

namespace ElleVex.Droid
{
    /// <summary>
    /// The app's screen. SplashActivity starts it with the action it was launched with, under
    /// ORIGINAL_ACTION, and all of that intent's extras.
    /// </summary>
    [Activity(Label = "@string/app_name", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public const string ORIGINAL_ACTION = "original_action";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Push messages are shown on this channel; without it Android drops them.
            var channelId = Resources.GetString(Resource.String.default_notification_channel_id);
            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(new NotificationChannel(channelId, Resources.GetString(Resource.String.app_name), NotificationImportance.Default));

            // ElleVexService reads the device and Facebook services when it is first created.
            DependencyService.Register<IDeviceService, DeviceService>();
            DependencyService.Register<IFacebookService, FacebookService>();
            DependencyService.Register<PushNotificationService>();
            DependencyService.Register<ElleVexService>();
            DependencyService.Register<ImageDownloadService, ImageDownloader>();
            DependencyService.Register<AnalyticsInterface, AnalyticsService>();

            LoadApplication(new App(NotificationFromExtras(Intent?.Extras)));
        }

        /// <summary>
        /// A tap on a system-tray notification launches the app with the open_notification action
        /// and the notification's keys; any other start has no notification.
        /// </summary>
        static PushNotification NotificationFromExtras(Bundle extras)
        {
            if (extras == null || extras.GetString(ORIGINAL_ACTION) != "open_notification")
            {
                return null;
            }
            return new PushNotification(extras.GetString("notification_title"), extras.GetString("notification_body"), extras.GetString("notification_id"), false);
        }
    }
}
