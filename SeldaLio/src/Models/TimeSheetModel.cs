/*
 * Stores values as public auto-properties with no methods. It combines start and end DateTime
 * values, float hour counts, TimeSpan departure and return times, text fields and independent bool
 * flags.
 */
using System;

namespace SeldaLio.Models
{
	public class TimeSheetModel
	{
		public string Name { get; set; }
		public string Floor { get; set; }
		public string Comments { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public string Task { get; set; }
		public long ID { get; set; }
		/// <summary>
		/// NoOfHours and NoOfHrs are two separate floats, and NoOfHrstext is a string, and none of
		/// them is computed from StartTime and EndTime. For example, 09:00 to 17:30 leaves all
		/// three at their defaults (0, 0 and null) until a caller sets them.
		/// </summary>
		public float NoOfHours { get; set; }
		public float NoOfHrs { get; set; }
		public string Supervisor { get; set; }
		public string NewDate { get; set; }
		public string ProjectName { get; set; }
		public string TransportationType { get; set; }
		public TimeSpan TimeOfDeparture { get; set; }
		public TimeSpan TimeOfReturn { get; set; }
		public long UserID { get; set; }
		public string color { get; set; }
		public string ApproveStatus { get; set; }
		public string NoOfHrstext { get; set; }
		public bool NotesVis { get; set; }
		public bool HoldVis { get; set; }
		public bool ApproveRed { get; set; }
		public bool ApproveYellow { get; set; }
		public bool ApproveGreen { get; set; }
		public bool ClaimNotesVis { get; set; }

		public string Project { get; set; }
		public string Destination { get; set; }
		public string Purpose { get; set; }
		public string ContactPerson { get; set; }
		public string ContactPhNo { get; set; }

		public string AssignedToInternal { get; set; }
		public string InternalPhoneNo { get; set; }

		public string Notes { get; set; }
		public string ClaimNotes { get; set; }
		public string ReplayNotes { get; set; }

		/// <summary>
		/// Date is a string, while Date1 is a DateTime, and nothing here keeps the two in step.
		/// </summary>
		public string Date { get; set; }
		public DateTime Date1 { get; set; }
	}
}
