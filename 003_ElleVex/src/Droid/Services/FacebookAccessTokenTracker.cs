/*
 * Wraps the Facebook SDK token tracker. On each change of the current access token, it stores the
 * new token, which may be null, and raises AccessTokenChanged with empty arguments.
 */
using System;
using Xamarin.Facebook;

namespace ElleVex.Droid.Services
{
    public class FacebookAccessTokenTracker : AccessTokenTracker
    {
        public event EventHandler AccessTokenChanged;

        public AccessToken AccessToken
        {
            get;
            protected set;
        }

        protected override void OnCurrentAccessTokenChanged(AccessToken oldAccessToken, AccessToken newAccessToken)
        {
            AccessToken = newAccessToken;
            if (AccessTokenChanged != null)
            {
                AccessTokenChanged(this, new EventArgs());
            }
        }
    }
}
