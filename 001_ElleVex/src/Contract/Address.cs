/*
 * Extends SimpleAddress with company, phone, fax, email, website and two extra text fields. Most
 * setters store the value as given; EmailAddress and Website store a copy lower-cased with the
 * current culture.
 */
using System;

namespace ElleVex.Contract
{
    public class Address: SimpleAddress
    {
        /// <summary>
        /// Fields start null; EmailAddress and Website also stay null until set, because only their
        /// setters do the lower-casing.
        /// </summary>
        private string company;
        private string phoneNo;
        private string faxNo;
        private string emailAddress;
        private string website;
        private string additional1;
        private string additional2;
        
        public Address()
        {}

        public string Company
        {
            get 
            { 
                return company; 
            }
            set 
            {
                company = value; 
            }
        }
        
        public string PhoneNo
        {
            get 
            { 
                return phoneNo; 
            }
            set
            {
                phoneNo = value;
            }
        }
        
        public string FaxNo
        {
            get 
            {
                return faxNo; 
            }
            set
            {
                faxNo = value;
            }
        }

        public string EmailAddress
        {
            get
            {
                return emailAddress;
            }
            // Because of the lower-casing, mixed-case text such as AbC reads back as abc.
            // Assigning null throws NullReferenceException, because ToLower is called on the
            // value.
            set
            {
                emailAddress = value.ToLower();
            }
        }

        public string Website
        {
            get
            {
                return website;
            }
            // Same lower-casing and null rule as EmailAddress.
            set
            {
                website = value.ToLower();
            }
        }

        public string Additional1
        {
            get
            {
                return additional1;
            }
            set
            {
                additional1 = value;
            }
        }

        public string Additional2
        {
            get
            {
                return additional2;
            }
            set
            {
                additional2 = value;
            }
        }

    }

}
