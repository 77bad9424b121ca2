/*
 * Stores values as public auto-properties with no logic, mixing plain and nullable numeric and
 * bool members. Nullable members start as null, so an absent value such as FloorID or Pay differs
 * from 0 or false. The plain long members, such as TotalAmount, TotalPrice, Price and
 * AdditionalCharge, start at 0 and cannot express absence.
 */
using System;

namespace SeldaLio.Models
{
	public class HallModel
	{
		public long BuildingID { get; set; }
		public long ID { get; set; }
		public long HID { get; set; }
		public string HallName { get; set; }
		public string Short { get; set; }
		public long? FloorID { get; set; }
		public string Unit { get; set; }
		public long? HallUser { get; set; }
		public string ClientName { get; set; }
		public string PhoneNo { get; set; }
		public string Date { get; set; }
		public string StartTime { get; set; }
		public string EndTime { get; set; }
		public string PhoneNum { get; set; }
		public long? NoofPeople { get; set; }
		public string TypeOfParty { get; set; }
		public string AddFacility { get; set; }
		public long? PaymentMode { get; set; }
		public string NameOnCard { get; set; }
		public string CardNumber { get; set; }
		public long? Validity { get; set; }
		public long? CardTypeID { get; set; }
		/// <summary>
		/// The class does not compute TotalAmount from NoOfDays, PerDayAmount and AdditionalAmount.
		/// For example, 3 days at 100.5 plus 20 still leaves TotalAmount at 0 unless a caller sets
		/// it. The amounts are float? while TotalAmount is long, so storing such a sum there needs
		/// an explicit conversion.
		/// </summary>
		public long? NoOfDays { get; set; }
		public float? PerDayAmount { get; set; }
		public float? AdditionalAmount { get; set; }
		public long TotalAmount { get; set; }
		public bool? Pay { get; set; }
		public long? HallID { get; set; }
		public bool? Confirmation { get; set; }
		public bool? Hidden { get; set; }
		public string ModifiedBy { get; set; }
		public DateTime? ModifiedDate { get; set; }
		public long? HallBuildingID { get; set; }
		public long? TenantID { get; set; }
		public long TotalPrice { get; set; }
		public float? WithheldAmount { get; set; }
		public string RefundMode { get; set; }
		public string ReReasonForCancellation { get; set; }
		public float? CancelTotalAmount { get; set; }

		
		/// <summary>
		/// Confirm is a plain bool, separate from the nullable Confirmation above, and the class
		/// keeps no link between them.
		/// </summary>
		public bool Confirm { get; set; }
		public string Capacity { get; set; }
		public long Price { get; set; }
		public string ContactName { get; set; }
		public string ContactPhoneNo { get; set; }
		public string Description { get; set; }
		public string Location { get; set; }
		public long AdditionalCharge { get; set; }
		public string Notes { get; set; }
	}
}
