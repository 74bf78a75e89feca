/*
 * Holds a postal address with coordinates and a distance in plain get/set fields, implementing
 * IAddress; nothing here validates or computes any value. The only logic is
 * ShouldSerializeZipCode, which follows the ShouldSerialize pattern that XmlSerializer and
 * Json.NET check before writing a property.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Address : IAddress
    {
        public Address() {}

        private string street;

        private string zipCode;

        private string city;

        private double latitude;

        private double longitude;

        private double distance;

        public string Street
        {
            get {return street;}
            set {street = value;}
        }

        public string ZipCode
        {
            get {return zipCode;}
            set {zipCode = value;}
        }

        /// <summary>
        /// Returns false for both null and "", so either value leaves ZipCode out of serialized
        /// output.
        /// </summary>
        public bool ShouldSerializeZipCode()
        {
            return !string.IsNullOrEmpty(ZipCode);
        }

        public string City
        {
            get {return city;}
            set {city = value;}
        }

        public double Latitude
        {
            get {return latitude;}
            set {latitude = value;}
        }

        public double Longitude
        {
            get {return longitude;}
            set {longitude = value;}
        }

        /// <summary>
        /// Stored exactly as assigned; this class does not derive it from Latitude and Longitude.
        /// </summary>
        public double Distance
        {
            get {return distance;}
            set {distance = value;}
        }
    }
}
