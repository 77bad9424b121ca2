/*
 * Holds one request record as plain auto-properties with no logic, checks or defaults beyond the
 * language's own, so every rule about which fields are filled and how they agree lies with the
 * code that sets and reads them.
 */
namespace SeldaLio.Models
{
    public class WorkplaceRequestModel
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
        /// Leave counts are float, so fractional amounts such as 0.5 fit; no property here derives
        /// BalanceLeaves from the others.
        /// </summary>
        public float TakenLeaves { get; set; }

        public float BalanceLeaves { get; set; }

        public float LeavesPerMonth { get; set; }

        /// <summary>
        /// The Chaild figures are three separately settable values; nothing here ties ChaildBalance
        /// to ChaildTotal minus ChaildTaken.
        /// </summary>
        public float ChaildTotal { get; set; }

        public float ChaildTaken { get; set; }

        public float ChaildBalance { get; set; }

        public string Unit { get; set; }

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
        /// Holds raw bytes apart from the string Image property; setting one does not change the
        /// other.
        /// </summary>
        public byte[] ImageByteCode { get; set; }

        public string FileName { get; set; }

        public System.DateTime StartDate { get; set; }

        /// <summary>
        /// StartTime is a TimeSpan while StartTime1 is a full DateTime; each is stored on its own
        /// and not kept in step.
        /// </summary>
        public System.TimeSpan StartTime { get; set; }

        public System.DateTime StartTime1 { get; set; }

        public System.DateTime EndDate { get; set; }

        public System.TimeSpan EndTime { get; set; }

        public System.DateTime EndTime1 { get; set; }

        public bool HalfDayBit { get; set; }

        public string ModifiedBy { get; set; }

        public string Image { get; set; }

        public System.DateTime ModifiedDate { get; set; }

        public long Building { get; set; }
        public long StaffName { get; set; }
        public System.DateTime SDateOfLeave { get; set; }

        public System.DateTime EDateOfLeave { get; set; }

        /// <summary>
        /// NoOfDays is stored as given, not computed from SDateOfLeave and EDateOfLeave.
        /// </summary>
        public long NoOfDays { get; set; }

        public string LeaveReason { get; set; }

        public long LeaveType { get; set; }

        public bool PaidBit { get; set; }

        public string Supervisor { get; set; }
    }
}
