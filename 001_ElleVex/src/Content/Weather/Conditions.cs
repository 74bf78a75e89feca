/*
 * Maps the per-day and per-time parts of a weather forecast XML document for XmlSerializer. The
 * abstract Conditions base holds six integer child elements, so a date element and each of its
 * time elements read the same set. Date adds a value attribute parsed as a DateTime and an array
 * of time children, and Time adds a value attribute kept as raw text. Elements missing from the
 * input leave their field at 0, and non-integer text in them makes deserialization fail.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ElleVex.Content.Weather
{
    public abstract class Conditions
    {
        private int wd = 0;
        private int tnwc = 0;
        private int tx = 0;
        private int tn = 0;
        private int pc = 0;
        private int w = 0;
        

        protected Conditions()
        { }

        [XmlElement("tnwc")]
        public int Tnwc
        {
            get
            {
                return tnwc; 
            }
            set
            {
                tnwc = value; 
            }
        }

        [XmlElement("tx")]
        public int Tx
        {
            get
            {
                return tx;
            }
            set
            {
                tx = value;
            }
        }

        [XmlElement("tn")]
        public int Tn
        {
            get
            {
                return tn;
            }
            set
            {
                tn = value;
            }
        }

        /// <summary>
        /// This property is named Tc, but it reads and writes the pc field and maps to the pc
        /// element.
        /// </summary>
        [XmlElement("pc")]
        public int Tc
        {
            get
            {
                return pc;
            }
            set
            {
                pc = value; 
            }
        }

        [XmlElement("wd")]
        public int Wd
        {
            get
            {
                return wd;
            }
            set
            {
                wd = value;
            }
        }

        [XmlElement("w")]
        public int W
        {
            get
            {
                return w;
            }
            set
            {
                w = value;
            }
        }
    }

    public class Date: Conditions
    {
        private DateTime value;

        private Time[] times;

        public Date()
        { }
        
        [XmlAttribute("value")]
        public DateTime Value
        {
            get
            {
                return this.value;
            }
            // The incoming DateTime is formatted with the current culture and parsed back. The
            // default format drops fractions of a second, and if parsing fails, TryParse leaves
            // DateTime.MinValue in the field.
            set
            {
                DateTime.TryParse(value.ToString(), out this.value);
            }
        }

        /// <summary>
        /// XmlElement on the array makes each time element a direct child of date, with no wrapping
        /// element.
        /// </summary>
        [XmlElement("time")]
        public Time[] Times
        {
            get 
            {
                return this.times;
            }
            set
            {
                this.times = value;
            }
        }

    }

    public class Time: Conditions
    {
        private string value;

        public Time()
        { }

        [XmlAttribute("value")]
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

    }

}
