/*
 * Contract for a listing's flat data: contact details, address, coordinates, descriptions, media
 * URLs and category. Several counters and references are nullable ints, so an implementer can
 * leave them unset.
 */
namespace ElleVex.Content
{
    interface IListing
    {
        string Address { get; set; }
        int? Categorys { get; set; }
        int? CategoryId { get; set; }
        string CategoryTitle { get; set; }
        string City { get; set; }
        string Email { get; set; }
        string Fax { get; set; }
        int? FulltextsearchKeyword { get; set; }
        int? Gallery { get; set; }
        string HoursWork { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        /// <summary>
        /// Level is a plain int, unlike the nullable ints around it, so it is zero when never set.
        /// </summary>
        int Level { get; set; }
        string LongDescription { get; set; }
        string PanoUrl { get; set; }
        string Phone { get; set; }
        int? Promotion { get; set; }        
        int? Reviews { get; set; }
        string ShortDescription { get; set; }
        string Title { get; set; }
        string Url { get; set; }
        string VideoUrl { get; set; }

        string ZipCode { get; set; }
        int? Test { get; set; }
    }
}
