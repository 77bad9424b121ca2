/*
 * A mutable data holder with public auto-properties and no behavior. It carries message text, user
 * and group identifiers, several numbered user-name and time slots, document and photo URLs, a
 * byte array with a file name, and bool flags. Nothing ties the numbered slots (UserName1 to
 * UserName5, Time1 to Time5) to each other or to a count, so any subset may be filled. Unset
 * DateTime members read as DateTime.MinValue.
 */
using System;

namespace SeldaLio.Models
{
	public class ChatModel
	{
		public long ID { get; set; }
		public string Messages { get; set; }
		public string Messages1 { get; set; }
		public long UserID { get; set; }
		public long GroupID { get; set; }
		public string GroupName { get; set; }
		public string UserName { get; set; }
		public string UserName1 { get; set; }
		public string UserName2 { get; set; }
		public string UserName3 { get; set; }
		public string UserName4 { get; set; }
		public string UserName5 { get; set; }
		public string Description { get; set; }
		public string PhotoUrl { get; set; }
		public string PhotoUrl1 { get; set; }
		public string PDFUrl { get; set; }
		public string ExcelURL { get; set; }
		public string PPTURL { get; set; }
		public string WordURL { get; set; }
		public bool JoinTextVis { get; set; }
		public bool NotJoinedTextVis { get; set; }
		public bool Joined { get; set; }
		public DateTime Time { get; set; }
		public DateTime Time1 { get; set; }
		public DateTime Time2 { get; set; }
		public DateTime Time3 { get; set; }
		public DateTime Time4 { get; set; }
		public DateTime Time5 { get; set; }
		/// <summary>
		/// SameUser and DiffUser, like the other paired flags below, are independent booleans that
		/// both start false; the class never sets one from the other.
		/// </summary>
		public bool SameUser { get; set; }
		public bool DiffUser { get; set; }
		

		public bool SameUserPhoto { get; set; }
		public bool DiffUserPhoto { get; set; }
		public bool SameUserDoc { get; set; }
		public bool DiffUserDoc { get; set; }
		public bool wordvis { get; set; }
		public bool pdfvis { get; set; }
		public byte[] ImageByteCode { get; set; }
		public string FileName { get; set; }
		public bool excelvis { get; set; }
		public bool pptvis { get; set; }
	}
}
