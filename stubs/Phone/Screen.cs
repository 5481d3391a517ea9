// Stand-in for the phone's screen and touch: plays the renderer's part in the page lifecycle,
// answers alerts, prints the page in view as text and takes touches as input lines.
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace RalteVan.Phone
{
    public class Screen
    {
        readonly App app;
        readonly TextWriter output;
        readonly List<Action<string>> touches = new List<Action<string>>();
        Page shown;

        public Screen(App app, TextWriter output)
        {
            this.app = app;
            this.output = output;
            var navigation = (NavigationPage)app.MainPage;
            navigation.Pushed += (sender, e) => ShowTopPage();
            navigation.Popped += (sender, e) => ShowTopPage();
            navigation.PoppedToRoot += (sender, e) => ShowTopPage();
            app.ModalPushed += (sender, e) => ShowTopPage();
            app.ModalPopped += (sender, e) => ShowTopPage();
            // Every alert is printed and answered at once with false, as its cancel button gives,
            // where a phone shows a dialog and waits for a choice.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                // An earlier app's screen leaves the alerts of the app now running to its own screen.
                if (Application.Current != app)
                    return;
                output.WriteLine($"Alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
                alert.SetResult(false);
            });
            // A phone's renderer marks pages as platform-enabled and sends start. Here the root
            // page is marked by hand, and ShowTopPage marks each page that comes on top.
            app.MainPage.IsPlatformEnabled = true;
            app.SendStart();
            ShowTopPage();
        }

        /// <summary>
        /// Sends Disappearing to the page that leaves view and Appearing to the one that comes in.
        /// </summary>
        void ShowTopPage()
        {
            var modals = app.MainPage.Navigation.ModalStack;
            var top = modals.Count > 0 ? modals[modals.Count - 1] : ((NavigationPage)app.MainPage).CurrentPage;
            if (top == shown)
                return;
            shown?.SendDisappearing();
            shown = top;
            top.IsPlatformEnabled = true;
            top.SendAppearing();
        }

        /// <summary>
        /// The page in view as text, one element a line; each element that takes a touch is numbered.
        /// </summary>
        public string Show()
        {
            touches.Clear();
            var text = new StringBuilder($"== {shown.GetType().Name} ==\n");
            Write(shown, text);
            return text.ToString();
        }

        /// <summary>
        /// "N" taps element N, "N text" types the text into it or chooses it, "back" presses the
        /// phone's back button.
        /// </summary>
        public void Touch(string line)
        {
            if (line.Trim() == "back")
            {
                PressBack();
                return;
            }
            var parts = line.Trim().Split(' ', 2);
            if (int.TryParse(parts[0], out int number) && number >= 1 && number <= touches.Count)
                touches[number - 1](parts.Length > 1 ? parts[1] : "");
        }

        /// <summary>
        /// The page on top handles the back button; when it does not, an open modal closes.
        /// </summary>
        void PressBack()
        {
            var modals = app.MainPage.Navigation.ModalStack;
            var top = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            if (!top.SendBackButtonPressed() && modals.Count > 0)
                app.MainPage.Navigation.PopModalAsync();
        }

        void Write(Element element, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                        text.AppendLine(label.Text);
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        text.AppendLine("(busy)");
                    break;
                case Button button:
                    Add(text, button, "Button: " + button.Text, input => button.SendClicked());
                    break;
                case Image image when image.GestureRecognizers.Count > 0:
                    Add(text, image, "Icon: " + FileName(image), input =>
                    {
                        foreach (var tap in image.GestureRecognizers.OfType<TapGestureRecognizer>())
                            tap.SendTapped(image);
                    });
                    break;
                case SearchBar searchBar:
                    Add(text, searchBar, $"SearchBar ({searchBar.Placeholder}): {searchBar.Text}", input => searchBar.Text = input);
                    break;
                case Entry entry:
                    Add(text, entry, $"Entry ({entry.Placeholder}): {entry.Text}", input => entry.Text = input);
                    break;
                case Editor editor:
                    Add(text, editor, "Editor: " + editor.Text, input => editor.Text = input);
                    break;
                case Picker picker:
                    Add(text, picker, $"Picker: {picker.SelectedItem} | options: {string.Join(", ", picker.Items)}",
                        input => picker.SelectedIndex = picker.Items.IndexOf(input));
                    break;
                case Switch toggle:
                    Add(text, toggle, "Switch: " + (toggle.IsToggled ? "on" : "off"), input => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case DatePicker datePicker:
                    Add(text, datePicker, "Date: " + datePicker.Date.ToString(datePicker.Format),
                        input => datePicker.Date = DateTime.ParseExact(input, datePicker.Format, null));
                    break;
                case TimePicker timePicker:
                    Add(text, timePicker, "Time: " + DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format),
                        input => timePicker.Time = DateTime.ParseExact(input, timePicker.Format, null).TimeOfDay);
                    break;
                case ListView list:
                    foreach (var item in list.ItemsSource ?? new object[0])
                    {
                        var cell = (ViewCell)list.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        Add(text, list, "Row: " + string.Join(" | ", RowTexts(cell.View)), input => list.SelectedItem = item);
                    }
                    break;
                case Map map:
                    var centre = map.VisibleRegion.Center;
                    text.AppendLine($"Map: centre {centre.Latitude:0.00000}, {centre.Longitude:0.00000}");
                    foreach (var pin in map.Pins)
                        text.AppendLine($"Pin: {pin.Label} at {pin.Position.Latitude:0.00000}, {pin.Position.Longitude:0.00000} ({pin.Address})");
                    break;
                default:
                    foreach (var child in element.LogicalChildren)
                        Write(child, text);
                    break;
            }
        }

        void Add(StringBuilder text, VisualElement element, string description, Action<string> touch)
        {
            touches.Add(element.IsEnabled ? touch : input => { });
            text.AppendLine($"[{touches.Count}] {description}" + (element.IsEnabled ? "" : " (disabled)"));
        }

        /// <summary>
        /// A list row's texts and icons, such as the wheelchair.
        /// </summary>
        static IEnumerable<string> RowTexts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return Enumerable.Empty<string>();
            if (element is Label label)
                return new[] { label.Text };
            if (element is Image image)
                return new[] { FileName(image) };
            return element.LogicalChildren.SelectMany(RowTexts);
        }

        static string FileName(Image image) => ((FileImageSource)image.Source).File;
    }
}
