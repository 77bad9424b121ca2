/*
 * Popup page that builds its layout from XAML on construction and removes itself from the popup
 * stack when its close handler fires.
 */
using Prism.Navigation;
using Prism.Unity;
using Prism.Services;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using SeldaLio.ViewModels;
using SeldaLio.Services;
using SeldaLio.Helpers;
using SeldaLio.Models;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllStaffPage : PopupPage
    {
        /// <summary>
        /// Copied from the shared base API address when the page is created.
        /// </summary>
        private string BaseURl = BaseURL.BaseAPIURL;
        public AllStaffPage()
        {
            InitializeComponent();           
        }

        public void ClosePopup(object sender, EventArgs e)
        {
            // Pops the topmost popup; the task isn't awaited, so the handler returns before
            // closing finishes.
            Navigation.PopPopupAsync();
        }        
    }
}
