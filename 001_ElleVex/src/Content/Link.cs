/*
 * Data holder for one link entry: title, type, icon with its X/Y offsets, href, background color,
 * language and group ids, and SortKey and Position. Ints default to 0 and strings to null.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Link
    {
        public Link() {}

        public int Id {get; set;}
        public string Title {get;set;}
        public string Type {get;set;}
        public string Icon {get;set;}
        public int SortKey {get;set;}
        public string Position {get;set;}
        public int LanguageId {get;set;}
        public string Href {get;set;}
        public string BackgroundColor {get;set;}
        public int LinkIconX {get;set;}
        public int LinkIconY {get;set;}
        public int GroupId {get;set;}
    }
}
