/*
 * Keeps the name of the current Facebook profile, or null when the profile is cleared. It raises
 * ProfileChanged after each change so that listeners read Name from this object.
 */
using System;
using Xamarin.Facebook;

namespace ElleVex.Droid.Services
{
    public class FacebookProfileTracker : ProfileTracker
    {
        public string Name
        {
            get;
            protected set;
        }

        public event EventHandler ProfileChanged;

        protected override void OnCurrentProfileChanged(Profile oldProfile, Profile newProfile)
        {
            Name = newProfile != null ? newProfile.Name : null;
            if (ProfileChanged != null)
            {
                ProfileChanged(this, new EventArgs());
            }
        }
    }
}
