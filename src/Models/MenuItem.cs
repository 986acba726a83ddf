using System;

namespace Ralviren.Models
{
    public class MenuItem
    {
        public string PageName { get; set; }

        /// <summary>
        /// The page the entry opens; null for Logout.
        /// </summary>
        public Type PageType { get; set; }
    }
}
