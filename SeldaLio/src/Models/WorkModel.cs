/*
 * Holds values as public auto-properties with no logic. Times appear twice: as the strings
 * StartTime and EndTime, and as the DateTime values StartTime1 and EndTime1. The class does not
 * convert between the two forms or keep them in step, so each form must be set on its own.
 */
using System;

namespace SeldaLio.Models
{
	public class WorkModel
	{
		public long ID { get; set; }
		public string Short { get; set; }
		public long WorkSpaceMasterID { get; set; }
		public long WorkStationID { get; set; }
		public long RaisedBy { get; set; }
		public long BuildingID { get; set; }
		public long FloorID { get; set; }
		public string Details { get; set; }
		public string TakenLeavesMsg { get; set; }
		/// <summary>
		/// TakenLeaves, BalanceLeaves and LeavesPerMonth, and the three Chaild values, are
		/// independent floats. The class derives no balance from the others, so ChaildTotal 12 and
		/// ChaildTaken 4.5 leave ChaildBalance at 0 until a caller assigns 7.5.
		/// </summary>
		public float TakenLeaves { get; set; }
		public float BalanceLeaves { get; set; }
		public float LeavesPerMonth { get; set; }
        public float ChaildTotal { get; set; }
        public float ChaildTaken { get; set; }
        public float ChaildBalance { get; set; }
        public long Unit { get; set; }

		public string AMPMText { get; set; }
		public string CoveringStaff { get; set; }
		public string Name { get; set; }
		public string MobileNumber { get; set; }
		public string Request { get; set; }
		public string Company { get; set; }
		public string Facilities { get; set; }
		public string BuildingName { get; set; }
		public string ApprovedStatus { get; set; }
		public string WorkSpaceID { get; set; }
		public string WorkStationName { get; set; }
		/// <summary>
		/// ImageByteCode, FileName and the Image string are separate members, and nothing links the
		/// bytes to either text value.
		/// </summary>
		public byte[] ImageByteCode { get; set; }
		public string FileName { get; set; }
		public string StartDate { get; set; }
		public string StartTime { get; set; }
 		public DateTime StartTime1 { get; set; }
		public string EndDate { get; set; }
		public string EndTime { get; set; }
		public DateTime EndTime1 { get; set; }
		public bool HalfDayBit { get; set; }
		public string ModifiedBy { get; set; }
		public string Image { get; set; }
		public DateTime ModifiedDate { get; set; }


		public long Building { get; set; }
		public long StaffName { get; set; }
		public DateTime SDateOfLeave { get; set; }
		public DateTime EDateOfLeave { get; set; }
		/// <summary>
		/// NoOfDays is a long here, unlike the float in BarrowLocatorModel, so a half-day count
		/// such as 0.5 cannot be held; HalfDayBit is a separate flag.
		/// </summary>
		public long NoOfDays { get; set; }
		public string LeaveReason { get; set; }
		public long LeaveType { get; set; }
		public bool PaidBit { get; set; }
		public string Supervisor { get; set; }
	}
}
