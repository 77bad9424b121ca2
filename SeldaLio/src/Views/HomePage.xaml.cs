/*
 * Code-behind for the home screen: the constructor builds the page and gives the announcement and
 * staff lists their item templates, and each tap handler opens a newly created popup page over the
 * current page through the Rg.Plugins.Popup navigation extension. The back button is intercepted
 * so that, instead of going back, the user is asked to confirm, and a service resolved through the
 * DependencyService closes the app on Yes.
 */
using System;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        INavigationService _navigationService;
        int SlidePosition = 0;
        int SlidePosition1 = 0;
        /// <summary>
        /// The navigation service is stored first. The templates are set only after
        /// InitializeComponent, because the XAML-named AnnouncementList and StaffList fields are
        /// assigned by that call and are null before it.
        /// </summary>
        public HomePage(INavigationService navigationService)
        {
            _navigationService = navigationService;
            InitializeComponent();
            AnnouncementList.ItemTemplate = CreateAnnouncementTemplate();
            StaffList.ItemTemplate = CreateStaffTemplate();
        }

        /// <summary>
        /// Each handler builds a new popup instance on every tap, so no popup state carries over
        /// from one opening to the next.
        /// </summary>
        public void OnNotificationTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new NotifictionPage());
        }

        public void OnExpenseRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new RaiseExpenseRequestPage());
        }

        public void OnLeaveRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new RaiseLeaveRequestPage());
        }

        public void OnLocatorRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new RaiseLocatorRequestPage());
        }


        public void OnTimeSheetsRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new UploadTimeSheetsPage());
        }


        public void OnWorkplaceRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new RaiseWorkPlaceRequestPage());
        }

        public void OnVisitorRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new RaiseVisitorRequestPage());
        }

        public void OnExpenseDashboardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new ExpenseDashBoard());
        }

        public void OnLeaveDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new LeaveDashBoard());
        }


        public void OnLocatorDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new LocatorDashBoard());
        }

        public void OnTimeSheetsDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new TimeSheetDashBoard());
        }

        public void OnWorkspaceDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new WorkspaceDashBoard());
        }

        public void OnVisitorDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new VisitorDashBoard());
        }

        /// <summary>
        /// Returning true always cancels the default back navigation. The confirmation is queued on
        /// the main thread because this override must return synchronously and cannot await the
        /// alert.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await DisplayAlert("Are you sure you want to close DigiOffice", "Click on the cancel Icon on top to close the tab", "Yes", "No");

                if (answer)
                {
                    // The platform implementation registered for ICloseApplication is looked up at
                    // call time. Answering No leaves the page open.
                    Xamarin.Forms.DependencyService.Get<Services.ICloseApplication>().closeApplication();

                }
            });

            return true;
        }

    }
}
