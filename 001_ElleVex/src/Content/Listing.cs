/*
 * Describes one listing: identity, contact details, descriptions, media URLs, coordinates, a
 * distance, category data and several optional numeric values. Almost every optional member has a
 * ShouldSerialize method. Serializers that honor that pattern, such as XmlSerializer and Json.NET,
 * drop empty strings and null nullable ints. Id, Title, Address, City, Latitude, Longitude,
 * Distance, CategoryId and Level have no such gate, so they are always written, even at their
 * defaults. The class implements IListing and is stored by ListingRepository.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Listing : IListing
    {
        private int id;
        private string title;
        private string address;
        private string zipCode;
        private string city;
        private double latitude;
        private double longitude;
        private string fax;
        private string phone;
        private string url;
        private string email;
        private string shortDescription;
        private string longDescription;
        private double distance;
        private string hoursWork;
        private string panoUrl;
        private string videoUrl;
        /// <summary>
        /// These nullable ints start as null, which their ShouldSerialize methods treat as absent.
        /// </summary>
        private int? test;
        private int? promotion;
        private int? gallery;
        private int? reviews;
        private int? categorys;
        private int? categoryId;
        private string categoryTitle;

        private int level;

        /// <summary>
        /// The explicit null matches the default for int?, so FulltextsearchKeyword starts out
        /// unserialized.
        /// </summary>
        private int? fulltextsearchKeyword = null;

        /// <summary>
        /// Assigns through the properties and leaves every other field at its default. For example,
        /// new Listing(5, "Cafe", 2, 48.1, 11.6) writes those five values plus Distance 0, while
        /// every gated string and nullable int is omitted.
        /// </summary>
        public Listing(int id, string title, int level, double latitude, double longitude)
        {
            Id = id;
            Title = title;
            Level = level;
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor; this one leaves every field
        /// at its default.
        /// </summary>
        public Listing()
        {
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Address here is a single string rather than the Address type from the same namespace,
        /// and it has no serialization gate.
        /// </summary>
        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public string ZipCode
        {
            get { return zipCode; }
            set { zipCode = value; }
        }

        /// <summary>
        /// The string gates in this class all use IsNullOrEmpty, so null and "" both drop the
        /// property, while a whitespace-only value such as " " is still written.
        /// </summary>
        public bool ShouldSerializeZipCode()
        {
            return !string.IsNullOrEmpty(ZipCode);
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }

        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        /// <summary>
        /// Distance is stored as assigned, not computed from the coordinates. With no gate, it is
        /// written as 0 when unset.
        /// </summary>
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        public bool ShouldSerializePhone()
        {
            return !string.IsNullOrEmpty(Phone);
        }

        public string Fax
        {
            get { return fax; }
            set { fax = value; }
        }

        public bool ShouldSerializeFax()
        {
            return !string.IsNullOrEmpty(Fax);
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public bool ShouldSerializeEmail()
        {
            return !string.IsNullOrEmpty(Email);
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public bool ShouldSerializeUrl()
        {
            return !string.IsNullOrEmpty(Url);
        }

        public string LongDescription
        {
            get { return longDescription; }
            set { longDescription = value; }
        }

        public bool ShouldSerializeLongDescription()
        {
            return !string.IsNullOrEmpty(LongDescription);
        }

        public string ShortDescription
        {
            get { return shortDescription; }
            set { shortDescription = value; }
        }

        public bool ShouldSerializeShortDescription()
        {
            return !string.IsNullOrEmpty(ShortDescription);
        }

        public string HoursWork
        {
            get { return hoursWork; }
            set { hoursWork = value; }
        }

        public bool ShouldSerializeHoursWork()
        {
            return !string.IsNullOrEmpty(HoursWork);
        }

        public string PanoUrl
        {
            get { return panoUrl; }
            set { panoUrl = value; }
        }

        public bool ShouldSerializePanoUrl()
        {
            return !string.IsNullOrEmpty(PanoUrl);
        }

        public string VideoUrl
        {
            get { return videoUrl; }
            set { videoUrl = value; }
        }

        public bool ShouldSerializeVideoUrl()
        {
            return !string.IsNullOrEmpty(VideoUrl);
        }

        public int? Test
        {
            get { return test; }
            set { test = value; }
        }

        /// <summary>
        /// Reads the field directly where the other gates read the property. The result is the same
        /// because the getter returns the field unchanged.
        /// </summary>
        public bool ShouldSerializeTest()
        {
            return test.HasValue;
        }

        public int? Promotion
        {
            get { return promotion; }
            set { promotion = value; }
        }

        /// <summary>
        /// HasValue is true for 0, so Promotion = 0 is written while null is dropped. The same
        /// holds for every nullable-int gate here.
        /// </summary>
        public bool ShouldSerializePromotion()
        {
            return Promotion.HasValue;
        }

        public int? Gallery
        {
            get { return gallery; }
            set { gallery = value; }
        }

        public bool ShouldSerializeGallery()
        {
            return Gallery.HasValue;
        }

        public int? Reviews
        {
            get { return reviews; }
            set { reviews = value; }
        }

        public bool ShouldSerializeReviews()
        {
            return Reviews.HasValue;
        }

        public int? Categorys
        {
            get { return categorys; }
            set { categorys = value; }
        }

        public bool ShouldSerializeCategorys()
        {
            return Categorys.HasValue;
        }

        /// <summary>
        /// Unlike CategoryTitle, CategoryId has no ShouldSerialize method, so this class never
        /// suppresses it when null.
        /// </summary>
        public int? CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public string CategoryTitle
        {
            get { return categoryTitle; }
            set { categoryTitle = value; }
        }

        public bool ShouldSerializeCategoryTitle()
        {
            return !string.IsNullOrEmpty(CategoryTitle);
        }

        /// <summary>
        /// Level is a plain int with no gate, so it is always serialized, as 0 if never set.
        /// </summary>
        public int Level
        {
			get { return level; }
			set { level = value; }		
        }

        public int? FulltextsearchKeyword
        {
            get { return fulltextsearchKeyword; }
            set { fulltextsearchKeyword = value; }
        }

        public bool ShouldSerializeFulltextsearchKeyword()
        {
            return FulltextsearchKeyword.HasValue;
        }
    }
}
