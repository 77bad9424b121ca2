/*
 * Plain data holder for an announcement's text fields, attachment and dates, with no validation.
 */
using System;

namespace SeldaLio.Models
{
    public class AnnouncementModel
    {
        public string Name { set; get; }
        public string Description { set; get; }
        public string Reason { set; get; }
        public string Attachment { set; get; }
        /// <summary>
        /// Nothing here keeps this string in step with DateTime; each is set separately.
        /// </summary>
        public string ANNDateTime { set; get; }
        public DateTime DateTime { set; get; }

    }
}
