/*
 * Holds expense row values as public auto-properties with no logic: a string amount, location,
 * name and URLs, a DateTime date, a long ID, and independent bool flags that all start false.
 */
using System;

namespace SeldaLio.Models
{
	public class ExpenseModel
	{
		public bool ExcelVis { get; set; }
		public bool ImageVis { get; set; }
		public bool PDFVis { get; set; }
		public bool UnitVis { get; set; }
		public bool ListVis { get; set; }
		public bool NotesVis { get; set; }
		public bool NonExcelVis { get; set; }
		public string InvoiceURL { get; set; }
		public string DocType { get; set; }
		public string ExcelURL { get; set; }
		public string ApprovalStatus { get; set; }
		public string Mileage { get; set; }

		public bool ApproveGreen { get; set; }
		public bool ApproveRed { get; set; }
		public bool CancelImg { get; set; }
		public bool ApproveYellow { get; set; }
		/// <summary>
		/// Date is a non-nullable DateTime, so an unset value is DateTime.MinValue rather than
		/// null.
		/// </summary>
		public DateTime Date { get; set; }
		public string ExpenceAmount { get; set; }
		public string ExpenceLocation { get; set; }
		public string ExpencesName { get; set; }
		public long ID { get; set; }
	}
}
