/*
 * Holds one review as plain properties: id, title, text, reviewer name and location, and an
 * integer rating.
 */
namespace ElleVex.Content
{
    public class Review
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        private string added;
        /// <summary>
        /// Kept as a string, so no date parsing or formatting happens here; the source's format
        /// passes through unchanged.
        /// </summary>
        public string Added
        {
            get { return this.added; }
            set { this.added = value; }
        }

        private string title;
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        private string text;
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        private string reviewerName;
        public string ReviewerName
        {
            get { return this.reviewerName; }
            set { this.reviewerName = value; }
        }

        private string reviewerLocation;
        public string ReviewerLocation
        {
            get { return this.reviewerLocation; }
            set { this.reviewerLocation = value; }
        }

        /// <summary>
        /// No range is enforced here, so any int is accepted, including zero and negative values.
        /// </summary>
        private int rating;
        public int Rating
        {
            get { return this.rating; }
            set { this.rating = value; }
        }
    }
}
