/*
 * Links one item, identified by its id and a type string, to a tag list id and an array of tag
 * strings. The four-argument constructor assigns through the properties. The empty constructor
 * leaves 0 for the ids and null for the type and the array, and the array is stored without being
 * copied.
 */
namespace ElleVex.Content
{
    public class Tags
    {
        private int itemId = 0;
        private string[] tagList = null;
        private string itemType = null;
        private int tagListId = 0;
        
        public Tags()
        { }

        public Tags(int itemId, string itemType, int tagListId, string[] tagList)
        {
            this.ItemId = itemId;
            this.ItemType = itemType;
            this.TagListId = tagListId;
            this.TagList = tagList;
        }
        
        public string ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }

        public int TagListId
        {
            get { return tagListId; }
            set { tagListId = value; }
        }
        
        public string[] TagList
        {
            get { return tagList; }
            set { tagList = value; }
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }
    }

}
