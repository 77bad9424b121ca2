/*
 * Holds values as public auto-properties with no methods: leave dates, long identifiers and
 * counts, text fields, a byte array with a file name, and bool flags.
 */
using System;

namespace SeldaLio.Models
{
    public class LeaveModel
	{
		public byte[] ImageByteCode { get; set; }
		public string FileName { get; set; }
		public string AMPMText { get; set; }
		public string Short { get; set; }
		public string CoveringStaff { get; set; }
		public string Supervisor { get; set; }
		public string Status { get; set; }
		public long ID { get; set; }
		public long UserID { get; set; }
		public long LeaveType { get; set; }
		public long LeaveTypeID { get; set; }
		public long StaffName { get; set; }
		public long Building { get; set; }
        public string InvoiceURL { get; set; }
        public string MedicalUrl { get; set; }
        /// <summary>
        /// NoOfDays is a long, so a half-day count cannot be stored here; HalfDayBit and Halfbit
        /// are separate booleans that the class does not tie to it.
        /// </summary>
        public long NoOfDays { get; set; }
		public string LeaveReason { get; set; }
		public string RejectReason { get; set; }
		/// <summary>
		/// SDateOfLeave and EDateOfLeave are plain DateTime values with no ordering check, so an
		/// end date before the start date is accepted.
		/// </summary>
		public DateTime SDateOfLeave { get; set; }
		public DateTime EDateOfLeave { get; set; }
		/// <summary>
		/// The flags NoHalfbit, Halfbit and HalfDayBit are independent, as are ApproveGreen,
		/// ApproveRed and ApproveYellow, so any combination, including all true, can be set.
		/// </summary>
		public bool NoHalfbit { get; set; }
		public bool PDFVis { get; set; }
        public bool PaidBit { get; set; }
        public bool Halfbit { get; set; }
        public bool Rejectbit { get; set; }
        public string ApprovalStatus { get; set; }
        public string LeaveNotes { get; set; }
        public bool ApproveGreen { get; set; }
		public bool PhotoVis { get; set; }
		public bool PhotoNotVis { get; set; }
		public bool  HalfDayBit { get; set; }
		public bool ApproveRed { get; set; }
		public bool CancelImg { get; set; }
		public bool ApproveYellow { get; set; }
	}

}
