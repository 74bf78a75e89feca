/*
 * Stores one promotion: an id, a title, start and end dates, a short and a long description,
 * conditions text and a thumbnail of type Image. Each property reads and writes its own field with
 * no checks or conversion, so the end date may come before the start date and any string may be
 * null.
 */
using System;

namespace ElleVex.Content
{
    public class Promotion
    {
        /// <summary>
        /// Reference fields start null and id starts at 0; the two DateTime fields start at
        /// DateTime.MinValue, as any unassigned DateTime does.
        /// </summary>
        private int id = 0;
        private string title = null;
        private DateTime startDate;
        private DateTime endDate;
        private string shortDescription = null;
        private string longDescription = null;
        private string conditions = null;
        private Image thumbnail = null;

        public Promotion()
        { }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public DateTime StartDate
        {
            get 
            {
                return startDate;
            }
            set
            {
                startDate = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
            }
        }

        public string ShortDescription
        {
            get
            {
                return shortDescription;
            }
            set
            {
                shortDescription = value;
            }
        }

        public string LongDescription
        {
            get
            {
                return longDescription;
            }
            set
            {
                longDescription = value;
            }
        }

        public string Conditions
        {
            get
            {
                return conditions;
            }
            set
            {
                conditions = value;
            }
        }

        /// <summary>
        /// Returns and stores the Image reference itself, so the promotion and the caller share one
        /// object.
        /// </summary>
        public Image Thumbnail
        {
            get
            {
                return thumbnail;
            }
            set
            {
                thumbnail = value;
            }
        }
    }

}
