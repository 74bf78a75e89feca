/*
 * Holds one banner's data as plain properties: the owning Ellevex id, an item type and item id
 * pair, a target and an href, and an image id. The image is referenced by integer id rather than
 * by object, unlike Article's Thumbnail. Nothing is checked, so unset ints stay 0 and unset
 * strings stay null.
 */
namespace ElleVex.Content
{
	public class Banner
	{
		private int id;
		/// <summary>
		/// Holds the Id of the Ellevex this banner belongs to.
		/// </summary>
		private int ellevexId;
		private string itemType;
		private int itemId;
		private string target;
		private string href;
		private int imageId;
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
		public int EllevexId
		{
			get
			{
				return this.ellevexId;
			}
			set
			{
				this.ellevexId = value;
			}
		}
		public string ItemType
		{
			get
			{
				return this.itemType;
			}
			set
			{
				this.itemType = value;
			}
		}
		public int ItemId
		{
			get
			{
				return this.itemId;
			}
			set
			{
				this.itemId = value;
			}
		}
		public string Target
		{
			get
			{
				return this.target;
			}
			set
			{
				this.target = value;
			}
		}
		public string Href
		{
			get
			{
				return this.href;
			}
			set
			{
				this.href = value;
			}
		}
		public int ImageId
		{
			get
			{
				return this.imageId;
			}
			set
			{
				this.imageId = value;
			}
		}
	}
}
