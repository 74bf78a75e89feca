/*
 * Wraps a list of categories that starts empty. GetAll returns that same list, so changes a caller
 * makes alter the repository.
 */
using System.Collections.Generic;

namespace ElleVex.Content
{
    public class OfferCategoryRepository
    {
        private List<OfferCategory> repository = null;

        public OfferCategoryRepository()
        {
            this.repository = new List<OfferCategory>();
        }

        public List<OfferCategory> GetAll()
        {
            return this.repository;
        }
    }

}
