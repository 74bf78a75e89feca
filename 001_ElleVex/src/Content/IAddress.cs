/*
 * Contract for an address: street, city, zip code, latitude, longitude and a distance value.
 */
namespace ElleVex.Content
{
    interface IAddress
    {

        string City { get; set; }
        double Distance { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        /// <summary>
        /// Under the XmlSerializer naming convention, returning false leaves ZipCode out of XML
        /// output.
        /// </summary>
        bool ShouldSerializeZipCode();
        string Street { get; set; }
        string ZipCode { get; set; }
    }
}
