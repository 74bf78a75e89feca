/*
 * Groups ArticleAbstract entries under a category id and title. Articles starts as null, not as an
 * empty list, so callers must assign a list before adding entries.
 */
using System.Collections.Generic;

namespace ElleVex.Content
{
	public class ArticleCategory
	{
		private int id;
		private string title;
		private List<ArticleAbstract> articles;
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
		public List<ArticleAbstract> Articles
		{
			get
			{
				return this.articles;
			}
			set
			{
				this.articles = value;
			}
		}
	}
}
