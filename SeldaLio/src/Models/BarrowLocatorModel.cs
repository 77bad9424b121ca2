/*
 * A mutable bag of public auto-properties with no constructor, methods or validation, so every
 * value is whatever a caller or a serializer assigns. It mixes long identifiers and meter
 * readings, text fields, DateTime and nullable TimeSpan values, a byte array with a file name, a
 * Xamarin.Forms ImageSource and many bool flags. Unset members keep their defaults: zero for long
 * and float, false for bool, null for strings, arrays, ImageSource and nullable types, and
 * DateTime.MinValue for DateTime. Because of the ImageSource member, the type depends on
 * Xamarin.Forms and not only on System.
 */
using System;
using Xamarin.Forms;

namespace SeldaLio.Models
{
	public class BarrowLocatorModel
	{
		public long ID { get; set; }
		public long UserID { get; set; }
		public long LeaveTypeID { get; set; }
		public long ExpenceID { get; set; }
		public long StatusID { get; set; }
		/// <summary>
		/// The four meter readings are separate long values, and the class neither orders them nor
		/// derives Mileage from them. For example, StartMeterReading 1200 and EndMeterReading 1250
		/// leave the string Mileage null until a caller sets it.
		/// </summary>
		public long StartMeterReading { get; set; }
		public long EndMeterReading { get; set; }
		public long ReturnMeterReading { get; set; }
		public long DropMeterReading { get; set; }
		public string BuildingName { get; set; }
		public string color { get; set; }
		public string ReturnMeterAddress { get; set; }
		public string ExpenceCode { get; set; }
		public string OverTime { get; set; }
		
		public string ExpenseTypeText { get; set; }
		public long Accepted { get; set; }
		public string Mileage { get; set; }
		public string Comments { get; set; }
		public string StartMeterAddress { get; set; }
		public string EndMeterAddress { get; set; }
		public string BarrowerName { get; set; }
		public string ExpencesName { get; set; }
		public long EquipmentType { get; set; }
		public string EquipmentName { get; set; }
		public string Currency { get; set; }
		/// <summary>
		/// The five DateTime members are non-nullable, so an unset one reads as 0001-01-01 00:00:00
		/// rather than null, and a caller that needs to detect "no date" has to compare against
		/// default(DateTime).
		/// </summary>
		public DateTime StartDate { get; set; }
		public DateTime ReturnDate { get; set; }
		public DateTime EndDate { get; set; }
		public DateTime ModifiedDate { get; set; }
		public DateTime MobDate { get; set; }
		public string Supervisor { get; set; }
		public string TransportationType { get; set; }
		public string Notes { get; set; }
		public string ReasonForTrip { get; set; }
		public string VehicleModel { get; set; }
		public string PlateNo { get; set; }
		public string RaisedByName { get; set; }
		public string RaisedBy { get; set; }
		public string ReplayNotes { get; set; }
		public string Status { get; set; }
		public string Short { get; set; }
		public string RejectReason { get; set; }
		/// <summary>
		/// Date is text and has no type link to the DateTime members above; nothing here keeps it
		/// in step with StartDate or any other date.
		/// </summary>
		public string Date { get; set; }

		public long VisitType { get; set; }
		public string Name { get; set; }
		public string MeetingPerson { get; set; }
		public string MeetingPersonPhone { get; set; }
		public string Address { get; set; }
		public string DropMeterAddress { get; set; }
		public string ReasonForVisit { get; set; }
		public string Project { get; set; }
		public string Destination { get; set; }
		public string Purpose { get; set; }
		public string ContactPerson { get; set; }
		public string ContactPhNo { get; set; }
		/// <summary>
		/// This holds a Xamarin.Forms image source object, not raw data; ImageByteCode below is a
		/// separate byte array, and nothing links the two.
		/// </summary>
		public ImageSource SharePhoto { get; set; }
		public string TypeOfTripNotes { get; set; }
		
