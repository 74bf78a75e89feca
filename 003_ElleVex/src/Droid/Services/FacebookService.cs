/*
 * Android IFacebookService that mirrors the Facebook SDK's login state. It seeds Name from the
 * current profile, then starts profile and token trackers whose changes are broadcast through
 * MessagingCenter as "profileChanged" and "tokenChanged" with IFacebookService as the sender type.
 * IsLoggedIn and AccessToken read the SDK's current token on every call instead of caching it.
 */
using Xamarin.Facebook;
using Java.Util;
using Android.Content.PM;
using System;
using Android.App;
using ElleVex.Common.Services;
using Xamarin.Forms;

namespace ElleVex.Droid.Services
{
	public partial class FacebookService : IFacebookService
	{
        /// <summary>
        /// Held in fields for the service's lifetime. The constructor starts both trackers and
        /// nothing here stops them.
        /// </summary>
        FacebookProfileTracker _profileTracker;
        FacebookAccessTokenTracker _accessTokenTracker;

        public FacebookService()
        {
            // Seeded here because the tracker reports only later changes, not a profile already
            // present at startup.
            if (Profile.CurrentProfile != null)
            {
                Name = Profile.CurrentProfile.Name;
            }

            _profileTracker = new FacebookProfileTracker();
            _profileTracker.ProfileChanged += (sender, e) =>
            {
                Name = _profileTracker.Name;
                MessagingCenter.Send<IFacebookService, string>(this, "profileChanged", Name);
            };
            _profileTracker.StartTracking();

            _accessTokenTracker = new FacebookAccessTokenTracker();
            _accessTokenTracker.AccessTokenChanged += (sender, e) =>
            {
                if (_accessTokenTracker.AccessToken != null)
                {
                    // Subscribers get the token string, or null when it was cleared, so login and
                    // logout arrive on the same message.
                    MessagingCenter.Send<IFacebookService, string>(this, "tokenChanged", _accessTokenTracker.AccessToken.Token);
                }
                else
                {
                    MessagingCenter.Send<IFacebookService, string>(this, "tokenChanged", null);
                }
            };
            _accessTokenTracker.StartTracking();
        }

        public bool IsLoggedIn
        {
            // Counts as logged in only when a token exists and expires after now. For example, a
            // token that expired a minute ago counts as logged out, though AccessToken still
            // returns its string.
            get { return Xamarin.Facebook.AccessToken.CurrentAccessToken != null && Xamarin.Facebook.AccessToken.CurrentAccessToken.Expires.CompareTo(new Date()) > 0; }
        }

        public string Name
        {
            get;
            protected set;
        }

        public string AccessToken
        {
            get
            {
                if (Xamarin.Facebook.AccessToken.CurrentAccessToken != null)
                {
                    return Xamarin.Facebook.AccessToken.CurrentAccessToken.Token;
                }
                return null;
            }
        }
    }
}
