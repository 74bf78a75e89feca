/*
 * Describes one offer category: an id, a title, an image path, an image folder, a count and an
 * array of image strings. The three filled constructors take growing argument lists and each
 * assigns through the public properties. Anything an overload leaves out keeps the field's initial
 * value: 0 for id and count, and null for the strings and the array.
 */
using System.Diagnostics;

namespace ElleVex.Content
{
    public class OfferCategory
    {

        private int id = 0;

        private string title = null;

        private string imagePath = null;

        private string imageFolder = null;

        private string[] images;

        /// <summary>
        /// Only count is hidden from the debugger; the other fields show beside their properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int count = 0;

        public OfferCategory()
        { }

        /// <summary>
        /// Leaves Count at 0 and Images null.
        /// </summary>
        public OfferCategory(int id, string title, string imagePath,
            string imageFolder)
        {
            this.Id = id;
            this.Title = title;
            this.ImagePath = imagePath;
            this.ImageFolder = imageFolder;
        }

        public OfferCategory(int id, string title, string imagePath,
            string imageFolder, int count)
        {
            this.Id = id;
            this.Title = title;
            this.ImagePath = imagePath;
            this.ImageFolder = imageFolder;
            this.Count = count;
        }

        /// <summary>
        /// The images array is stored as given, not copied, so later changes the caller makes to it
        /// show through Images.
        /// </summary>
        public OfferCategory(int id, string title, string imagePath,
            string imageFolder, int count, string[] images)
        {
            this.Id = id;
            this.Title = title;
            this.ImagePath = imagePath;
            this.ImageFolder = imageFolder;
            this.Count = count;
            this.Images = images;
        }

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

        public string ImageFolder
        {
            get 
            { 
                return imageFolder; 
            }
            set
            {
                imageFolder = value;
            }
        }

        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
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

        public int Count
        {
            get { return count; }
            set { count = value; }
        }
    }

}
