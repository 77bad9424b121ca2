/*
 * Keeps the app's small pieces of state (user, role, branch and other ids, names, URLs, selected
 * items, amounts and flags) in persistent key/value storage, so they survive restarts and can be
 * read from any page without being passed along. Each public property pairs a private key string
 * with a private default. Its getter asks the Plugin.Settings store returned by
 * CrossSettings.Current for that key and falls back to the default when nothing is stored. Its
 * setter writes the value back immediately. StorePassword is the one exception: it goes to
 * Xamarin.Essentials SecureStorage instead and blocks on the async calls. Nothing is cached in
 * this class, so every read and write reaches the platform store, and only the user id and role id
 * entries can be deleted through the Remove methods.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace SeldaLio.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        #region Setting Constants

        /// <summary>
        /// Each setting is a pair of fields. The const key string is the name the entry is saved
        /// under on the device, and the static readonly default is returned when that key has never
        /// been written. Renaming the C# constant is harmless. Changing the text of a key string
        /// makes the getter look under a new name, so values saved earlier are no longer found and
        /// the default comes back instead.
        /// </summary>
        private const string SettingsKey = "settings_key";
        /// <summary>
        /// GeneralSettings falls back to an empty string here. Many string settings further down
        /// have no initializer and so fall back to null, which callers have to be ready for.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        private const string UserIDKey = "UserID_key";
        /// <summary>
        /// Numeric defaults of 0 mean an unset id reads as 0, and that cannot be told apart from an
        /// id of 0 that was actually stored. So 0 doubles as the "nothing saved" answer for every
        /// long setting below.
        /// </summary>
        private static readonly long SettingsUserID = 0;

        private const string VendorIDKey = "VendorID_key";
        private static readonly long SettingsVendorID = 0;

        private const string TypeIDKey = "TypeID_key";
        private static readonly long SettingsTypeID = 0;

        private const string PatientIDKey = "PatientID_key";
        private static readonly long SettingsPatientID = 0;

        private const string UserRoleIDKey = "UserRoleID_key";
        private static readonly long SettingsUserRoleID = 0;

        private const string UserBranchIDKey = "UserBranchID_key";
        private static readonly long SettingsBranchID = 0;

        private const string HospitalIDKey = "HospitalID_key";
        private static readonly long SettingsHospitalID = 0;

        private const string ListCountKey = "ListCount_key";
        private static readonly long SettingsListCount = 0;

        private const string EmailKey = "Email_key";
        private static readonly string SettingsEmail = string.Empty;

        /// <summary>
        /// Unlike most constants here, LocatorPage has no Key suffix, yet it is still the key
        /// string that StoreLocatorPage reads and writes, not a page value.
        /// </summary>
        private const string LocatorPage = "LocatorPage_key";
        private static readonly long SettingsLocatorPage = 0;

        private const string PasswordKey = "Password_key";
        private static readonly string SettingsPassword = string.Empty;

        private const string TokenKey = "Token_key";
        private static readonly string SettingsToken = string.Empty;

        private const string AuthenticationKey = "Authentication_key";
        private static readonly bool SettingsAuthentication = false;

        /// <summary>
        /// UserName_key and username_key (below) differ only in letter case. UserName and
        /// Storeusername stay separate entries only as long as the platform store compares keys
        /// case-sensitively, so keep both spellings exactly as they are.
        /// </summary>
        private const string UserNameKey = "UserName_key";
        private static readonly string SettingsUserName = string.Empty;

        private const string usernameKey = "username_key";
        private static readonly string Settingsusername = string.Empty;



        private const string UserProfilePicKey = "UserProfilePic_key";
        private static readonly string SettingsUserProfilePic = string.Empty;

        private const string BranchNameKey = "BranchName_key";
        private static readonly string SettingsBranchName = string.Empty;

        /// <summary>
        /// Phone numbers live under three different keys: PhNo_key for PhoneNumber, PhoneNo_key for
        /// StorePhoneNo and UserPhoneNo_key for StoreUserPhoneNo. Writing one does not update the
        /// others. This default has no initializer, so an unset PhoneNumber reads as null rather
        /// than an empty string.
        /// </summary>
        private const string PhoneNumberKey = "PhNo_key";
        private static readonly string SettingsPhoneNumber;


        

        /// <summary>
        /// MNC_key, LAC_key and CID_key back the properties MNCID, LACID and CID. The property
        /// names do not match the constant names, so search by key when tracing where one of these
        /// values is saved.
        /// </summary>
        private const string MNCKey = "MNC_key";
        private static readonly long SettingsMNC = 0;

        private const string LACKey = "LAC_key";
        private static readonly long SettingsLAC = 0;

        private const string CIDKey = "CID_key";
        private static readonly long SettingsCID = 0;

        /// <summary>
        /// The three FMSMob string settings have no initializer, so each reads as null until
        /// something is written under its key.
        /// </summary>
        private const string ReadMoreFMSMob = "ReadMoreFMSMob_key";
        private static readonly string SettingsReadMoreFMSMob;

        private const string FMSMobMeditation = "FMSMobMeditation_key";
        private static readonly string SettingsFMSMobMeditation;

        private const string FMSMobSandhana = "FMSMobSandhana_key";
        private static readonly string SettingsFMSMobSandhana;

        private const string VideoListCount = "VideoListCount_key";
        private static readonly long SettingsVideoListCount = 0;

        private const string RRSTListCount = "RRSTListCount_key";
        private static readonly long SettingsRRSTListCount = 0;

        private const string HomeBit = "HomeBit_key";
        private static readonly long SettingsHomeBit = 0;

        private const string Floor = "Floor_key";
        private static readonly long SettingsFloor = 0;

        /// <summary>
        /// BuildID_key, BuildingID_key, WorkspaceBuildingID_key and BuildingTypeID_key are four
        /// independent entries. Storing a value through one of their properties leaves the other
        /// three unchanged.
        /// </summary>
        private const string BuildID = "BuildID_key";
        private static readonly long SettingsBuildID = 0;

        private const string SpecialityID = "SpecialityID_key";
        private static readonly long SettingsSpecialityID = 0;

        private const string UserTypeID = "UserTypeID_key";
        private static readonly long SettingsUserTypeID = 0;

        private const string VID = "VID_key";
        private static readonly long SettingsVID = 0;

        private const string ID = "ID_key";
        private static readonly long SettingsID = 0;

        private const string TID = "TID_key";
        private static readonly long SettingsTID = 0;

        private const string TechID = "TechID_key";
        private static readonly long SettingsTechID = 0;

        private const string SchID = "SchID_key";
        private static readonly long SettingsSchID = 0;

        private const string ProjID = "ProjID_key";
        private static readonly long SettingsProjID = 0;

        private const string ComplaintID = "ComplaintID_key";
        private static readonly long SettingsComplaintID = 0;

        private const string BuildingID = "BuildingID_key";
        private static readonly long SettingsBuildingID = 0;


        /// <summary>
        /// PhoneNo_key is not the same entry as PhNo_key used by PhoneNumber, even though the
        /// property names are close.
        /// </summary>
        private const string PhoneNo = "PhoneNo_key";
        private static readonly string SettingsPhoneNo;

        private const string POID = "POID_key";
        private static readonly long SettingsPOID = 0;

        private const string HID = "HID_key";
        private static readonly long SettingsHID = 0;

        /// <summary>
        /// Price, AdditionalCharge and TotalAmount are stored as long, so they hold whole numbers
        /// only. An explicit cast from double or decimal truncates toward zero: 12.75 assigned as
        /// (long)12.75 is saved and read back as 12.
        /// </summary>
        private const string Price = "Price_key";
        private static readonly long SettingsPrice = 0;

        private const string AdditionalCharge = "AdditionalCharge_key";
        private static readonly long SettingsAdditionalCharge = 0;

        private const string TotalAmount = "TotalAmount_key";
        private static readonly long SettingsTotalAmount = 0;

        private const string TENID = "TENID_key";
        private static readonly long SettingsTENID = 0;

        /// <summary>
        /// UserPhoneNo is a string with a null default, separate from both PhoneNumber and
        /// StorePhoneNo.
        /// </summary>
        private const string UserPhoneNo = "UserPhoneNo_key";
        private static readonly string SettingsUserPhoneNo;

        private const string NotificationTypeID = "NotificationTypeID_key";
        private static readonly long SettingsNotificationTypeID = 0;

        private const string NotificationID = "NotificationID_key";
        private static readonly long SettingsNotificationID = 0;



        private const string AssignedToName = "AssignedToName_key";
        private static readonly string SettingsAssignedToName;

        private const string Reason = "Reason_key";
        private static readonly string SettingsReason;


        private const string LanguageID = "LanguageID_key";
        private static readonly long SettingsLanguageID = 0;

        /// <summary>
        /// A DateTime field without an initializer is default(DateTime), which is
        /// DateTime.MinValue. StoreVisitorsDate therefore returns DateTime.MinValue until a date is
        /// written, and comparing against it is how a caller detects the unset case.
        /// </summary>
        private const string VisitorsDate = "VisitorsDate_key";
        private static readonly DateTime SettingsVisitorsDate;

        private const string MainID = "MainID_key";
        private static readonly long SettingsMainID = 0;

        private const string GroupID = "GroupID_key";
        private static readonly long SettingsGroupID = 0;


        private const string Barcode = "Barcode_key";
        private static readonly string SettingsBarcode;

        private const string WorkspaceBuildingID = "WorkspaceBuildingID_key";
        private static readonly long SettingsWorkspaceBuildingID = 0;

        private const string BuildingTypeID = "BuildingTypeID_key";
        private static readonly long SettingsBuildingTypeID = 0;

        private const string ApproverID = "ApproverID_key";
        private static readonly long SettingsApproverID = 0;

        private const string CompanyText = "CompanyText_key";
        private static readonly string SettingsCompanyText;

        /// <summary>
        /// ServerDateTime, SelectedDateTime, AnyDate and LocatorDateText keep dates as strings, so
        /// no format is checked on write. Whoever reads them has to parse them using the same
        /// format the writer used.
        /// </summary>
        private const string ServerDateTime = "ServerDateTime_key";
        private static readonly string SettingsServerDateTime;

        private const string SelectedDateTime = "SelectedDateTime_key";
        private static readonly string SettingsSelectedDateTime;

        private const string GroupName = "GroupName_key";
        private static readonly string SettingsGroupName;

        private const string PhotoUrl = "PhotoUrl_key";
        private static readonly string SettingsPhotoUrl;

        private const string LiveChatText = "LiveChatText_key";
        private static readonly string SettingsLiveChatText;

        private const string EventID = "EventID_key";
        private static readonly long SettingsEventID = 0;

        private const string AnnID = "AnnID_key";
        private static readonly long SettingsAnnID = 0;

        private const string PDFUrl = "PDFUrl_key";
        private static readonly string SettingsPDFUrl;

        private const string AnyText = "AnyText_key";
        private static readonly string SettingsAnyText;

        private const string AnyDate = "AnyDate_key";
        private static readonly string SettingsAnyDate;

        private const string ExcelURL = "ExcelURL_key";
        private static readonly string SettingsExcelURL;

        private const string VendorName = "VendorName_key";
        private static readonly string SettingsVendorName;

        private const string BuildingText = "BuildingText_key";
        private static readonly string SettingsBuildingText;

        /// <summary>
        /// BaseAPIURLText, InsertURLText and PushNotificationURLText hold endpoint addresses as
        /// plain strings with a null default. Until one is written, code building a request from it
        /// gets null.
        /// </summary>
        private const string BaseAPIURLText = "BaseAPIURLText_key";
        private static readonly string SettingsBaseAPIURLText;

        private const string InsertURLText = "InsertURLText_key";
        private static readonly string SettingsInsertURLText;

        private const string PushNotificationURLText = "PushNotificationURLText_key";
        private static readonly string SettingsPushNotificationURLText;

        private const string ProjectNameText = "ProjectNameText_key";
        private static readonly string SettingsProjectNameText;

        private const string LocatorDestinationText = "LocatorDestinationText_key";
        private static readonly string SettingsLocatorDestinationText;

        private const string LocatorDateText = "LocatorDateText_key";
        private static readonly string SettingsLocatorDateText;

        private const string LocatorPurposeText = "LocatorPurposeText_key";
        private static readonly string SettingsLocatorPurposeText;


        private const string LocatorID = "LocatorID_key";
        private static readonly long SettingsLocatorID = 0;


        /// <summary>
        /// ExpencesNameText and ExpencesID keep this spelling in their key strings. Correcting the
        /// spelling in the strings would point the getters at new, empty entries.
        /// </summary>
        private const string ExpencesNameText = "ExpencesNameText_key";
        private static readonly string SettingsExpencesNameText;


        private const string ApproverNameText = "ApproverNameText_key";
        private static readonly string SettingsApproverNameText;

        private const string EquipmentNameText = "EquipmentNameText_key";
        private static readonly string SettingsEquipmentNameText;

        private const string CurrencyText = "CurrencyText_key";
        private static readonly string SettingsCurrencyText;

        private const string LeaveTypeName = "LeaveTypeName_key";
        private static readonly string SettingsLeaveTypeName;

        private const string ApproverEmailID = "ApproverEmailID_key";
        private static readonly string SettingsApproverEmailID;


        private const string LeaveTypeID = "LeaveTypeID_key";
        private static readonly long SettingsLeaveTypeID = 0;

        private const string ExpencesID = "ExpencesID_key";
        private static readonly long SettingsExpencesID = 0;

        private const string StaffID = "StaffID_key";
        private static readonly long SettingsStaffID = 0;

       




        /// <summary>
        /// PhotoByteCode is a string setting, so any photo data kept here must already be text when
        /// it is assigned. The whole string is written to the store on every assignment and read
        /// back whole on every get.
        /// </summary>
        private const string PhotoByteCode = "PhotoByteCode_key";
        private static readonly string SettingsPhotoByteCode;

        private const string PhotoIncrementID = "PhotoIncrementID_key";
        private static readonly long SettingsPhotoIncrementID = 0;

        private const string NotiSeenID = "NotiSeenID_key";
        private static readonly long SettingsNotiSeenID = 0;


        /// <summary>
        /// LogedOut is kept as a long, not a bool, so code testing it compares numbers. It reads 0
        /// when unset.
        /// </summary>
        private const string LogedOut = "LogedOut_key";
        private static readonly long SettingsLogedOut = 0;

        private const string TaskKey = "Task_key";
        private static readonly string SettingsTask;

        private const string TimeSheetDate = "TimeSheetDate_key";
        /// <summary>
        /// TimeSheetDate, like VisitorsDate, defaults to DateTime.MinValue because its field has no
        /// initializer.
        /// </summary>
        private static readonly DateTime SettingsTimeSheetDate;


        private const string FloorName = "FloorName_key";
        private static readonly string SettingsFloorName;


        /// <summary>
        /// NoOfHours is the only float setting, and the literal 0 converts to 0f. Keep
        /// StoreNoOfHours typed as float, because an existing entry under this key was written
        /// through the float overload.
        /// </summary>
        private const string NoOfHours = "NoOfHours_key";
        private static readonly float SettingsNoOfHours = 0;
        #endregion


        /// <summary>
        /// This is an expression-bodied property, so CrossSettings.Current is fetched again on each
        /// access rather than held in a field. Every property below except StorePassword goes
        /// through it. C# overload resolution on the default's type picks which typed
        /// GetValueOrDefault and AddOrUpdateValue pair is called.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;



        public static long StoreLocatorPage
        {
            // GetValueOrDefault returns SettingsLocatorPage (0) when the key has never been set,
            // and otherwise the long that was last written.
            get => AppSettings.GetValueOrDefault(LocatorPage, SettingsLocatorPage);
            set => AppSettings.AddOrUpdateValue(LocatorPage, value);
        }

        public static string StoreFloorName
        {
            // Reads as null when unset, because SettingsFloorName has no initializer.
            get => AppSettings.GetValueOrDefault(FloorName, SettingsFloorName);
            set => AppSettings.AddOrUpdateValue(FloorName, value);
        }
        public static float StoreNoOfHours
        {
            // Returns 0f until an hour count has been saved. Fractions such as 7.5 are kept,
            // unlike the long amounts.
            get => AppSettings.GetValueOrDefault(NoOfHours, SettingsNoOfHours);
            set => AppSettings.AddOrUpdateValue(NoOfHours, value);
        }
        public static DateTime StoreTimeSheetDate
        {
            // Returns DateTime.MinValue when no timesheet date has been saved.
            get => AppSettings.GetValueOrDefault(TimeSheetDate, SettingsTimeSheetDate);
            set => AppSettings.AddOrUpdateValue(TimeSheetDate, value);
        }
        public static string StoreTask
        {
            // Task_key is read with a null default, so an unset task comes back as null.
            get => AppSettings.GetValueOrDefault(TaskKey, SettingsTask);
            set => AppSettings.AddOrUpdateValue(TaskKey, value);
        }
        public static long StoreLogedOut
        {
            get => AppSettings.GetValueOrDefault(LogedOut, SettingsLogedOut);
            set => AppSettings.AddOrUpdateValue(LogedOut, value);
        }

        public static long StoreNotiSeenID
        {
            get => AppSettings.GetValueOrDefault(NotiSeenID, SettingsNotiSeenID);
            set => AppSettings.AddOrUpdateValue(NotiSeenID, value);
        }
        public static long StorePhotoIncrementID
        {
            // The value is only read and written here, with nothing incremented automatically. A
            // caller that wants the next id reads it, adds one and assigns it back: 4 read, 5
            // written. Those are two separate store calls, not one atomic update.
            get => AppSettings.GetValueOrDefault(PhotoIncrementID, SettingsPhotoIncrementID);
            set => AppSettings.AddOrUpdateValue(PhotoIncrementID, value);
        }

        public static string StorePhotoByteCode
        {
            // Returns null when no photo text has been saved.
            get => AppSettings.GetValueOrDefault(PhotoByteCode, SettingsPhotoByteCode);
            set => AppSettings.AddOrUpdateValue(PhotoByteCode, value);
        }

        public static long StoreApproverID
        {
            get => AppSettings.GetValueOrDefault(ApproverID, SettingsApproverID);
            set => AppSettings.AddOrUpdateValue(ApproverID, value);
        }

        public static long StoreStaffID
        {
            get => AppSettings.GetValueOrDefault(StaffID, SettingsStaffID);
            set => AppSettings.AddOrUpdateValue(StaffID, value);
        }

        public static long StoreLeaveTypeID
        {
            get => AppSettings.GetValueOrDefault(LeaveTypeID, SettingsLeaveTypeID);
            set => AppSettings.AddOrUpdateValue(LeaveTypeID, value);
        }

        public static string StoreApproverEmailID
        {
            // Unset reads as null. The setter stores whatever string is given, with no check that
            // it looks like an email address.
            get => AppSettings.GetValueOrDefault(ApproverEmailID, SettingsApproverEmailID);
            set => AppSettings.AddOrUpdateValue(ApproverEmailID, value);
        }

        public static string StoreLeaveTypeName
        {
            get => AppSettings.GetValueOrDefault(LeaveTypeName, SettingsLeaveTypeName);
            set => AppSettings.AddOrUpdateValue(LeaveTypeName, value);
        }

        public static long StoreExpencesID
        {
            get => AppSettings.GetValueOrDefault(ExpencesID, SettingsExpencesID);
            set => AppSettings.AddOrUpdateValue(ExpencesID, value);
        }

        public static string StoreCurrencyText
        {
            get => AppSettings.GetValueOrDefault(CurrencyText, SettingsCurrencyText);
            set => AppSettings.AddOrUpdateValue(CurrencyText, value);
        }

        public static string StoreExpencesNameText
        {
            get => AppSettings.GetValueOrDefault(ExpencesNameText, SettingsExpencesNameText);
            set => AppSettings.AddOrUpdateValue(ExpencesNameText, value);
        }

        public static string StoreApproverNameText
        {
            get => AppSettings.GetValueOrDefault(ApproverNameText, SettingsApproverNameText);
            set => AppSettings.AddOrUpdateValue(ApproverNameText, value);
        }

        public static string StoreEquipmentNameText
        {
            get => AppSettings.GetValueOrDefault(EquipmentNameText, SettingsEquipmentNameText);
            set => AppSettings.AddOrUpdateValue(EquipmentNameText, value);
        }

        public static long StoreLocatorID
        {
            get => AppSettings.GetValueOrDefault(LocatorID, SettingsLocatorID);
            set => AppSettings.AddOrUpdateValue(LocatorID, value);
        }

        public static string StoreLocatorPurposeText
        {
            get => AppSettings.GetValueOrDefault(LocatorPurposeText, SettingsLocatorPurposeText);
            set => AppSettings.AddOrUpdateValue(LocatorPurposeText, value);
        }

        public static string StoreLocatorDateText
        {
            get => AppSettings.GetValueOrDefault(LocatorDateText, SettingsLocatorDateText);
            set => AppSettings.AddOrUpdateValue(LocatorDateText, value);
        }

        public static string StoreLocatorDestinationText
        {
            get => AppSettings.GetValueOrDefault(LocatorDestinationText, SettingsLocatorDestinationText);
            set => AppSettings.AddOrUpdateValue(LocatorDestinationText, value);
        }

        public static string StoreProjectNameText
        {
            get => AppSettings.GetValueOrDefault(ProjectNameText, SettingsProjectNameText);
            set => AppSettings.AddOrUpdateValue(ProjectNameText, value);
        }

        public static string StoreInsertURLText
        {
            get => AppSettings.GetValueOrDefault(InsertURLText, SettingsInsertURLText);
            set => AppSettings.AddOrUpdateValue(InsertURLText, value);
        }

        /// <summary>
        /// The address of the push notification server, without a trailing slash.
        /// </summary>
        public static string StorePushNotificationURLText
        {
            // Neither accessor trims or adds a slash. The value is stored and returned exactly as
            // given, so the form described above holds only if callers supply it that way.
            get => AppSettings.GetValueOrDefault(PushNotificationURLText, SettingsPushNotificationURLText);
            set => AppSettings.AddOrUpdateValue(PushNotificationURLText, value);
        }

        public static string StoreBaseAPIURLText
        {
            // Returns null until the base address is saved. Concatenating null with a path yields
            // just the path, and passing null to the Uri constructor throws ArgumentNullException.
            get => AppSettings.GetValueOrDefault(BaseAPIURLText, SettingsBaseAPIURLText);
            set => AppSettings.AddOrUpdateValue(BaseAPIURLText, value);
        }

        public static string StoreBuildingText
        {
            get => AppSettings.GetValueOrDefault(BuildingText, SettingsBuildingText);
            set => AppSettings.AddOrUpdateValue(BuildingText, value);
        }

        public static string StoreVendorName
        {
            get => AppSettings.GetValueOrDefault(VendorName, SettingsVendorName);
            set => AppSettings.AddOrUpdateValue(VendorName, value);
        }

        public static string StoreExcelURL
        {
            get => AppSettings.GetValueOrDefault(ExcelURL, SettingsExcelURL);
            set => AppSettings.AddOrUpdateValue(ExcelURL, value);
        }

        public static string StoreAnyDate
        {
            // This is a string, not a DateTime, so no parsing or validation happens on either side
            // of the store.
            get => AppSettings.GetValueOrDefault(AnyDate, SettingsAnyDate);
            set => AppSettings.AddOrUpdateValue(AnyDate, value);
        }

        public static string StoreAnyText
        {
            // AnyText is one string slot shared by whichever pages write it, so a later write
            // replaces the earlier text.
            get => AppSettings.GetValueOrDefault(AnyText, SettingsAnyText);
            set => AppSettings.AddOrUpdateValue(AnyText, value);  
        }

        public static string StorePDFUrl
        {
            get => AppSettings.GetValueOrDefault(PDFUrl, SettingsPDFUrl);
            set => AppSettings.AddOrUpdateValue(PDFUrl, value);
        }

        public static long StoreEventID
        {
            get => AppSettings.GetValueOrDefault(EventID, SettingsEventID);
            set => AppSettings.AddOrUpdateValue(EventID, value);
        }

        public static long StoreAnnID
        {
            get => AppSettings.GetValueOrDefault(AnnID, SettingsAnnID);
            set => AppSettings.AddOrUpdateValue(AnnID, value);
        }



        public static string StoreLiveChatText
        {
            get => AppSettings.GetValueOrDefault(LiveChatText, SettingsLiveChatText);
            set => AppSettings.AddOrUpdateValue(LiveChatText, value);
        }
        public static string StorePhotoUrl
        {
            get => AppSettings.GetValueOrDefault(PhotoUrl, SettingsPhotoUrl);
            set => AppSettings.AddOrUpdateValue(PhotoUrl, value);
        }
        public static string StoreGroupName
        {
            get => AppSettings.GetValueOrDefault(GroupName, SettingsGroupName);
            set => AppSettings.AddOrUpdateValue(GroupName, value);
        }
        public static long StoreGroupID
        {
            get => AppSettings.GetValueOrDefault(GroupID, SettingsGroupID);
            set => AppSettings.AddOrUpdateValue(GroupID, value);
        }
        public static string StoreSelectedDateTime
        {
            // The selected date and time is stored as text, so its format is whatever the last
            // writer used.
            get => AppSettings.GetValueOrDefault(SelectedDateTime, SettingsSelectedDateTime);
            set => AppSettings.AddOrUpdateValue(SelectedDateTime, value);
        }
        public static string StoreServerDateTime
        {
            get => AppSettings.GetValueOrDefault(ServerDateTime, SettingsServerDateTime);
            set => AppSettings.AddOrUpdateValue(ServerDateTime, value);
        }
        public static string StoreCompanyText
        {
            get => AppSettings.GetValueOrDefault(CompanyText, SettingsCompanyText);
            set => AppSettings.AddOrUpdateValue(CompanyText, value);
        }

        public static long StoreBuildingTypeID
        {
            get => AppSettings.GetValueOrDefault(BuildingTypeID, SettingsBuildingTypeID);
            set => AppSettings.AddOrUpdateValue(BuildingTypeID, value);
        }

        public static long StoreWorkspaceBuildingID
        {
            get => AppSettings.GetValueOrDefault(WorkspaceBuildingID, SettingsWorkspaceBuildingID);
            set => AppSettings.AddOrUpdateValue(WorkspaceBuildingID, value);
        }
        public static string StoreBarcode
        {
            get => AppSettings.GetValueOrDefault(Barcode, SettingsBarcode);
            set => AppSettings.AddOrUpdateValue(Barcode, value);
        }

        public static long StoreMainID
        {
            get => AppSettings.GetValueOrDefault(MainID, SettingsMainID);
            set => AppSettings.AddOrUpdateValue(MainID, value);
        }

        #region
        public static DateTime StoreVisitorsDate
        {
            // Unset reads as DateTime.MinValue. The value is written through the DateTime overload
            // of AddOrUpdateValue.
            get => AppSettings.GetValueOrDefault(VisitorsDate, SettingsVisitorsDate);
            set => AppSettings.AddOrUpdateValue(VisitorsDate, value);
        }
        #endregion

        public static long StoreLanguageID
        {
            get => AppSettings.GetValueOrDefault(LanguageID, SettingsLanguageID);
            // LanguageID reads 0 until a language id has been saved.
            set => AppSettings.AddOrUpdateValue(LanguageID, value);
        }



        public static string StoreAssignedToName
        {
            get => AppSettings.GetValueOrDefault(AssignedToName, SettingsAssignedToName);
            set => AppSettings.AddOrUpdateValue(AssignedToName, value);
        }

        public static string StoreReason
        {
            get => AppSettings.GetValueOrDefault(Reason, SettingsReason);
            set => AppSettings.AddOrUpdateValue(Reason, value);
        }

        public static long StoreNotificationID
        {
            get => AppSettings.GetValueOrDefault(NotificationID, SettingsNotificationID);
            set => AppSettings.AddOrUpdateValue(NotificationID, value);
        }

        public static long StoreNotificationTypeID
        {
            get => AppSettings.GetValueOrDefault(NotificationTypeID, SettingsNotificationTypeID);
            set => AppSettings.AddOrUpdateValue(NotificationTypeID, value);
        }

        public static string StoreUserPhoneNo
        {
            get
            {
                // This and the following block-bodied properties work exactly like the
                // expression-bodied ones: they read with a fallback default and write immediately
                // on set.
                return AppSettings.GetValueOrDefault(UserPhoneNo, SettingsUserPhoneNo);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserPhoneNo, value);
            }
        }
        public static long StoreTENID
        {
            get
            {
                return AppSettings.GetValueOrDefault(TENID, SettingsTENID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(TENID, value);
            }
        }

        public static long StoreTotalAmount
        {
            get
            {
                // The stored total is whatever was last assigned. It is not derived from
                // StorePrice and StoreAdditionalCharge, so after changing either of those the
                // caller also has to write a new total, for example 100 and 15 giving 115.
                return AppSettings.GetValueOrDefault(TotalAmount, SettingsTotalAmount);
            }
            set
            {
                AppSettings.AddOrUpdateValue(TotalAmount, value);
            }
        }
        public static long StoreAdditionalCharge
        {
            get
            {
                return AppSettings.GetValueOrDefault(AdditionalCharge, SettingsAdditionalCharge);
            }
            set
            {
                AppSettings.AddOrUpdateValue(AdditionalCharge, value);
            }
        }
        public static long StorePrice
        {
            get
            {
                return AppSettings.GetValueOrDefault(Price, SettingsPrice);
            }
            set
            {
                AppSettings.AddOrUpdateValue(Price, value);
            }
        }
        public static long StoreHID
        {
            get
            {
                return AppSettings.GetValueOrDefault(HID, SettingsHID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(HID, value);
            }
        }

        public static long StorePOID
        {
            get
            {
                return AppSettings.GetValueOrDefault(POID, SettingsPOID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(POID, value);
            }
        }
        public static string StorePhoneNo
        {
            get
            {
                return AppSettings.GetValueOrDefault(PhoneNo, SettingsPhoneNo);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PhoneNo, value);
            }
        }

        public static long StoreBuildingID
        {
            get
            {
                // BuildingID_key is separate from BuildID_key, which StoreBuildID uses.
                return AppSettings.GetValueOrDefault(BuildingID, SettingsBuildingID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(BuildingID, value);
            }
        }
        public static long StoreComplaintID
        {
            get
            {
                return AppSettings.GetValueOrDefault(ComplaintID, SettingsComplaintID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(ComplaintID, value);
            }
        }
        public static long StoreProjID
        {
            get
            {
                return AppSettings.GetValueOrDefault(ProjID, SettingsProjID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(ProjID, value);
            }
        }

        public static long StoreSchID
        {
            get
            {
                return AppSettings.GetValueOrDefault(SchID, SettingsSchID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SchID, value);
            }
        }

        public static long StoreTechID
        {
            get
            {
                return AppSettings.GetValueOrDefault(TechID, SettingsTechID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(TechID, value);
            }
        }
        public static long StoreTID
        {
            get
            {
                return AppSettings.GetValueOrDefault(TID, SettingsTID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(TID, value);
            }
        }
        public static long StoreID
        {
            get
            {
                // StoreID uses the bare key ID_key, not UserID_key, so it is independent of UserID
                // and is not cleared by RemoveUserID.
                return AppSettings.GetValueOrDefault(ID, SettingsID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(ID, value);
            }
        }
        public static long StoreVID
        {
            get
            {
                return AppSettings.GetValueOrDefault(VID, SettingsVID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(VID, value);
            }
        }
        public static long StoreUserTypeID
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserTypeID, SettingsUserTypeID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserTypeID, value);
            }
        }
        public static long StoreBuildID
        {
            get
            {
                return AppSettings.GetValueOrDefault(BuildID, SettingsBuildID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(BuildID, value);
            }
        }
        public static long StoreSpecialityID
        {
            get
            {
                return AppSettings.GetValueOrDefault(SpecialityID, SettingsSpecialityID);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SpecialityID, value);
            }
        }
        public static long StoreFloor
        {
            get
            {
                return AppSettings.GetValueOrDefault(Floor, SettingsFloor);
            }
            set
            {
                AppSettings.AddOrUpdateValue(Floor, value);
            }
        }
        public static long StoreHomeBit
        {
            get
            {
                // HomeBit is a long defaulting to 0, so any on/off use of it is a numeric
                // comparison in the caller.
                return AppSettings.GetValueOrDefault(HomeBit, SettingsHomeBit);
            }
            set
            {
                AppSettings.AddOrUpdateValue(HomeBit, value);
            }
        }
        public static long StoreRRSTListCount
        {
            get
            {
                // Stored counts change only when assigned; nothing here recomputes them from a
                // list.
                return AppSettings.GetValueOrDefault(RRSTListCount, SettingsRRSTListCount);
            }
            set
            {
                AppSettings.AddOrUpdateValue(RRSTListCount, value);
            }
        }
        public static long StoreVideoListCount
        {
            get
            {
                return AppSettings.GetValueOrDefault(VideoListCount, SettingsVideoListCount);
            }
            set
            {
                AppSettings.AddOrUpdateValue(VideoListCount, value);
            }
        }
        public static string StoreFMSMobSandhana
        {
            get => AppSettings.GetValueOrDefault(FMSMobSandhana, SettingsFMSMobSandhana);
            set => AppSettings.AddOrUpdateValue(FMSMobSandhana, value);
        }
        public static string StoreFMSMobMeditation
        {
            get => AppSettings.GetValueOrDefault(FMSMobMeditation, SettingsFMSMobMeditation);
            set => AppSettings.AddOrUpdateValue(FMSMobMeditation, value);
        }
        public static string StoreReadMoreFMSMob
        {
            get => AppSettings.GetValueOrDefault(ReadMoreFMSMob, SettingsReadMoreFMSMob);
            set => AppSettings.AddOrUpdateValue(ReadMoreFMSMob, value);
        }


        

        /// <summary>
        /// IsAuthenticated is false until true is written, and neither Remove method resets it.
        /// Code that ends a session has to set it to false itself.
        /// </summary>
        public static bool IsAuthenticated
        {
            get => AppSettings.GetValueOrDefault(AuthenticationKey, SettingsAuthentication);
            set => AppSettings.AddOrUpdateValue(AuthenticationKey, value);
        }
        public static string EmailID
        {
            // EmailID is saved under Email_key and defaults to an empty string, not null.
            get => AppSettings.GetValueOrDefault(EmailKey, SettingsEmail);
            set => AppSettings.AddOrUpdateValue(EmailKey, value);
        }

        /// <summary>
        /// Kept in the device's secure store (SecureStorage), not in the plain settings.
        /// </summary>
        public static string StorePassword
        {
            // SecureStorage.GetAsync returns null when nothing is saved under the key, and the ??
            // turns that into an empty string. Reading .Result blocks the calling thread until the
            // secure store answers, and any failure surfaces wrapped in an AggregateException.
            get => SecureStorage.GetAsync(PasswordKey).Result ?? SettingsPassword;
            // Wait blocks until the write completes, so the value is in the secure store when the
            // setter returns; failures also arrive as an AggregateException. The password is not
            // in the Plugin.Settings store, so the Remove methods below never touch it.
            set => SecureStorage.SetAsync(PasswordKey, value).Wait();
        }

        public static string Token
        {
            // Token defaults to an empty string, so an unset token reads as empty rather than
            // null.
            get => AppSettings.GetValueOrDefault(TokenKey, SettingsToken);
            set => AppSettings.AddOrUpdateValue(TokenKey, value);
        }

        public static long UserID
        {
            // Returns 0 when no user id is saved, including right after RemoveUserID.
            get => AppSettings.GetValueOrDefault(UserIDKey, SettingsUserID);
            set => AppSettings.AddOrUpdateValue(UserIDKey, value);
        }
        public static long TypeID
        {
            get => AppSettings.GetValueOrDefault(TypeIDKey, SettingsTypeID);
            set => AppSettings.AddOrUpdateValue(TypeIDKey, value);
        }

        public static long VendorID
        {
            get => AppSettings.GetValueOrDefault(VendorIDKey, SettingsVendorID);
            set => AppSettings.AddOrUpdateValue(VendorIDKey, value);
        }
        public static long PatientID
        {
            get => AppSettings.GetValueOrDefault(PatientIDKey, SettingsPatientID);
            set => AppSettings.AddOrUpdateValue(PatientIDKey, value);
        }

       
        public static long ListCount
        {
            // ListCount_key is separate from VideoListCount_key and RRSTListCount_key, and each
            // count is read and written independently.
            get => AppSettings.GetValueOrDefault(ListCountKey, SettingsListCount);
            set => AppSettings.AddOrUpdateValue(ListCountKey, value);
        }


        public static long UserRoleID
        {
            // After RemoveUserRoleID, this reads 0 again.
            get => AppSettings.GetValueOrDefault(UserRoleIDKey, SettingsUserRoleID);
            set => AppSettings.AddOrUpdateValue(UserRoleIDKey, value);
        }
        public static long UserBranchID
        {
            get => AppSettings.GetValueOrDefault(UserBranchIDKey, SettingsBranchID);
            // The property name UserBranchID, the key UserBranchID_key and the default
            // SettingsBranchID do not share one name, but all three belong to this one entry.
            set => AppSettings.AddOrUpdateValue(UserBranchIDKey, value);
        }

        public static long HospitalID
        {
            get => AppSettings.GetValueOrDefault(HospitalIDKey, SettingsHospitalID);
            set => AppSettings.AddOrUpdateValue(HospitalIDKey, value);
        }

        public static string GeneralSettings
        {
            // GeneralSettings uses the bare key settings_key and returns an empty string when
            // unset.
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }
        public static string UserName
        {
            get => AppSettings.GetValueOrDefault(UserNameKey, SettingsUserName);
            set => AppSettings.AddOrUpdateValue(UserNameKey, value);
        }

        public static string Storeusername
        {
            // This lowercase-keyed entry is independent of UserName, so writing one leaves the
            // other as it was.
            get => AppSettings.GetValueOrDefault(usernameKey, Settingsusername);
            set => AppSettings.AddOrUpdateValue(usernameKey, value);
        }



        public static string UserProfilePic
        {
            get => AppSettings.GetValueOrDefault(UserProfilePicKey, SettingsUserProfilePic);
            set => AppSettings.AddOrUpdateValue(UserProfilePicKey, value);
        }

        public static string BranchName
        {
            get => AppSettings.GetValueOrDefault(BranchNameKey, SettingsBranchName);
            set => AppSettings.AddOrUpdateValue(BranchNameKey, value);
        }
        public static string PhoneNumber
        {
            // Returns null when unset, because SettingsPhoneNumber has no initializer.
            get => AppSettings.GetValueOrDefault(PhoneNumberKey, SettingsPhoneNumber);
            set => AppSettings.AddOrUpdateValue(PhoneNumberKey, value);
        }

              public static long MNCID
        {
            // Stored under MNC_key and falls back to 0.
            get => AppSettings.GetValueOrDefault(MNCKey, SettingsMNC);
            set => AppSettings.AddOrUpdateValue(MNCKey, value);
        }
        public static long LACID
        {
            get => AppSettings.GetValueOrDefault(LACKey, SettingsLAC);
            set => AppSettings.AddOrUpdateValue(LACKey, value);
        }
        public static long CID
        {
            get => AppSettings.GetValueOrDefault(CIDKey, SettingsCID);
            set => AppSettings.AddOrUpdateValue(CIDKey, value);
        }

        /// <summary>
        /// Remove deletes the entry from the store, so the next UserRoleID read falls back to
        /// SettingsUserRoleID (0). Related values such as UserTypeID and TypeID are left as they
        /// are.
        /// </summary>
        public static void RemoveUserRoleID()
        {
            AppSettings.Remove(UserRoleIDKey);
        }

        /// <summary>
        /// Only UserIDKey is removed. IsAuthenticated, Token, EmailID, the names, the other ids and
        /// the password in SecureStorage all stay stored, so a caller clearing a session has to
        /// reset those separately if they should go too.
        /// </summary>
        public static void RemoveUserID()
        {
            AppSettings.Remove(UserIDKey);
        }
    }
}
