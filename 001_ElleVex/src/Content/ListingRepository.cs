/*
 * Keeps listings in an in-memory List<Listing> created by the constructor. Add appends without
 * checks, so duplicates and null are kept, and GetListings returns that same list rather than a
 * copy.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    public class ListingRepository : IListingRepository
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public ListingRepository()
        {
            Listings = new List<Listing>();
        }

        List<Listing> Listings;

        public void Add(Listing listing)
        {
            Listings.Add(listing);
        }

        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public IEnumerable<Listing> GetListings()
        {
            // Later Add calls show up in earlier results, and adding during an enumeration makes
            // List<T> throw InvalidOperationException.
            return Listings;
        }
    }
}
