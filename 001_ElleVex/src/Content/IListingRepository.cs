/*
 * Contract for storing Listing objects: list all, get by integer id, add or insert, edit, and
 * delete by id.
 */
using System.Collections.Generic;

namespace ElleVex.Content
{
    interface IListingRepository
    {
        void Add(Listing listing);
        IEnumerable<Listing> GetListings();
        Listing GetListingByID(int id);
        void InsertListing(Listing listing);
        void DeleteListing(int id);
        void EditListing(Listing listing);
    }
}
