/*
 * A plain property holder with no logic; ImageByteCode and FileName are set separately, and
 * nothing checks that one accompanies the other.
 */
namespace SeldaLio.Models
{
	public class SupportModel
	{
		public string Short { get; set; }
		public string Issue { get; set; }
		public long ID { get; set; }
		public long BuildingID { get; set; }
		public long CityID { get; set; }
		public long UserID { get; set; }
		public string Description { get; set; }
		public byte[] ImageByteCode { get; set; }
		public string FileName { get; set; }
	}
}
