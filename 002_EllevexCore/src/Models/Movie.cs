/*
 * Holds one cinema feed entry as settable properties; the constructor starts Links as an empty
 * list rather than null, so it can be added to until something assigns another value.
 */
using System;
using System.Collections.Generic;

namespace Ellevex.Core.Models
{
    /// <summary>One entry of the cinema feed.</summary>
    public class Movie
    {
        public Movie()
        {
            Links = new List<string>();
        }

        public string Title { get; set; }
        public string Cinema { get; set; }
        public string Content { get; set; }
        public int MovieId { get; set; }
        public int CinemaId { get; set; }
        public string Length { get; set; }
        public string FSK { get; set; }
        public string Location { get; set; }
        public string Genre { get; set; }
        public DateTime startDate { get; set; }
        public List<string> Links { get; set; }
    }
}
