/*
 * Unit tests for the content models and one value converter: hours tables and the open state,
 * stripping of premium fields, region and zip query strings, image addresses, weather XML, product
 * and POI XML, validation attributes and boolean negation. Xml serializes a value and parses it
 * back into an XElement so tests can check single elements. Read deserializes a string. Today and
 * Tomorrow are German day names, because structured hours find today's row by that name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using ElleVex.Common.ValueConverters;
using ElleVex.Content;
using ElleVex.Content.Weather;
using Xunit;
using Category = ElleVex.Content.Category;
using Zaldafen = ElleVex.Contract.ZaldafenProduct;

namespace ElleVex.Tests
{
    public class DataModelTests
    {
        /// <summary>
        /// German culture for day names. Today and Tomorrow are computed again on each read.
        /// </summary>
        static readonly CultureInfo De = new CultureInfo("de-DE");
        static string Today => De.DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek);
        static string Tomorrow => De.DateTimeFormat.GetDayName(DateTime.Today.AddDays(1).DayOfWeek);

        /// <summary>
        /// The root element is the one XmlSerializer writes for T. Nested elements are read with
        /// Element(name).
        /// </summary>
        static XElement Xml<T>(T value)
        {
            var w = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(w, value);
            return XElement.Parse(w.ToString());
        }

        /// <summary>
        /// XmlSerializer reports bad input as InvalidOperationException, which the weather tests
        /// rely on.
        /// </summary>
        static T Read<T>(string xml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));

        // L1
        [Fact]
        public void HoursWorkBuildsTableWithTodayInBold()
        {
            // Structured hours become a striped table. Today's row gets class hours-today and a
            // bold day name, and cell text is HTML-encoded, so "<i>zu</i>" is shown escaped. Text
            // without "##" stays unchanged.
            var poi = new POI { HoursWork = "##" + Today + ",08:00-12:00;" + Tomorrow + ",<i>zu</i>" };
            Assert.Equal("<table class='table table-striped'><tr class='hours-today'><td><b>" + Today + "</b></td><td>08:00-12:00</td></tr>"
                + "<tr><td>" + Tomorrow + "</td><td>&lt;i&gt;zu&lt;/i&gt;</td></tr></table>", poi.HoursWork);
            Assert.Equal("Mo-Fr 8-18", new POI { HoursWork = "Mo-Fr 8-18" }.HoursWork);
        }

        [Theory]
        [InlineData("open", true)]             // from now's minute to one minute before it: runs past midnight
        [InlineData("allDay", true)]           // 00:00-24:00: the end moves to the next day
        [InlineData("ended", false)]           // 00:00 up to now's minute: over
        [InlineData("geschlossen", false)]
        [InlineData("noTimes", null)]          // text without two-digit times leaves it unknown
        [InlineData("otherDay", null)]
        [InlineData("malformed", null)]        // a row for today without a comma, after an open one
        public void IsOpenFromTodaysRows(string kind, bool? expected)
        {
            var now = DateTime.Now;
            // start is the current minute and before is one minute earlier. A span "14:30-14:29"
            // at 14:30 therefore runs past midnight and covers the present moment.
            string start = now.ToString("HH:mm"), before = now.AddMinutes(-1).ToString("HH:mm");
            string rows = kind switch
            {
                "open" => Today + "," + start + "-" + before,
                "ended" => Tomorrow + "," + start + "-" + before + ";" + Today + ",00:00-" + start,
                "allDay" => Today + ",00:00-24:00",
                "geschlossen" => Today + ", Geschlossen ",
                "noTimes" => Today + ",8:00-18:00 nach Vereinbarung",
                "otherDay" => Tomorrow + ",00:00-23:59",
                _ => Today + "," + start + "-" + before + ";" + Today,
            };
            Assert.Equal(expected, new POI { HoursWork = "##" + rows }.IsOpen);
        }

        [Fact]
        public void IsOpenWithoutStructuredHoursKeepsTheStoredValue()
        {
            // Without "##" the getter returns the value that was set.
            Assert.True(new POI { HoursWork = "Mo-Fr 8-18", IsOpen = true }.IsOpen);
        }

        // L2
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StripPremiumEmptiesPremiumFields(bool placeholder)
        {
            var social = new List<SocialMedia> { new SocialMedia { Type = "facebook", Url = "http://fb.example/x" } };
            var poi = new POI
            {
                Title = "Café", Phone = "0123", Email = "a@b.example", Address = new Address { City = "Stadt" },
                Gallery = new Gallery(), Thumbnail = new Image { Id = 5, Type = "JPG" }, SocialMedia = social,
                Services = "s", Brands = "b", Url = "http://x.example", PanoUrl = "p", VideoUrl = "v",
                HoursWork = "##Montag,08:00-12:00", HoursWorkOriginal = "h", Description = "d", LongDescription = "l",
                ShortDescription = "k", MetaDescription = "m", Fax = "f",
            };
            // The social list is emptied in place, so the caller's own list object becomes empty.
            // Gallery becomes null and the text fields become "". Title, phone, email and address
            // stay. With true the thumbnail becomes the placeholder image address, otherwise null.
            poi.StripPremium(placeholder);
            Assert.Null(poi.Gallery);
            Assert.Empty(social);
            Assert.All(new[] { poi.Services, poi.Brands, poi.Url, poi.PanoUrl, poi.VideoUrl, poi.HoursWork, poi.HoursWorkOriginal,
                poi.Description, poi.LongDescription, poi.ShortDescription, poi.MetaDescription, poi.Fax }, s => Assert.Equal("", s));
            Assert.Equal(("Café", "0123", "a@b.example", "Stadt"), (poi.Title, poi.Phone, poi.Email, poi.Address.City));
            Assert.Equal(placeholder ? "http://api.directory.example/api/Image/0" : null, poi.Thumbnail?.Url);
        }

        // L3
        [Theory]
        [InlineData(new[] { 1, 2 }, new[] { 10, 20 }, "region=1&region=2", "zip=10&zip=20", "1.10.20,2.10.20")]
        [InlineData(new[] { 1, 2 }, new int[0], "region=1&region=2", "", "1,2")]
        [InlineData(new int[0], new[] { 10 }, "", "zip=10", "")]
        public void EllevexQueryStringsAndUidFromIdLists(int[] regions, int[] zips, string region, string zip, string uid)
        {
            // Each id becomes a repeated parameter joined by "&". Uid pairs each region with all
            // zips, joined by "." and with regions joined by ",". So [1,2] with [10,20] gives
            // "1.10.20,2.10.20", no zips gives "1,2", and no regions gives "".
            var city = new Ellevex { RegionId = regions.ToList(), ZipId = zips.ToList() };
            Assert.Equal((region, zip, uid), (city.QueryStringRegion, city.QueryStringZip, city.Uid));
        }

        [Fact]
        public void EllevexXmlCarriesIdsOnlyInDerivedStrings()
        {
            // The id lists themselves are not written; the XML carries only QueryStringRegion,
            // QueryStringZip and Uid.
            var x = Xml(new Ellevex { RegionId = new List<int> { 3 }, ZipId = new List<int> { 7 } });
            Assert.Equal(("region=3", "zip=7", "3.7"), ((string)x.Element("QueryStringRegion"), (string)x.Element("QueryStringZip"), (string)x.Element("Uid")));
            Assert.Null(x.Element("RegionId"));
            Assert.Throws<InvalidOperationException>(() => Xml(new Ellevex())); // null lists cannot be written
        }

        // L4
        [Theory]
        [InlineData("API", 0, null, "http://api.directory.example/api/Image/0/?listingId=9")]
        [InlineData(null, 0, null, "http://api.directory.example/api/Image/0")]
        [InlineData("2/", 42, "JPG", "http://media.directory.example/custom/domain_1/image_files/2/photo_42.jpg")]
        public void ImageUrl(string prefix, int id, string type, string expected)
        {
            // The prefix chooses the form. "API" gives the API address with listingId, null gives
            // the API address without it, and any other prefix gives the media path with prefix,
            // photo_{id} and the type lower-cased as extension, e.g. "2/", 42, JPG gives
            // .../2/photo_42.jpg.
            Assert.Equal(expected, new Image { Prefix = prefix, Id = id, ListingId = 9, Type = type }.Url);
        }

        [Fact]
        public void MediaImageUrlNeedsType()
        {
            // The media form with no Type throws rather than giving an address.
            Assert.Throws<NullReferenceException>(() => new Image { Id = 42 }.Url);
        }

        // L5
        [Fact]
        public void WeatherForecastReadsIntoCity()
        {
            // tx, tn and pc map to Tx, Tn and Tc, and time elements nest inside each date. Numbers
            // that are missing read as 0. The half second in the first date value is not kept in
            // Value.
            var city = Read<City>("<city><name>Musterstadt</name><post_code>12345</post_code><region_code>BY</region_code>"
                + "<url>http://w.example</url><country>DE</country><forecast><date value='2026-05-04T10:20:30.5'><tx>21</tx><tn>9</tn><pc>40</pc>"
                + "<time value='06:00'><w>3</w><wd>180</wd><tnwc>12</tnwc></time><time value='12:00'><tx>19</tx></time></date>"
                + "<date value='2026-05-05'><w>2</w></date></forecast></city>");
            Assert.Equal(("Musterstadt", "12345", "BY", "http://w.example", "DE"), (city.Name, city.PostCode, city.RegionCode, city.Url, city.Country));
            var d = city.Forecast.Dates;
            Assert.Equal(2, d.Length);
            Assert.Equal((new DateTime(2026, 5, 4, 10, 20, 30), 21, 9, 40, 0), (d[0].Value, d[0].Tx, d[0].Tn, d[0].Tc, d[0].W));
            Assert.Equal(new[] { "06:00", "12:00" }, d[0].Times.Select(t => t.Value));
            Assert.Equal((3, 180, 12, 0), (d[0].Times[0].W, d[0].Times[0].Wd, d[0].Times[0].Tnwc, d[0].Times[0].Tx));
            Assert.Equal((new DateTime(2026, 5, 5), 2), (d[1].Value, d[1].W));
            // With no forecast element, Forecast is null.
            Assert.Null(Read<City>("<city><name>X</name></city>").Forecast);
        }

        [Theory]
        [InlineData("<town><name>X</name></town>")]
        [InlineData("<city><forecast><date value='2026-05-04'><tx>warm</tx></date></forecast></city>")]
        public void WeatherRejectsWrongRootOrNonIntegerValue(string xml)
        {
            Assert.Throws<InvalidOperationException>(() => Read<City>(xml));
        }

        // L6
        [Fact]
        public void ProductsWriteAndReadAsXml()
        {
            // ID 5 is written as id attribute 20005 and as an id element. Features go under
            // list/feature, and productType is left out.
            var p = new Zaldafen.ZaldaFenProduct { ID = 5, Title = "Eintrag", SortKey = 3 };
            p.AddFeature("Logo");
            p.AddFeature("Karte");
            var x = Xml(new Zaldafen.ZaldaFenProductList { ZaldafenProducts = new List<Zaldafen.ZaldaFenProduct> { p } });
            var item = x.Element("item");
            Assert.Equal("20005", (string)item.Attribute("id"));
            Assert.Equal("5", (string)item.Element("id"));
            Assert.Equal(new[] { "Logo", "Karte" }, item.Element("list").Elements("feature").Select(f => f.Value));
            Assert.Null(item.Element("productType"));

            // The attribute is changed to 99999 before reading, yet Idatt comes back as 20005, so
            // it follows ID rather than the attribute. Language defaults to "de".
            var back = Read<Zaldafen.ZaldaFenProductList>(x.ToString().Replace("id=\"20005\"", "id=\"99999\"")).ZaldafenProducts.Single();
            Assert.Equal((5, 20005, "Eintrag", 3L, "de"), (back.ID, back.Idatt, back.Title, back.SortKey, back.Language));
            Assert.Equal(new[] { "Logo", "Karte" }, back.Features);
        }

        // L7
        [Fact]
        public void PoiXmlLeavesOutEmptyFields()
        {
            // Empty strings and an empty detail list are left out. Test and FulltextsearchKeyword
            // are left out when unset.
            var x = Xml(new POI { Title = "T", Phone = "", Fax = "", Email = "e@x.example", Url = "", LongDescription = "", ShortDescription = "",
                HoursWork = "", HoursWorkOriginal = "", PanoUrl = "", VideoUrl = "", CategoryTitle = "", POIDetails = new List<POIDetail>() });
            foreach (var n in new[] { "Phone", "Fax", "Url", "LongDescription", "ShortDescription", "HoursWork", "HoursWorkOriginal",
                "PanoUrl", "VideoUrl", "CategoryTitle", "POIDetails", "Test", "FulltextsearchKeyword" })
                Assert.Null(x.Element(n));
            Assert.Equal(("T", "e@x.example"), ((string)x.Element("Title"), (string)x.Element("Email")));
            // Once set, even to 0, Test and FulltextsearchKeyword are written, as is a non-empty
            // detail list.
            var y = Xml(new POI { Test = 0, FulltextsearchKeyword = 2, POIDetails = new List<POIDetail> { new POIDetail { Id = 1 } } });
            Assert.Equal(("0", "2", 1), ((string)y.Element("Test"), (string)y.Element("FulltextsearchKeyword"), y.Element("POIDetails").Elements().Count()));
        }

        [Fact]
        public void PoiXmlWritesStructuredHoursAsTable()
        {
            Assert.StartsWith("<table", (string)Xml(new POI { HoursWork = "##Montag,geschlossen" }).Element("HoursWork"));
        }

        [Fact]
        public void CategoryLinkGroupAndAddressXmlLeaveOutWhatShouldSerializeSays()
        {
            // Categorys and TopBanner are written only when set, HardLink only when IsHardLink is
            // true, and ZipCode only when it is not empty. Latitude is written as 0 by default.
            var c = Xml(new Category { Title = "A" });
            Assert.Null(c.Element("Categorys"));
            Assert.Null(c.Element("TopBanner"));
            c = Xml(new Category { Categorys = new List<Category> { new Category { Title = "B" } }, TopBanner = new Banner { Id = 4 } });
            Assert.Equal(("B", "4"), ((string)c.Element("Categorys").Element("Category").Element("Title"), (string)c.Element("TopBanner").Element("Id")));

            Assert.Null(Xml(new LinkGroup { HardLink = "http://h.example" }).Element("HardLink"));
            Assert.Equal("http://h.example", (string)Xml(new LinkGroup { HardLink = "http://h.example", IsHardLink = true }).Element("HardLink"));

            var a = Xml(new Address { Street = "Weg 1", ZipCode = "" });
            Assert.Null(a.Element("ZipCode"));
            Assert.Equal(("Weg 1", "0"), ((string)a.Element("Street"), (string)a.Element("Latitude")));
            Assert.Equal("12345", (string)Xml(new Address { ZipCode = "12345" }).Element("ZipCode"));
        }

        // L8
        static string[] Invalid(object o)
        {
            // Checks every property (the last argument is true) and returns the failing member
            // names sorted, so each theory row compares with one comma-joined string.
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(o, new ValidationContext(o), results, true);
            return results.SelectMany(r => r.MemberNames).OrderBy(n => n).ToArray();
        }

        [Theory]
        [InlineData(62, 128, "D", 100.0, "")]
        [InlineData(63, 1, "D", 0.0, "Title")]
        [InlineData(1, 129, "D", 0.0, "Teaser")]
        [InlineData(0, 1, " ", 0.0, "Condition,Description,Title")]
        [InlineData(1, 1, "D", 100.5, "Discount")]
        public void OfferValidation(int titleLength, int teaserLength, string text, double discount, string failing)
        {
            // Title passes at 62 characters and fails at 63, Teaser passes at 128 and fails at
            // 129, and Discount passes at 100 and fails at 100.5. Whitespace-only text fails
            // Condition and Description, and an empty title fails Title.
            var offer = new Offer { Title = new string('t', titleLength), Teaser = new string('s', teaserLength), Description = text,
                Condition = text, Discount = (decimal)discount };
            Assert.Equal(failing, string.Join(",", Invalid(offer)));
        }

        [Fact]
        public void LinkGroupValidationChecksOnlyStrings()
        {
            // An empty LinkGroup fails only on its string members GroupPrimaryColor and
            // GroupTitle.
            Assert.Equal(new[] { "GroupPrimaryColor", "GroupTitle" }, Invalid(new LinkGroup()));
            Assert.Empty(Invalid(new LinkGroup { GroupTitle = "G", GroupPrimaryColor = "#fff" }));
        }

        // L9 (converter)
        [Fact]
        public void InverseBooleanConverterNegatesForBoolTargetsOnly()
        {
            // A bool is negated only when the target type is bool; any other target throws
            // InvalidOperationException. A string value is cast, not parsed, so "true" throws
            // InvalidCastException, and ConvertBack is not supported.
            var c = new InverseBooleanValueConverter();
            Assert.Equal(false, c.Convert(true, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(true, c.Convert(false, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Throws<InvalidOperationException>(() => c.Convert(true, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Throws<InvalidCastException>(() => c.Convert("true", typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Throws<NotSupportedException>(() => c.ConvertBack(false, typeof(bool), null, CultureInfo.InvariantCulture));
        }
    }
}
