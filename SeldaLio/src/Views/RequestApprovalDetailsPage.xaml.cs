using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestApprovalDetailsPage : ContentPage
    {
        public RequestApprovalDetailsPage()
        {
            // Builds the compiled XAML, whose Prism setting also attaches the view model.
            InitializeComponent();
            // Each row, with its Approve and Reject buttons, is built by RequestItemTemplate.
            LeaveApprovalList.ItemTemplate = new DataTemplate(new RequestItemTemplate(this).LoadDataTemplate);
        }
    }
}
