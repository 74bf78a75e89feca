/*
 * Defines the XML shapes of a product catalogue: a root products element holding item entries,
 * each with text fields, flags, a sort key, a feature list and a nested price list of stack size
 * and EUR and CHF amounts. XmlSerializer maps each property to the element or attribute named on
 * it. The product constructor fills defaults, so a new item has a price list and an empty feature
 * list before any field is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel.DataAnnotations;

namespace ElleVex.Contract
{
    /// <summary>
    /// Outer class only groups the nested types, so callers reach them as
    /// ZaldafenProduct.PriceList and so on.
    /// </summary>
    public class ZaldafenProduct
    {
        public ZaldafenProduct()
        {
        }

        [Serializable]
        public class PriceList
        {
            public PriceList()
            { }

            /// <summary>
            /// Prices come in default, minimal and increased tiers, each given in both EUR and CHF.
            /// </summary>
            [XmlElement("stackSize")]
            public int StackSize { get; set; }
            
            [XmlElement("defaultEUR")]
            public decimal defaultEUR { get; set; }

            [XmlElement("defaultCHF")]
            public decimal defaultCHF { get; set; }

            [XmlElement("minimalEUR")]
            public decimal minimalEUR { get; set; }
            
            [XmlElement("minimalCHF")]
            public decimal minimalCHF { get; set; }
            
            [XmlElement("increasedEUR")]
            public decimal increasedEUR { get; set; }
            
            [XmlElement("increasedCHF")]
            public decimal increasedCHF { get; set; }
        }

        /// <summary>
        /// Root of the document; the constructor does not create the item list, so it stays null
        /// until it is assigned or filled by deserialization.
        /// </summary>
        [Serializable, XmlRoot("products")]
        public class ZaldaFenProductList
        {
            public ZaldaFenProductList() { }

            [XmlElement("item")]
            public List<ZaldaFenProduct> ZaldafenProducts { get; set; }
        }

        [Serializable]
        public class ZaldaFenProduct
        {
            public ZaldaFenProduct()
            {
                ID = 0;
                Title = "";
                ShortDescription = "";
                Description = "";
                Features = new List<string>();
                DocumentName = "";
                // Created here so a new product never has a null price list; its stack size and
                // amounts start at zero.
                this.PriceList= new PriceList();
                Example = "";
                Language = "de";
            }

            public void AddFeature(string s)
            {
                Features.Add(s);
            }

            /// <summary>
            /// Written as the id attribute with ID plus 20000, so ID 5 yields id="20005"; the empty
            /// setter makes the property read/write for the serializer and drops any value read
            /// back, leaving ID to come from the id element.
            /// </summary>
            [XmlAttribute("id")]
            public int Idatt
            {
                get { 
                    return this.ID + 20000;
                }
                set
                {
                }
            }

            [XmlElement("id")]
            public int ID { get; set; }

            [XmlElement("title")]
            public string Title { get; set; }

            [XmlElement("abstract"),DataType(DataType.MultilineText)]
            public string ShortDescription { get; set; }

            [XmlElement("description"),DataType(DataType.MultilineText)]
            public string Description { get; set; }

            [XmlElement("priceList")]
            public PriceList PriceList { get; set; }

            /// <summary>
            /// Serialized as a list element that wraps one feature element per string.
            /// </summary>
            [XmlArray("list"),XmlArrayItem("feature", typeof(string))]
            public List<string> Features { get; set; }
            [XmlElement("documentName")]
            public string DocumentName { get; set; }
            [XmlElement("example")]
            public string Example { get; set; }
            [XmlElement("language")]
            public string Language { get; set; }
            [XmlElement("productType")]
            public string ProductType { get; set; }
            
            [XmlElement("standardCH")]
            public bool StandardCH { get; set; }

            [XmlElement("standardDE")]
            public bool StandardDE { get; set; }

            [XmlElement("sortKey")]
            public Int64 SortKey { get; set; }

            [XmlElement("oncePrice")]
            [Display(Name="Einmalpreis")]
            public bool OncePrice { get; set; }
        }
    }
}
