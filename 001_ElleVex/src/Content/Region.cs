/*
 * Pairs a region Id with a ZipId that may be null.
 */
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Region
    {
        public Region() {}

        public int Id {get; set;}
        public int? ZipId {get; set;}
    }
}
