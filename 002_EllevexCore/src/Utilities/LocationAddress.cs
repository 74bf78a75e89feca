/*
 * Plain address record filled by reverse geocoding; every field is an optional settable string.
 */
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Ellevex.Core.Models;
using Xamarin.Forms.Maps;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Ellevex.Core.Utilities;

namespace Ellevex.Core.Utilities
{
    public class LocationAddress
    {
        public LocationAddress()
        {
        }

        /// <summary>
        /// All properties default to null, so consumers should expect any field to be missing.
        /// </summary>
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }
    }
}
