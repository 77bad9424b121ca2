/*
 * A plain holder of public auto-properties with no logic: text fields, a long ID and UserID, a
 * DateTime Date, TimeSpan departure and return times, and independent bool flags.
 */
using System;

namespace SeldaLio.Models
{
	public class LocatorModel
	{
		public string Name { get; set; }
		public string ExpenseTypeText { get; set; }
		public long ID { get; set; }
		public string Supervisor { get; set; }
		public string ProjectName { get; set; }
		public string TransportationType { get; set; }
		/// <summary>
		/// These TimeSpan members are non-nullable, so an unset time reads as TimeSpan.Zero, the
		/// same value as midnight. BarrowLocatorModel uses nullable TimeSpan for the same names,
		/// which starts as null instead.
		/// </summary>
		public TimeSpan TimeOfDeparture { get; set; }
		public TimeSpan TimeOfReturn { get; set; }
		public long UserID { get; set; }
		public string color { get; set; }
		public string ApproveStatus { get; set; }
		public bool NotesVis { get; set; }
		public bool HoldVis { get; set; }
		public bool ApproveRed { get; set; }
		public bool ApproveYellow { get; set; }
		public bool ApproveGreen { get; set; }
		public bool ClaimNotesVis { get; set; }

		public string Project { get; set;}
		public string Destination { get; set; }
		public string Purpose { get; set; }
		public string ContactPerson { get; set; }
		public string ContactPhNo { get; set; }

		public string AssignedToInternal { get; set; }
		public string InternalPhoneNo { get; set; }

		public string Notes { get; set; }
		public string ClaimNotes { get; set; }
		public string ReplayNotes { get; set; }
		public DateTime Date { get; set; }
	}
}
