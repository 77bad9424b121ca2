/*
 * A plain property container with no methods. It holds strings for amount, mileage, payment type
 * and comments, long identifiers, two DateTime values, a string Date, and a byte array with its
 * file name. Unset strings and the array stay null, and unset longs stay 0.
 */
using System;

namespace SeldaLio.Models
{
    public class ExpenseRequestModel
    {
        public string ExpencesName { get; set; }
        public string ProjectName { get; set; }
        public string OverTime { get; set; }
        public string ApprovalStatus { get; set; }
        public long StatusID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate{get;set;}
        public string Date { get; set; }
        public string Supervisor { get; set; }
        public string Currency { get; set; }
        public string Name { get; set; }
        public long ExpenceType { get; set; }
        public long UserID { get; set; }
        public string Project { get; set; }
        public string ExpenceLocation { get; set; }
        /// <summary>
        /// ImageByteCode and FileName are independent; nothing checks that a name accompanies the
        /// bytes or that the array is non-empty.
        /// </summary>
        public byte[] ImageByteCode { get; set; }
        public string ExpenceAmount { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// PaymentType is a string here, while BarrowLocatorModel holds a nullable long under the
        /// same name.
        /// </summary>
        public string PaymentType { get; set; }
        
        public string Comments { get; set; }
        public string Mileage { get; set; }

        public long ID { get; set; }
		public string Name1 { get; set; }
		public string Name2 { get; set; }
	}
}
