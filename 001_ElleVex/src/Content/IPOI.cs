/*
 * Contract for a point of interest with contact, description, media, category and thumbnail data.
 * Under the XmlSerializer naming convention, each ShouldSerializeX method lets the implementing
 * class decide whether property X is written to XML, so it can leave empty optional fields out.
 */
using System.Xml.Serialization;

namespace ElleVex.Content
{
    interface IPOI
    {        
        int? CategoryId { get; set; }
        string CategoryTitle { get; set; }
        string Email { get; set; }
        string Fax { get; set; }
        int? FulltextsearchKeyword { get; set; }
        string FriendlyUrl { get; set; }
        string HoursWork { get; set; }
        string HoursWorkOriginal { get; set; }
        int Id { get; set; }
        int Level { get; set; }
        string LongDescription { get; set; }
        string PanoUrl { get; set; }
        string Phone { get; set; }
        int? Promotion { get; set; }
        string ShortDescription { get; set; }
        /// <summary>
        /// Only some properties have a ShouldSerialize partner; Id, Level and the rest get the
        /// serializer's default handling.
        /// </summary>
        bool ShouldSerializeCategoryTitle();        
        bool ShouldSerializeEmail();        
        bool ShouldSerializeFax();        
        bool ShouldSerializeFulltextsearchKeyword();
        bool ShouldSerializeHoursWork();
        bool ShouldSerializeLongDescription();        
        bool ShouldSerializePanoUrl();        
        bool ShouldSerializePhone();        
        bool ShouldSerializeShortDescription();
        bool ShouldSerializeTest();
        bool ShouldSerializeUrl(); 
        bool ShouldSerializeVideoUrl(); 
        int? Test { get; set; }
        string Title { get; set; }
        string Url { get; set; }
        string VideoUrl { get; set; }
        Image Thumbnail { get; set; }

        /// <summary>
        /// The flag tells the implementing class whether to use a placeholder image.
        /// </summary>
        void StripPremium(bool usePlaceholderImage);
    }
}
