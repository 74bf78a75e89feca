/*
 * Internal data holder pairing a numeric Id with a Title, with no behavior beyond default
 * accessors.
 */
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class Coupon
    {
        public Coupon() {}

        public int Id {get; set;}
        public string Title {get;set;}
    }
}
