/*
 * Plain record of a link: three ids, an ItemType string and the Href, Target and Title values. All
 * are auto-properties, so ints start at 0 and strings at null.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ExternalLink
    {
        public ExternalLink() {}

        public int Id {get; set;}
        public int EllevexId {get; set;}
        public int ItemId {get; set;}
        public string ItemType {get; set;}
        public string Href {get;set;}
        public string Target {get;set;}
        public string Title {get;set;}
    }
}
