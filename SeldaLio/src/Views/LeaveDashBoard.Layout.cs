/*
 * Builds the leave dashboard popup in code: a rounded header with a picture, a close icon and a
 * title, placed over a ListView whose item taps go to TapCliente. Row views come from
 * CreateLeaveCell through LeaveTemplateLoader, which keeps a reference back to this page.
 */
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using System.Linq;

namespace SeldaLio.Views
{
    public partial class LeaveDashBoard : PopupPage
    {
        private LeaveDashBoard This;
        private ListView LeavesList;

        /// <summary>
        /// Builds the page in code instead of loading XAML; CloseWhenBackgroundIsClicked is false,
        /// so the header picture, close icon and title are the only ways to dismiss.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;
            CloseWhenBackgroundIsClicked = false;
            HasSystemPadding = true;

            var headerImageTap = new TapGestureRecognizer();
            headerImageTap.Tapped += ClosePopup;
            var headerImage = new FFImageLoading.Forms.CachedImage
            {
                HeightRequest = 160,
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "workD",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            headerImage.GestureRecognizers.Add(headerImageTap);

            var closeImageTap = new TapGestureRecognizer();
            closeImageTap.Tapped += ClosePopup;
            var closeImage = new FFImageLoading.Forms.CachedImage
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 10, 10, 60),
                Aspect = Aspect.AspectFit,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.End,
                Source = "Close",
                WidthRequest = 25
            };
            Grid.SetRow(closeImage, 0);
            closeImage.GestureRecognizers.Add(closeImageTap);

            var titleTap = new TapGestureRecognizer();
            titleTap.Tapped += ClosePopup;
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                Style = (Style)Application.Current.Resources["lbTotalMortes"],
                Text = "Leaves Dashboard"
            };
            Grid.SetRow(titleLabel, 1);
            titleLabel.GestureRecognizers.Add(titleTap);

            var subtitleLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["FontGilroyMedium"],
                Text = ""
            };
            Grid.SetRow(subtitleLabel, 2);

            var titleStack = new StackLayout
            {
                Margin = new Thickness(25, 0, 0, 20),
                VerticalOptions = LayoutOptions.End
            };
            titleStack.Children.Add(titleLabel);
            titleStack.Children.Add(subtitleLabel);

            var headerGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(130) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            headerGrid.Children.Add(headerImage);
            headerGrid.Children.Add(closeImage);
            headerGrid.Children.Add(titleStack);

            var header = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                Content = headerGrid
            };
            Grid.SetRow(header, 0);

            var mainLayout = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.White
            };

            var leavesList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Black
            };
            Grid.SetRow(leavesList, 1);
            leavesList.ItemTapped += TapCliente;

            var templateLoader = new LeaveTemplateLoader();
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, leavesList, mainLayout, rootLayout, this };
            templateLoader.root = this;
            leavesList.ItemTemplate = itemTemplate;

            This = this;
            LeavesList = leavesList;

            mainLayout.Children.Add(header);
            mainLayout.Children.Add(leavesList);
            rootLayout.Children.Add(mainLayout);
            Content = rootLayout;
        }

        private void DarkBackground_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        private sealed partial class LeaveTemplateLoader
        {
            internal object[] parentValues;
            internal LeaveDashBoard root;

            /// <summary>
            /// The DataTemplate calls this once per row, so root must be set before the list
            /// renders, as InitializeComponent does.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateLeaveCell();
        }
    }
}
