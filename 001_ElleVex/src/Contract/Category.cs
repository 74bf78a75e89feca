/*
 * Holds a main category and a subcategory, each as a name and an id. All four values, ids
 * included, are strings, so ids compare as text, and each property stores its value with no
 * checks.
 */
namespace ElleVex.Contract
{
    public class Category
    {
        /// <summary>
        /// Every field starts null until its setter runs.
        /// </summary>
        private string mainCategory;
        private string mainCategoryId;
        private string subCategory;
        private string subCategoryId;

        public Category()
        {}

        public string MainCategory
        {
            get
            {
                return mainCategory;
            }
            set
            {
                mainCategory = value;
            }
        }
        
        public string MainCategoryId
        {
            get
            {
                return mainCategoryId;
            }
            set
            {
                mainCategoryId = value;
            }
        }
        
        public string SubCategory
        {
            get
            {
                return subCategory;
            }
            set
            {
                subCategory = value;
            }
        }
        
        public string SubCategoryId
        {
            get
            {
                return subCategoryId;
            }
            set
            {
                subCategoryId = value;
            }
        }
    }

}
