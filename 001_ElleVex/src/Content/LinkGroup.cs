/*
 * Bundles a list of Link objects with display settings (title, position, icon offsets, colors,
 * layout) and an optional hard link. LinkCount is stored separately and not computed from Links.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class LinkGroup
    {
        public LinkGroup() {}

        public int Id {get; set;}
        public int EllevexId {get;set;}
        [Required]
        public string GroupTitle {get;set;}
        /// <summary>
        /// Required fails only on null, so on these non-nullable ints the default 0 passes
        /// validation.
        /// </summary>
        [Required]
        public int GroupPosition {get;set;}
        [Required]
        public int IconX {get;set;}
        [Required]
        public int IconY {get;set;}
        [Required]
        public string GroupPrimaryColor {get; set;}
        public bool GroupDefaultState {get;set;}
        public string GroupTextColor {get; set;}
        public int GroupLayout {get;set;}
        public List<Link> Links {get;set;}
        public int LinkCount {get;set;}
        public bool IsHardLink {get;set;}
        public string HardLink {get;set;}

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "content")]
        public bool ShouldSerializeHardLink()
        {
            return IsHardLink;
        }
    }
}
