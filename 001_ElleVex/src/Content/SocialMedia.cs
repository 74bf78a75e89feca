/*
 * Pairs a social-media type label with its URL; POI keeps a list of these, and StripPremium
 * empties that list.
 */
using System;
using ElleVex.Content;

namespace ElleVex.Content
{
    public class SocialMedia
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string type;
        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string url;
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }
    }
}
