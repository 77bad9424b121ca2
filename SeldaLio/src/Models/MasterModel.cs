/*
 * Holds values as public auto-properties, and its only behavior is ToString returning Name. Two
 * properties carry System.Text.Json's JsonIgnore attribute, so that serializer skips them on both
 * read and write, and they hold only what code assigns directly. Most dates and times are strings,
 * so no parsing or format checking happens here, while ExpenceAmount is a long and NoOfDays a
 * float.
 */
namespace SeldaLio.Models
{
	public class MasterModel
	{
		public long ID { get; set; }
        /// <summary>
        /// iid is an int, while the other identifiers are long.
        /// </summary>
        public int iid { get; set; }
        public long AppCount { get; set; }
		public long SupervisorID { get; set; }
		public long StaffID { get; set; }
		public long SpecialityID { get; set; }
		public string Short { get; set; }

		public string PhoneNo { get; set; }
		public string Task { get; set; }
		public string ProjectCode { get; set; }
		public string ProjectName { get; set; }
        public string Project { get; set; }
		public string TimeOfDeparture { get; set; }
		public string ContactPerson {get;set;}
		public string Purpose { get; set; }
		public string TimeOfReturn { get; set; }
		public string ExpenceLocation { get; set; }
		public string Currency { get; set; }
		public string Description { get; set; }
		public string RequestTypeName { get; set; }
		public string StatusName { get; set; }
		public string WorkSpaceID { get; set; }
		/// <summary>
		/// Equipmentname and EquipmentName further down differ only in case, like the Buildingid
		/// pair. With this attribute, System.Text.Json reads and writes only EquipmentName, and
		/// Equipmentname stays null unless code assigns it.
		/// </summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public string Equipmentname { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Returns Name unchanged, so anything formatting a MasterModel through ToString shows its
		/// Name, and a null Name yields null rather than the type name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		public long TypeID { get; set; }
		public long CID { get; set; }
		public long FloorID { get; set; }
		public long BuildingID { get; set; }
		public string FloorName { get; set; }
		public string ExpencesName { get; set; }
		public string Floor { get; set; }
		public string SupervisorName { get; set; }
		public string ServerDate { get; set; }
		public string ApproverName { get; set; }
		public string StaffName { get; set; }
		/// <summary>
		/// Buildingid and BuildingID differ only in case. The case-insensitive JSON reader refuses
		/// such a pair, so only BuildingID is read and written.
		/// </summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public long Buildingid { get; set; }
		public string Building { get; set; }
		public string SDateOfLeave { get; set; }
		public string EDateOfLeave { get; set; }
        public string MobileStatus { get; set; }
        public string Attachment { get; set; }
        public string LeaveReason { get; set; }
		public string Status1 { get; set; }
        public string leavestatus { get; set; }
        public string Status { get; set; }
		public string StartDate { get; set; }
		public string EndDate { get; set; }
        public string MobStartDate { get; set; }
        public string MobEndDate { get; set; }
        public string InvoiceURL { get; set; }
        public long UserID { get; set; }
		public long ExpenceAmount { get; set; }
		public string Notes { get; set; }
		public string ReturnDate { get; set; }
		public string BarrowerName { get; set; }
		public string EquipmentName { get; set; }
		public string ApproveStatus { get; set; }
		public string Destination { get; set; }
		public string DepartureDateTime { get; set; }
		public string ReturnDateTime { get; set; }
		public string RaisedBy { get; set; }


		public float NoOfDays { get; set; }
		public string ApprovalStatus { get; set; }
		/// <summary>
		/// HideAccept and showAccept, and ShowReject and HideReject, are four separate booleans.
		/// Nothing keeps each pair opposite, so a caller that wants them opposite must set both
		/// members of a pair.
		/// </summary>
		public bool HideAccept { get; set; }
		public bool showAccept { get; set; }
		public bool ShowReject { get; set; }
		public bool HideReject { get; set; }

	}
}
