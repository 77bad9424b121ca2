/*
 * Describes the app's backend HTTP calls as a Refit interface. Refit builds the implementation at
 * runtime and turns each attribute's verb and relative route into a request against the client's
 * base address. Each {Name} placeholder in a route is filled from the parameter with the same
 * name. A POST's model parameter is serialized as the request body. Responses are deserialized
 * into the declared return type, and every call is awaited as a Task.
 */
using SeldaLio.Models;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace SeldaLio.Services
{
    /// <summary>
    /// Refit generates the implementation, so every member needs a Get or Post attribute. If a
    /// parameter is renamed without renaming its placeholder, or the other way round, Refit rejects
    /// the interface when the client is created.
    /// </summary>
    public interface IAPIServices
    {

        #region Home & Dashboard

        /// <summary>
        /// Post methods take one model parameter with no attribute, which Refit sends as the body;
        /// the long result is read straight from the response.
        /// </summary>
        [Post("/Building/InsertWorkplaceRequestTest")]
        Task<long> InsertWorkplaceRequestTest(WorkModel Content);

        [Post("/Building/UpdateStaffLeaves")]
        Task<long> UpdateStaffLeaves(MasterModel Content);

        /// <summary>
        /// StartDate is written into the query string through Refit's URL parameter formatting, so
        /// the server receives the DateTime as text rather than as a JSON value.
        /// </summary>
        [Get("/MobileUser/GetWorkplaceBookingsBit?StartDate={StartDate}&WorkStationID={WorkStationID}")]
        Task<ObservableCollection<WorkplaceRequestModel>> GetWorkplaceBookingsBit(DateTime StartDate, long WorkStationID);

        [Get("/Building/GetStaffLeavesMobile?ID={ID}&TypeID={TypeID}")]
        Task<ObservableCollection<MasterModel>> GetStaffLeavesMobile(long ID, long TypeID);

        [Post("/MobileUser/UpdateTimeSheets")]
        Task<long> UpdateTimeSheets(TimeSheetModel Content);

        [Get("/MobileUser/GetSupervisor?ID={ID}")]
        Task<ObservableCollection<MasterModel>> GetSupervisor(long ID);

        [Post("/MobileUser/InsertExpencesInvoice")]
        Task<long> InsertExpencesInvoice(BarrowLocatorModel Content);

        /// <summary>
        /// These cancel routes are GET requests that carry only the record ID in the query, and the
        /// server's long reply is passed back to the caller unchanged.
        /// </summary>
        [Get("/MobileUser/CancelLocatorRequest?ID={ID}")]
        Task<long> CancelLocatorRequest(long ID);

        [Get("/MobileUser/CancelVisitorRequest?ID={ID}")]
        Task<long> CancelVisitorRequest(long ID);

        [Get("/MobileUser/CancelExpenseRequest?ID={ID}")]
        Task<long> CancelExpenseRequest(long ID);

        [Get("/MobileUser/GetAMPM")]
        Task<ObservableCollection<LeaveModel>> GetAMPM();

        [Get("/MobileUser/GetWorkSpaceBookingDetails")]
        Task<ObservableCollection<WorkplaceRequestModel>> GetWorkSpaceBookingDetails();


        [Get("/MobileUser/DeleteNotificationByID?ID={ID}")]
        Task<long> DeleteNotificationByID(long ID);

        /// <summary>
        /// Returns a collection of notifications from the server, not a count or a status value.
        /// </summary>
        [Get("/User/MarkAllNotiAsRead?UserID={UserID}")]
        Task<ObservableCollection<NotificationModel>> MarkAllNotiAsRead(long UserID);


        [Post("/MobileUser/InsertMessages_Table")]
        Task<long> InsertMessages_Table(ChatModel Content);


        [Get("/MobileUser/GetMessages?GroupID={GroupID}")]
        Task<ObservableCollection<ChatModel>> GetMessages(long GroupID);

        [Get("/MobileUser/GetChatGroup_Table?UserID={UserID}")]
        Task<ObservableCollection<ChatModel>> GetChatGroup_Table(long UserID);

        [Get("/ProjectRequest/DeleteTimeSheet?ID={ID}")]
        Task<long> DeleteTimeSheet(long ID);



        [Post("/MobileUser/InsertTimeSheets_Table")]
        Task<long> InsertTimeSheets_Table(TimeSheetModel Content);

        [Get("/MobileUser/GetProjectTasks")]
        Task<ObservableCollection<TimeSheetModel>> GetProjectTasks();

        [Post("/Equipment/InsertSupportMob")]
        Task<long> InsertSupportMob(SupportModel Content);

        [Get("/MobileUser/GetSupportIssueType")]
        Task<ObservableCollection<SupportModel>> GetSupportIssueType();


        [Post("/User/InsertNotification")]
        Task<long> InsertNotification(NotificationModel Content);



        [Get("/MobileUser/GetNotificationMobile?UserID={UserID}")]
        Task<ObservableCollection<NotificationModel>> GetNotificationMobile(long UserID);


        #region Announcements
        [Get("/MobileUser/GetAnnouncementsByBuildingID?BuildingID={BuildingID}")]
        Task<ObservableCollection<AnnouncementModel>> GetAnnouncementsByBuildingID(long BuildingID);
        #endregion Announcements

        #region Message
        [Get("/MobileUser/GetChatListMobUsers?TypeID={TypeID}")]
        Task<ObservableCollection<StaffModel>> GetChatListMobUsers(long TypeID);
        #endregion Message

        #region Profile
        [Post("/MobileUser/UpdateAttendance")]
        Task<long> UpdateAttendance(HomeModel Content);

        [Post("/MobileUser/InsertAttendance")]
        Task<long> InsertAttendance(HomeModel Content);

        [Get("/MobileUser/GetAttendanceMobile?UserID={UserID}")]
        Task<HomeModel> GetAttendanceMobile(long UserID);

        #endregion Profile

        /// <summary>
        /// The C# name differs from the route, and Refit uses only the attribute's path, so
        /// GetUsersdetailsMob is the endpoint called. A LoginModel goes up as the body and a
        /// LoginModel comes back.
        /// </summary>
        [Post("/User/GetUsersdetailsMob")]
        Task<LoginModel> GetIDAUserDetails(LoginModel Content);


        [Get("/MobileUser/GetUserProfileMob?UserID={UserID}")]
        Task<HomeModel> GetUserProfile(long UserID);

        [Get("/MobileUser/GetServerDate")]
        Task<HomeModel> GetServerDate();

        [Post("/MobileUser/InsertExpensesMob")]
        Task<long> InsertExpensesMob(ExpenseRequestModel Content);


        [Get("/MobileUser/GetExpensesMaster")]
        Task<ObservableCollection<ExpenseRequestModel>> GetExpensesMaster();

        [Get("/MobileUser/GetCurrencyMaster")]
        Task<ObservableCollection<MasterModel>> GetCurrencyMaster();



        [Get("/MobileUser/UpdateLocatorLinkBit?ID={ID}")]
        Task<long> UpdateLocatorLinkBit(long ID);


        [Get("/Purchase/GetPaymentType?LanguageID={LanguageID}")]
        Task<ObservableCollection<HallModel>> GetPaymentType(long LanguageID);

        [Get("/MobileUser/GetProjectMasterList")]
        Task<ObservableCollection<LocatorModel>> GetProjectMasterList();

        [Get("/MobileUser/GetTransportRequestType")]
        Task<ObservableCollection<LocatorModel>> GetTransportRequestType();

        [Get("/Building/Get_WorkStationType_Master")]
        Task<ObservableCollection<WorkplaceRequestModel>> GetWorkStationTypeMaster();

        [Get("/Building/GetWorkspaceMasterMobile?BuildingID={BuildingID}&FloorID={FloorID}&WorkStationType={WorkStationType}")]
        Task<ObservableCollection<WorkplaceRequestModel>> GetWorkspaceMasterMobile(long BuildingID, long FloorID, long WorkStationType);

        [Post("/Building/InsertWorkplaceRequest")]
        Task<long> InsertWorkplaceRequest(WorkplaceRequestModel Content);


        /// <summary>
        /// StaffName is a long here, and Refit writes its numeric value under the StaffName query
        /// key, which must match the placeholder exactly.
        /// </summary>
        [Get("/MobileUser/GetLeavesListMob?StaffName={StaffName}")]
        Task<ObservableCollection<LeaveModel>> GetLeavesListMob(long StaffName);


        [Post("/MobileUser/InsertLocatorTable")]
        Task<long> InsertLocatorTable(LocatorModel Content);

        [Post("/MobileUser/InsertVisitorRequest")]
        Task<long> InsertVisitorRequest(VisitorModel Content);

        [Post("/Building/InsertStaffLeaves")]
        Task<long> InsertStaffLeaves(LeaveModel Content);

        [Get("/MasterDemo/GetLeaveType")]
        Task<ObservableCollection<LeaveModel>> GetLeaveType();

        [Get("/MobileUser/GetExpensesListMob?UserID={UserID}")]
        Task<ObservableCollection<ExpenseModel>> GetExpensesListMob(long UserID);

        [Get("/MobileUser/GetLocatorDashboardMob?UserID={UserID}")]
        Task<ObservableCollection<LocatorModel>> GetLocatorDashboardMob(long UserID);

        [Get("/MobileUser/GetVisitorRequest?UserID={UserID}")]
        Task<ObservableCollection<VisitorModel>> GetVisitorRequest(long UserID);

        /// <summary>
        /// Sends the same request as GetVisitorRequest. Only the deserialization target differs, a
        /// List instead of an ObservableCollection, so the same response can be read in either
        /// shape.
        /// </summary>
        [Get("/MobileUser/GetVisitorRequest?UserID={UserID}")]
        Task<List<VisitorModel>> GetTestVisitorRequest(long UserID);

        [Get("/Building/GetWorkplaceRequestDashboard?RaisedBy={RaisedBy}")]
        Task<ObservableCollection<WorkplaceRequestModel>> GetWorkplaceRequestDashboard(long RaisedBy);

        /// <summary>
        /// Both dates go into the query as sDate and eDate, and the lowercase names must stay
        /// aligned with the parameters for Refit to bind them.
        /// </summary>
        [Get("/MobileUser/GetTimeSheetsMobile?UserID={UserID}&sDate={sDate}&eDate={eDate}")]
        Task<ObservableCollection<TimeSheetModel>> GetTimeSheetsMobile(long UserID, DateTime sDate, DateTime eDate);


        [Get("/MobileUser/CancelWorkplaceRequest?ID={ID}&WorkStationID={WorkStationID}")]
        Task<long> CancelWorkplaceRequest(long ID, long WorkStationID);

        /// <summary>
        /// Five values are bound into the query. NoOfDays is a float and Status is a string that
        /// Refit URL-encodes, so spaces or symbols in Status reach the server escaped.
        /// </summary>
        [Get("/MobileUser/CancelLeave?ID={ID}&NoOfDays={NoOfDays}&UserID={UserID}&LeaveTypeID={LeaveTypeID}&Status={Status}")]
        Task<long> CancelLeave(long ID, float NoOfDays, long UserID, long LeaveTypeID, string Status);
        #endregion
    }
}
