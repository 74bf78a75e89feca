// Stand-in for the Facebook SDK for Android (Xamarin.Facebook, not served here; no sign-in service is
// called): the login button logs the device's stand-in user in (name from the device setting
// --fb-user) or, when logged in, out. Its token names the user, "fb-token:<url-escaped name>", so the
// portal stand-in can tell who it is. The current token and profile follow, and started trackers
// are told of each change.
using System;
using System.Collections.Generic;
using System.Linq;
using ElleVex.Stubs.Android;
using Java.Util;

namespace Xamarin.Facebook
{
	public class AccessToken : Java.Lang.Object
	{
		public string Token { get; }
		public Date Expires { get; }
		internal AccessToken(string token, Date expires) { Token = token; Expires = expires; }

		public static AccessToken CurrentAccessToken { get; private set; }

		/// <summary>Logs in (a name) or out (null): token and profile change, and trackers hear of it.</summary>
		internal static void SetCurrent(string name)
		{
			var oldToken = CurrentAccessToken;
			var oldProfile = Profile.CurrentProfile;
			CurrentAccessToken = name == null ? null : new AccessToken("fb-token:" + Uri.EscapeDataString(name), new Date(DateTime.UtcNow.AddDays(60)));
			Profile.CurrentProfile = name == null ? null : new Profile(name);
			foreach (var t in AccessTokenTracker.Tracking.ToList())
				t.OnCurrentAccessTokenChanged(oldToken, CurrentAccessToken);
			foreach (var t in ProfileTracker.Tracking.ToList())
				t.OnCurrentProfileChanged(oldProfile, Profile.CurrentProfile);
		}
	}

	public class Profile : Java.Lang.Object
	{
		public string Name { get; }
		internal Profile(string name) { Name = name; }
		public static Profile CurrentProfile { get; internal set; }
	}

	public abstract class AccessTokenTracker : Java.Lang.Object
	{
		internal static readonly List<AccessTokenTracker> Tracking = new List<AccessTokenTracker>();
		protected internal abstract void OnCurrentAccessTokenChanged(AccessToken oldAccessToken, AccessToken currentAccessToken);
		public void StartTracking() { if (!Tracking.Contains(this)) Tracking.Add(this); }
		public void StopTracking() => Tracking.Remove(this);
	}

	public abstract class ProfileTracker : Java.Lang.Object
	{
		internal static readonly List<ProfileTracker> Tracking = new List<ProfileTracker>();
		protected internal abstract void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile);
		public void StartTracking() { if (!Tracking.Contains(this)) Tracking.Add(this); }
		public void StopTracking() => Tracking.Remove(this);
	}
}

namespace Xamarin.Facebook.Login
{
	public class LoginResult : Java.Lang.Object
	{
		public AccessToken AccessToken { get; }
		internal LoginResult(AccessToken token) { AccessToken = token; }
	}

	public class LoginManager : Java.Lang.Object
	{
		public static LoginManager Instance { get; } = new LoginManager();

		public void LogInWithReadPermissions(Android.App.Activity activity, ICollection<string> permissions) => AccessToken.SetCurrent(DeviceState.FacebookUser);

		public void LogOut() => AccessToken.SetCurrent(null);
	}
}

namespace Xamarin.Facebook.Login.Widget
{
	public class LoginButton : Android.Widget.Button
	{
		public LoginButton(Android.Content.Context context) : base(context) { }

		public IList<string> Permissions { get; private set; } = new List<string>();
		public void SetPermissions(string[] permissions) => Permissions = permissions.ToList();

		/// <summary>Its own caption, whatever the element's text.</summary>
		public override string Text { get => AccessToken.CurrentAccessToken == null ? "Log in with Facebook" : "Log out"; set { } }

		public override bool PerformClick()
		{
			if (AccessToken.CurrentAccessToken == null)
				LoginManager.Instance.LogInWithReadPermissions(null, Permissions);
			else
				LoginManager.Instance.LogOut();
			return true;
		}
	}
}
