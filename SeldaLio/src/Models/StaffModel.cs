/*
 * A plain property holder; StaffVis and NoStaffVis are independent booleans that both start false.
 */
namespace SeldaLio.Models
{
	public class StaffModel
	{
		public string Name { get; set; }
		public string Short { get; set; }
		public string PhoneNo { get; set; }
		public string PhotoURL { get; set; }
		public long ID { get; set; }
		public bool StaffVis { get; set; }
		public bool NoStaffVis { get; set; }
	}
}
