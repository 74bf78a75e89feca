/*
 * Carries one offer as a plain data object whose properties also describe how forms show and check
 * it. Every property only stores and returns its private field. The System.ComponentModel and
 * DataAnnotations attributes add labels, date formats, required marks, length limits and a range,
 * and these take effect only where a validator or view reads them. Nothing here relates one field
 * to another: the start and end dates, the counts, and the price and discount are never compared.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ComponentModel.DataAnnotations;

namespace ElleVex.Content
{
    public class Offer
    {
        /// <summary>
        /// Each backing field except images is hidden from the debugger, so the values appear once,
        /// under their properties; images stays visible as a field as well.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int listingId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ellevexId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isApproved;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isCoupon;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime startedAt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime endedAt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime lastEditAt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime addedAt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string teaser;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string condition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int viewCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int availableMaxCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int deliveredCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int categoryId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal price;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal discount;
        private string[] images;

        public Offer()
        {
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        
        public int ListingId
        {
            get { return listingId; }
            set { listingId = value; }
        }
        
        public int EllevexId
        {
            get { return ellevexId; }
            set { ellevexId = value; }
        }
        
        public bool IsApproved
        {
            get { return isApproved; }
            set { isApproved = value; }
        }

        public bool IsCoupon
        {
            get { return isCoupon; }
            set { isCoupon = value; }
        }

        /// <summary>
        /// Typed as a date and formatted as a four-digit year, two-digit month and two-digit day
        /// joined by hyphens. ApplyFormatInEditMode makes edit fields use the same pattern, which
        /// is the form an HTML date input expects.
        /// </summary>
        [Display(Name = "Startdatum")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime StartedAt
        {
            get { return startedAt; }
            set { startedAt = value; }
        }
        
        [Display(Name = "Enddatum")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime EndedAt
        {
            get { return endedAt; }
            set { endedAt = value; }
        }

        public DateTime LastEditAt
        {
            get { return lastEditAt; }
            set { lastEditAt = value; }
        }

        public DateTime AddedAt
        {
            get { return addedAt; }
            set { addedAt = value; }
        }

        /// <summary>
        /// Required fails on null, empty or whitespace-only text. StringLength caps the title at 62
        /// characters, so a 63-character title fails validation even though the setter still
        /// accepts it.
        /// </summary>
        [Display(Name = "Titel")]
        [Required(ErrorMessage = "Erforderlich")]
        [StringLength(62)]
        [DataType(DataType.Text)]
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Same rules as Title, but with a 128-character limit.
        /// </summary>
        [Display(Name = "Teaser")]
        [Required(ErrorMessage = "Erforderlich")]
        [StringLength(128)]
        [DataType(DataType.Text)]
        public string Teaser
        {
            get { return teaser; }
            set { teaser = value; }
        }

        /// <summary>
        /// MultilineText marks this field for a text area; there is no length cap, only the
        /// required check.
        /// </summary>
        [Display(Name = "Beschreibung")]
        [Required(ErrorMessage = "Erforderlich")]
        [DataType(DataType.MultilineText)]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [Display(Name = "Bedinungen")]
        [Required(ErrorMessage = "Erforderlich")]
        [DataType(DataType.MultilineText)]
        public string Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        public int ViewCount
        {
            get { return viewCount; }
            set { viewCount = value; }
        }

        /// <summary>
        /// DefaultValue is metadata only and does not set the field, so a new Offer holds 0 here
        /// until a caller assigns it.
        /// </summary>
        [DefaultValue(-1)]
        [Display(Name = "Kontingent")]
        public int AvailableMaxCount
        {
            get { return availableMaxCount; }
            set { availableMaxCount = value; }
        }

        public int DeliveredCount
        {
            get { return deliveredCount; }
            set { deliveredCount = value; }
        }

        /// <summary>
        /// RequiredAttribute only rejects null or empty text, so on this int it accepts any value,
        /// including 0.
        /// </summary>
        [Required(ErrorMessage = "Erforderlich")]
        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        /// <summary>
        /// As with CategoryId, the required check accepts any decimal, including 0.
        /// </summary>
        [Required(ErrorMessage = "Erforderlich")]
        [Display(Name = "Normalpreis")]
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        /// <summary>
        /// Range compares as decimal with both ends inclusive: 0 and 100 pass, while -1 and 100.5
        /// fail.
        /// </summary>
        [Display(Name = "Rabatt")]
        [Required(ErrorMessage = "Erforderlich")]
        [Range(typeof(decimal), "0", "100")]
        public decimal Discount
        {
            get { return discount; }
            set { discount = value; }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so a caller that changes an element also
        /// changes this offer's images.
        /// </summary>
        public string[] Images
        {
            get
            {
                return images;
            }
            set
            {
                images = value;
            }
        }

    }

}
