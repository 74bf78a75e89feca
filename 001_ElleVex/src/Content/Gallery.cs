/*
 * Pairs a gallery Id with a list of Image objects through backing fields. The constructor leaves
 * Images null, so callers must assign a list before adding to it or enumerating it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Gallery
    {
        private int id;
        private List<Image> images;

        public Gallery() {}

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public List<Image> Images
        {
            get { return this.images; }
            set { this.images = value; }
        }
    }
}