		public string ApproveStatus { get; set; }
		/// <summary>
		/// Unlike the DateTime members, these TimeSpan values are nullable and start as null, so an
		/// unset departure or return time can be told apart from midnight (TimeSpan.Zero).
		/// </summary>
		public TimeSpan? TimeOfDeparture { get; set; }
		public TimeSpan? TimeOfReturn { get; set; }
		public long ExpenceType { get; set; }
		public string ExpenceLocation { get; set; }
		/// <summary>
		/// ExpenceAmount is a string, so any numeric handling or parsing of the amount happens
		/// outside this class.
		/// </summary>
		public string ExpenceAmount { get; set; }
		/// <summary>
		/// PaymentType is a nullable long, while ExpenceType above is a plain long that starts at
		/// 0.
		/// </summary>
		public long? PaymentType { get; set; }
		public string ApprovalStatus { get; set; }
		public string InvoiceURL { get; set; }
		public string ExcelURL { get; set; }
		public byte[] ImageByteCode { get; set; }
		public string FileName { get; set; }
		/// <summary>
		/// The bool flags from here down are independent. Nothing keeps pairs such as NoHalfbit and
		/// Halfbit, or ApproveGreen, ApproveRed and ApproveYellow, mutually exclusive, so a caller
		/// must set each flag it relies on.
		/// </summary>
		public bool Rejectbit { get; set; }
		public bool HalfDayBit { get; set; }
		public bool ApproveGreen { get; set; }
		public bool ApproveRed { get; set; }
		public bool CancelImg { get; set; }
		public bool ApproveYellow { get; set; }
		public bool NonExcelVis { get; set; }
		public bool NoHalfbit { get; set; }
		public bool Halfbit { get; set; }
		public bool ClaimNotesVis { get; set; }
		public bool HoldVis { get; set; }
		public bool NorNotesVis { get; set; }
		public bool ReturnVis { get; set; }
		public bool OneWayVis { get; set; }
		public bool TwoWayVis { get; set; }

		public long Building { get; set; }
		public long StaffName { get; set; }
		public DateTime SDateOfLeave { get; set; }
		public DateTime EDateOfLeave { get; set; }
		/// <summary>
		/// NoOfDays is a float here, so fractional counts such as 0.5 fit; LeaveModel and WorkModel
		/// use long for the same name.
		/// </summary>
		public float NoOfDays { get; set; }
		public string LeaveReason { get; set; }
		public string ClaimNotes { get; set; }
		public long LeaveType { get; set; }
		public bool ExcelVis { get; set; }


		public bool ListVis { get; set; }
		public bool NotesVis { get; set; }
		
		public string LeaveNotes { get; set; }

		/// <summary>
		/// AssignType is a plain long with no range check, and it does not set the vendor and
		/// internal name and phone flags below.
		/// </summary>
		public long AssignType { get; set; }
		public bool NameVendor { get; set; }
		public bool PhoneVendor { get; set; }
		public bool InternalName { get; set; }
		public bool InternalPhone { get; set; }
		public string AssignedToInternal { get; set; }
		public string InternalPhoneNo { get; set; }

		public string AssignedToVendor { get; set; }
		public string VendorPhoneNo { get; set; }
		public string PhoneNo { get; set; }

		public bool NeedVehicle { get; set; }
		public bool HideAccept { get; set; }
		public bool showAccept { get; set; }
		public bool CompleteVis { get; set; }
		public bool TypeOfTrip { get; set; }
		public bool TwoWayAccVis { get; set; }
		public bool TwoWayAccAccVis { get; set; }
		public bool TwoWayDropVis { get; set; }
		public bool TwoWayDropCapVis { get; set; }
		public bool TwoWayReturnVis { get; set; }
		public bool TwoWayReturnCapVis { get; set; }
		public bool TwoWayEndVis { get; set; }
		public bool NotAppVis { get; set; }
		public bool AppVis { get; set; }
		public bool RejAppVis { get; set; }
	}
}
