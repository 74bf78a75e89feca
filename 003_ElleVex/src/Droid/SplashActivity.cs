/*
 * Launcher and "open_notification" entry point that shows the splash theme and immediately
 * forwards to MainActivity. It copies the incoming intent's action under
 * MainActivity.ORIGINAL_ACTION, plus all its extras. NoHistory keeps the splash out of the back
 * stack, and SingleTask sends repeat launches to OnNewIntent, which forwards the same way.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace ElleVex.Droid
{
	[Activity(Label = "@string/app_name", Theme = "@style/SplashTheme", MainLauncher = true, NoHistory = true,ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, 
		ScreenOrientation = ScreenOrientation.Portrait,LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { "open_notification" },Categories = new[] { "android.intent.category.DEFAULT" })]
    public class SplashActivity : Activity
	{
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            PropagateIntent(Intent);
        }

        protected override void OnNewIntent(Intent newIntent)
        {
            base.OnNewIntent(newIntent);

            PropagateIntent(newIntent);
        }

        protected void PropagateIntent(Intent originalIntent)
        {
            // A new explicit intent is built, so MainActivity sees the launch action as an extra
            // rather than as its own action.
            var intent = new Intent(this, typeof(MainActivity));

			var bundle = new Bundle();
            bundle.PutString(MainActivity.ORIGINAL_ACTION, originalIntent.Action);
			// Extras are copied only when present. The action is always stored, even when it is
			// null.
			if (originalIntent.Extras != null)
            {
                bundle.PutAll(originalIntent.Extras);
            }
            intent.PutExtras(bundle);

            StartActivity(intent);
        }
    }
}
