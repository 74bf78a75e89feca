/*
 * Carries a reduced article (id, title and friendly URL) as the element type of
 * ArticleCategory.Articles. It holds no body text and no images.
 */
namespace ElleVex.Content
{
	public class ArticleAbstract
	{
		private int id;

		private string title;

		private string friendlyUrl;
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
		public string FriendlyUrl
		{
			get
			{
				return this.friendlyUrl;
			}
			set
			{
				this.friendlyUrl = value;
			}
		}
	}
}
