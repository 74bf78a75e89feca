using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Facebook.Login;

namespace ElleVex.Droid.Services
{
	public partial class FacebookService
	{
        /// <summary>
        /// Starts the Facebook login on the current activity; the result arrives through the token
        /// and profile trackers.
        /// </summary>
        public Task LoginAsync()
        {
            LoginManager.Instance.LogInWithReadPermissions(Platform.CurrentActivity, new[] { "email" });
            return Task.CompletedTask;
        }

        public void Logout()
        {
            LoginManager.Instance.LogOut();
        }
    }
}
