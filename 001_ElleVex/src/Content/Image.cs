/*
 * Image metadata, covering ids, dimensions, title, type and path prefix, whose Url getter builds a
 * link from those values. GetDefaultImage returns a 512x512 placeholder with Id 0 and no Prefix,
 * which Url maps to the fixed image-0 address.
 */
using System.Diagnostics.CodeAnalysis;

namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Image
    {
        private int id;
        private int listingId;
        private int height;
        private int width;
        private string title;
        private string type;
        private string prefix;
        private string url;
		
		public Image()
		{
		
		}
		
		public static Image GetDefaultImage()
		{
			return new Image {
				Id = 0,
				Height = 512,
				Width = 512,
				Type = "image/png",
				Title = "Default"
			};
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

		public int Height 
		{
			get { return height; }
			set { height = value; }
		}

		public int Width 
		{
			get { return width; }
			set { width = value; }
		}
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }
        public string Url
        {
            get 
            {
                // Branches are tested in order, so Prefix "API" wins even when Id is 0. For
                // example, Id 7 and ListingId 3 give .../api/Image/7/?listingId=3.
                if (Prefix == "API")
                    return string.Format("http://api.directory.example/api/Image/{0}/?listingId={1}", Id, ListingId);
                else if (Id == 0)
                    return "http://api.directory.example/api/Image/0";
                else
                    return string.Format("http://media.directory.example/custom/domain_1/image_files/{0}photo_{1}.{2}", Prefix, Id, Type.ToLower());
            }
            set
            {
                url = value;
            }
        }
	}
}
