/*
 * Holds one event's text, start date, place and links; Image picks a picture link out of that
 * list.
 */
using System;
using System.Collections.Generic;

namespace Ellevex.Core.Models
{
    public class Event
    {
        public Event()
        {
            Links = new List<string>();
        }

        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime startDate { get; set; }
        public string Location { get; set; }
        public List<string> Links { get; set; }
        public string Image
        {
            get
            {
                // Needs at least three links and returns the second. With four links it returns
                // Links[1]; with two it returns an empty string.
                if (Links.Count > 2)
                {
                    return Links[1];
                }
                return string.Empty;
            }
        }
    }
}
