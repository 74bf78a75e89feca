/*
 * Holds one link record: an integer id, the address text, a title, a description, and who created
 * it and when. Each public property reads and writes its own private field with no checks, so
 * nulls and any DateTime pass through unchanged. The class is internal, so only code in the same
 * assembly can use it.
 */
using System;
using System.Diagnostics;

namespace ElleVex.Content
{
    internal class Item
    {
        /// <summary>
        /// The backing fields are hidden from the debugger, so each value shows once, under its
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int urlId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string title;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime createdAt;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;

        public Item()
        {}

        public int UrlId
        {
            get { return urlId; }
            set { urlId = value; }
        }
        
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        
        public DateTime CreatedAt
        {
            get { return createdAt; }
            set { createdAt = value; }
        }
        
        public string CreatedBy
        {
            get { return createdBy; }
            set { createdBy = value; }
        }
    }
}
