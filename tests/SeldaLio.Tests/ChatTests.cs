/*
 * Runs the chat screens end to end against the Backend given to the constructor, and checks both
 * what the server kept in Server.Store and what the pages and view models show. Each test acts as
 * the user would, through commands, gesture recognizers and entry text, and then polls with Until,
 * because sending and loading finish asynchronously. OpenGroup opens the group list and taps one
 * group, Send types into the chat page's first Entry and presses its first ImageButton, and Tap
 * fires a view's first tap recognizer. Settings.UserID and TypeID are set before each test, and
 * the photo and file paths are cleared after each one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Plugin.FilePicker;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.ViewModels;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    /// <summary>
    /// IDisposable makes xUnit call Dispose after every test in this class.
    /// </summary>
    public class ChatTests : AppTest, IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these settings are set again before every
        /// one of them.
        /// </summary>
        public ChatTests(Backend backend) : base(backend)
        {
            // As login stores them for asha.
            Settings.UserID = 1;
            Settings.TypeID = 1;
        }

        /// <summary>
        /// Clears the photo and file paths a test may have set, so they do not carry into the next
        /// test.
        /// </summary>
        public void Dispose() => CrossMedia.PhotoPath = CrossFilePicker.FilePath = null;

        /// <summary>Opens the groups as the home page does, and the group of that name.</summary>
        async Task<SlackChatsPage> OpenGroup(string name)
        {
            // The view model loads ChatGroupList asynchronously, so the tap waits until the list
            // is there.
            await Shown.Navigation.PushAsync(new GroupPage());
            var groups = (GroupPageViewModel)Shown.BindingContext;
            await Until(() => groups.ChatGroupList != null);
            // First throws when no group has that name.
            groups.onGroupTappedCommand.Execute(groups.ChatGroupList.First(g => g.GroupName == name));
            // A tap either opens the chat page or raises an alert, so both are waited for; in the
            // alert case the as-cast gives null, and the not-joined test relies on that.
            await Until(() => Shown is SlackChatsPage || UserDialogs.LastAlert != null);
            return Shown as SlackChatsPage;
        }

        /// <summary>
        /// Assumes the view's first recognizer is a TapGestureRecognizer with a Command; otherwise
        /// the cast throws.
        /// </summary>
        static void Tap(View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).Command.Execute(null);

        static async Task Send(SlackChatsPage chat, string text)
        {
            // The chat page is taken to have its send Entry and ImageButton as the first of each
            // kind.
            var entry = Find<Entry>(chat, _ => true);
            entry.Text = text;
            Find<ImageButton>(chat, _ => true).Command.Execute(null);
            // The page sets the entry to null once a message is sent, and that is what marks the
            // send as done.
            await Until(() => entry.Text == null);
        }

        static string Temp(string name, string content)
        {
            // Writes into the shared temp folder under the given name, overwriting a file left by
            // an earlier run.
            var path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public async Task Messages_photos_and_documents_sent_to_a_group_come_back_in_order()
        {
            // messages is the live server table, so its Count grows as the app's posts arrive;
            // before marks where this test's rows start.
            var chat = await OpenGroup("Head Office");
            var messages = Server.Store.Table("Messages");
            var before = messages.Count;

            await Send(chat, "Good morning");
            await Send(chat, "Lunch at one?");
            // Each send is waited for by the row count before the next one starts, so the four
            // rows are stored in send order: two texts, the photo through Gallery, then the PDF.
            CrossMedia.PhotoPath = Temp("site.jpg", "photo");
            Tap(Find<Label>(chat, l => l.Text == "Gallery"));
            await Until(() => messages.Count == before + 3);
            CrossFilePicker.FilePath = Temp("Site plan.pdf", "%PDF");
            Tap(Find<Label>(chat, l => l.Text == "PDF"));
            await Until(() => messages.Count == before + 4);

            var sent = messages.Skip(before).ToList();
            // Only the two texts carry a Messages value; the photo row and the PDF row have none.
            Assert.Equal(new[] { "Good morning", "Lunch at one?", null, null }, sent.Select(m => Store.Text(m, "Messages")));
            Assert.NotNull(Store.Text(sent[2], "PhotoUrl"));
            // The PDF was saved after the photo, so it is the last row of Files, and it keeps the
            // picked file's name.
            Assert.Equal("Site plan.pdf", Store.Text(Server.Store.Table("Files").Last(), "Name"));

            var list = Find<ListView>(chat, _ => true);
            // Waits until the list holds every message of group 1, which the test takes to be Head
            // Office, so the four new messages are its last four.
            await Until(() => list.ItemsSource?.Cast<ChatModel>().Count() == messages.Count(m => Store.Number(m, "GroupID") == 1));
            var shown = list.ItemsSource.Cast<ChatModel>().TakeLast(4).ToList();
            Assert.Equal(new[] { "Good morning", "Lunch at one?" }, shown.Take(2).Select(m => m.Messages));
            // All four were sent by user 1, so the own-side flags must hold: SameUser for the
            // text, SameUserPhoto for the photo, and SameUserDoc with pdfvis for the PDF.
            Assert.True(shown[0].SameUser && shown[2].SameUserPhoto && shown[3].SameUserDoc && shown[3].pdfvis);

            ((SlackChatsPageViewModel)chat.BindingContext).OpenPDfCommand.Execute(shown[3]);
            // Opening the PDF must open a uri that ends with the escaped PDFUrl the server stored
            // for that message.
            Assert.EndsWith("url=" + Uri.EscapeDataString(Store.Text(sent[3], "PDFUrl")), Forms.LastOpenedUri.ToString());
        }

        /// <summary>Opens the chat popup on the group that was opened last.</summary>
        async Task<ChatPage> OpenPopup()
        {
            var popup = new ChatPage();
            await App.MainPage.Navigation.PushPopupAsync(popup);
            await Until(() => Find<ListView>(popup, _ => true).ItemsSource != null);
            return popup;
        }

        [Fact]
        public async Task The_chat_popup_shows_a_message_once_on_its_side_and_its_upload_panel_closes()
        {
            // A text is sent to Head Office first, so the popup's list has a known row to find.
            await Send(await OpenGroup("Head Office"), "Site visit at ten");
            var popup = await OpenPopup();
            var list = Find<ListView>(popup, _ => true);
            var index = list.ItemsSource.Cast<ChatModel>().ToList().FindIndex(m => m.Messages == "Site visit at ten");
            // The row's outer StackLayout has a StackLayout of bubbles as its first child; exactly
            // one bubble may be visible, and it must be the first one, the one holding the text.
            var bubbles = ((StackLayout)((StackLayout)RowView(list, index)).Children[0]).Children;
            Assert.Same(bubbles[0], Assert.Single(bubbles, b => b.IsVisible));
            Assert.Contains(Descendants(bubbles[0]).OfType<Label>(), l => l.Text == "Site visit at ten");

            // The upload panel is the second child of the popup's AbsoluteLayout: it starts
            // hidden, OpenPopUpCommand shows it, and a tap on the closeclose image hides it again.
            var panel = ((AbsoluteLayout)popup.Content).Children[1];
            Assert.False(panel.IsVisible);
            popup.OpenPopUpCommand(null, EventArgs.Empty);
            Assert.True(panel.IsVisible);
            var close = Find<FFImageLoading.Forms.CachedImage>(popup, i => i.Source is FileImageSource f && f.File == "closeclose");
            ((TapGestureRecognizer)close.GestureRecognizers[0]).SendTapped(close);
            Assert.False(panel.IsVisible);
        }

        [Fact]
        public async Task Leaving_the_chat_stops_its_polling_and_the_popup_polls_again_when_shown_again()
        {
            var chat = await OpenGroup("Head Office");
            var chats = (SlackChatsPageViewModel)chat.BindingContext;
            await Send(chat, "Back in five");
            await Until(() => chats.MessagesList?.Any(m => m.Messages == "Back in five") == true);
            // The message has already shown in the chat page's list, so both the chat page and the
            // popup have loaded before they are left.
            var popup = await OpenPopup();
            var list = Find<ListView>(popup, _ => true);

            // Back from the chat page, Prism destroys its view model; the popup is closed.
            await Shown.Navigation.PopAsync();
            popup.ClosePopup(null, EventArgs.Empty);
            // The half-second pause lets a refresh that is already running finish before both
            // lists are set to null.
            await Task.Delay(500);
            chats.MessagesList = null;
            list.ItemsSource = null;
            // If either one still polled, a refresh during these 16 seconds would set its list
            // again, so both lists must stay null.
            await Task.Delay(TimeSpan.FromSeconds(16));
            Assert.Null(chats.MessagesList);
            Assert.Null(list.ItemsSource);

            // Pushing the same popup again must start its polling anew, so its list fills.
            await App.MainPage.Navigation.PushPopupAsync(popup);
            await Until(() => list.ItemsSource != null);
        }

        [Fact]
        public async Task A_send_with_the_server_unreachable_tells_the_user_on_the_chat_page_and_on_the_chat_popup()
        {
            const string NoInternet = "Not able to save due to poor or no internet. Please kindly check your internet connection and try again";
            // A loopback port that nothing listens on.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port; the settings are pointed at that port, and
            // the listener is then stopped, so connections to it are refused.
            closed.Start();
            Settings.StoreBaseAPIURLText = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            var popup = new ChatPage();
            await App.MainPage.Navigation.PushPopupAsync(popup);
            Find<Entry>(popup, _ => true).Text = "Anyone there?";
            // The popup's send is called directly, and the NoInternet alert must follow it.
            popup.chatSendCommandFunc();
            await Until(() => UserDialogs.LastAlert == NoInternet);

            // Cleared, so the second wait can only pass on an alert from the chat page.
            UserDialogs.LastAlert = null;
            // The chat page is pushed directly, because OpenGroup would need the group list from
            // the unreachable server.
            await Shown.Navigation.PushAsync(new SlackChatsPage());
            Find<Entry>(Shown, _ => true).Text = "Anyone there?";
            Find<ImageButton>(Shown, _ => true).Command.Execute(null);
            await Until(() => UserDialogs.LastAlert == NoInternet);
        }

        [Fact]
        public async Task A_group_not_joined_does_not_open_and_an_empty_message_is_not_sent()
        {
            // User 1 is not in Site Engineers, so OpenGroup ends on the alert and returns null.
            Assert.Null(await OpenGroup("Site Engineers"));
            Assert.Equal("Join The Group To Start Conversation", UserDialogs.LastAlert);

            // The failed tap left GroupPage shown, so it is popped before the next OpenGroup
            // pushes another one.
            await Shown.Navigation.PopAsync();
            var chat = await OpenGroup("Head Office");
            var messages = Server.Store.Table("Messages");
            var before = messages.Count;
            // Pressing send with the entry still empty must store nothing; after Hello the table
            // has grown by one row only.
            Find<ImageButton>(chat, _ => true).Command.Execute(null);
            await Send(chat, "Hello");
            Assert.Equal(before + 1, messages.Count);
        }

        [Fact]
        public async Task Staff_contacts_show_the_staff_of_the_users_type_filter_by_name_and_dial()
        {
            // ChatList loads asynchronously, so the test waits for it before it checks the order.
            await Shown.Navigation.PushAsync(new StaffContactsPage());
            var staff = (StaffContactsPageViewModel)Shown.BindingContext;
            await Until(() => staff.ChatList != null);
            // The staff of TypeID 1 come in this order, and the dial step below relies on it.
            Assert.Equal(new[] { "Asha Menon", "Ravi Kumar", "Meera Pillai" }, staff.ChatList.Select(s => s.Name));

            var search = Find<SearchBar>(Shown, _ => true);
            // Filtering runs as soon as Text changes, and "mee" matches a name that starts with a
            // capital letter, so the match ignores case.
            search.Text = "mee";
            Assert.Equal("Meera Pillai", Assert.Single(staff.ChatList).Name);
            // When nothing matches, ChatList becomes null rather than empty, and a toast reports
            // it.
            search.Text = "nobody";
            Assert.Null(staff.ChatList);
            Assert.Equal("No result found", UserDialogs.LastToast);

            // Clearing the search brings back the full list, so index 1 is the second name above,
            // and its number is dialled as tel:9000000002.
            search.Text = "";
            staff.openPhoneCommand.Execute(staff.ChatList[1]);
            Assert.Equal("tel:9000000002", Forms.LastOpenedUri.ToString());
        }
    }
}
