/*
 * Adds no members, so it carries Offer's properties and validation attributes unchanged.
 */
namespace ElleVex.Content
{
    public class OfferViewModel: Offer
    {
        
        public OfferViewModel()
        { }

    }

}
