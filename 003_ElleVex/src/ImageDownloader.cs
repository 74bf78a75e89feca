using System;
using Xamarin.Essentials;
using Android.Content;

namespace ElleVex
{
    public class ImageDownloader : ImageDownloadService
    {
        private bool opening;
        private Context CurrentContext
        {
            get { return Platform.AppContext; }
        }

        public void downloadImage(string urlToDownload)
        {
            if (!opening)
            {
                opening = true;
                // The address is handed to the device's default viewer for its scheme; the flag
                // only blocks re-entry while StartActivity runs on this thread. The application
                // context starts an activity only in a new task.
                try
                {
                    var uri = Android.Net.Uri.Parse(urlToDownload);
                    var intent = new Intent(Intent.ActionView, uri);
                    intent.AddFlags(ActivityFlags.NewTask);
                    CurrentContext.StartActivity(intent);
                }
                finally
                {
                    opening = false;
                }
            }
        }
    }
}
