/*
 * A plain property holder with no logic; Date and VisitingDate are DateTime values, while Time is
 * a string that nothing here parses or checks.
 */
using System;

namespace SeldaLio.Models
{
	public class VisitorModel
	{
		public string Name { get; set; }
		public long ID { get; set; }
		public string Color { get; set; }
		public string Reason { get; set; }
		public long RequestBy { get; set; }
		public DateTime Date { get; set; }
		public string Time { get; set; }
		public DateTime VisitingDate { get; set; }
		public long NoOfPeople { get; set; }
	}
}
