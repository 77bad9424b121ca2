/*
 * Holds values as public auto-properties with no logic. Date and ModifiedDate are non-nullable
 * DateTime values, so unset ones read as DateTime.MinValue, and the long identifiers start at 0.
 */
using System;

namespace SeldaLio.Models
{
	public class NotificationModel
	{
		public long ID { get; set; }
		public long UserID { get; set; }
		public long VendorID { get; set; }
		public long NotificationTypeID { get; set; }
		public DateTime Date { get; set; }
		public string Event { get; set; }
		public string FromUser { get; set; }
		public string ToUser { get; set; }
		public string Message { get; set; }
		public string Photo { get; set; }
		public string Building { get; set; }
		public DateTime ModifiedDate { get; set; }
		public string ModifiedBy { get; set; }
		public string NotificationType { get; set; }
	}
}
