/*
 * Holds one full article: id, title, body text, a thumbnail Image and a Gallery, all as unchecked
 * get/set properties. ArticleAbstract is the lighter form that ArticleCategory lists, carrying
 * only id, title and a friendly URL.
 */
namespace ElleVex.Content
{
	public class Article
	{
		private int id;
		private string title;
		private string content;
		private Image thumbnail;
		private Gallery gallery;
		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}
		public string Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}
		public Image Thumbnail
		{
			get
			{
				return this.thumbnail;
			}
			set
			{
				this.thumbnail = value;
			}
		}
		public Gallery Gallery
		{
			get
			{
				return this.gallery;
			}
			set
			{
				this.gallery = value;
			}
		}
	}
}
