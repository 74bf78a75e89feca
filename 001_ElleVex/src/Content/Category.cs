/*
 * Describes a category node that can hold a top banner and a list of child categories, which lets
 * categories nest into a tree. Its ShouldSerialize methods follow the XmlSerializer convention and
 * leave out the child list and the banner when they are null.
 */
using System.Collections.Generic;

namespace ElleVex.Content
{
	public class Category
	{
		private int id;
		private string title;
		private Banner topBanner;
		private List<Category> categorys;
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
		public Banner TopBanner
		{
			get
			{
				return this.topBanner;
			}
			set
			{
				this.topBanner = value;
			}
		}
		public List<Category> Categorys
		{
			get
			{
				return this.categorys;
			}
			set
			{
				this.categorys = value;
			}
		}
		/// <summary>
		/// Only null suppresses the element, so an empty but non-null list is still written.
		/// </summary>
		public bool ShouldSerializeCategorys()
		{
			return this.Categorys != null;
		}
		public bool ShouldSerializeTopBanner()
		{
			return this.TopBanner != null;
		}
	}
}
