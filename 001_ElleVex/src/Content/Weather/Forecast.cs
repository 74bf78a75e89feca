/*
 * Defines the top of the forecast XML shape that XmlSerializer reads. The root is a city element
 * with name, post_code, region_code, url and country text children and one forecast child, and
 * forecast holds the repeated date elements of type Date. Every class keeps a public parameterless
 * constructor, which XmlSerializer needs to create instances. Absent text elements leave their
 * properties null.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ElleVex.Content.Weather
{
    public class Forecast
    {
        private Date[] dates;

        public Forecast()
        { }


        /// <summary>
        /// Each date element sits directly under forecast, with no wrapping element around the
        /// list.
        /// </summary>
        [XmlElement("date")]
        public Date[] Dates
        {
            get
            {
                return dates;
            }
            set
            {
                dates = value;
            }
        }
    }

    /// <summary>
    /// XmlRoot sets the root element name to city, so the document's outer element must be city for
    /// deserialization into this type to succeed.
    /// </summary>
    [XmlRoot("city")]
    public class City
    {
        private string name;
        private string postCode;
        private string regionCode;
        private string url;
        private string country;
        private Forecast forecast;

        public City()
        { }

        [XmlElement("name")]
        public string Name
        {
            get 
            { 
                return name; 
            }
            set 
            {
                name = value;
            }
        }

        [XmlElement("post_code")]
        public string PostCode
        {
            get 
            {
                return postCode;
            }
            set
            { 
                postCode = value; 
            }
        }

        [XmlElement("region_code")]
        public string RegionCode
        {
            get
            {
                return regionCode;
            }
            set
            {
                regionCode = value;
            }
        }

        [XmlElement("url")]
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        [XmlElement("country")]
        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                country = value;
            }
        }

        [XmlElement("forecast")]
        public Forecast Forecast
        {
            get
            {
                return forecast;
            }
            set
            {
                forecast = value;
            }
        }

    }
    
    
}
