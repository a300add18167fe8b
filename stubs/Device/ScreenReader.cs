// Stand-in for the phone's display (stubs/Device): reads what is on screen as text lines, on the UI
// thread, from the Xamarin.Forms visual tree of the page shown and from the system around it (alert,
// permission dialog, mail composer, notification shade), and keeps what each line lets the user tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TextPhone
{
    /// <summary>
    /// Renders the screen as text. Read starts at Phone.MainPage, unwraps navigation, flyout and
    /// other container pages down to the page in view, walks its visible logical tree into lines,
    /// and then adds the system overlays. Beside the lines it keeps a list of names and tap
    /// actions, which Find searches by exact text first and then ignoring case. WalkRow swaps in a
    /// fresh line buffer so that side-by-side views share one line. A mail composer, alert or
    /// permission dialog clears the earlier targets so only its own buttons answer, and disabled
    /// controls get actions that throw.
    /// </summary>
    public sealed class ScreenReader
    {
        List<string> lines = new List<string>();
        readonly List<KeyValuePair<string, Action>> targets = new List<KeyValuePair<string, Action>>();
        Label lastLabel;
        int lastLabelLine = -1;

        /// <summary>The first pull-to-refresh view on screen.</summary>
        public RefreshView RefreshView { get; private set; }

        /// <summary>The open picker.</summary>
        public SfPicker Picker { get; private set; }

        public FlyoutPage OpenFlyout { get; private set; }

        public string Text => string.Join("\n", lines);

        /// <summary>Reads the screen; call on the UI thread.</summary>
        public static ScreenReader Read(EmailMessage mail)
        {
            var reader = new ScreenReader();
            var page = Phone.MainPage;
            if (page == null)
            {
                reader.lines.Add("(home screen)");
            }
            else
            {
                reader.ReadPage(page, null);
            }
            reader.ReadSystem(mail);
            return reader;
        }

        /// <summary>What tapping the line showing this text does, or null when no line shows it.</summary>
        public Action Find(string name)
        {
            var target = targets.FirstOrDefault(t => t.Key == name);
            if (target.Value == null)
            {
                target = targets.FirstOrDefault(t => string.Equals(t.Key, name, StringComparison.OrdinalIgnoreCase));
            }
            return target.Value;
        }

        void ReadPage(Page page, FlyoutPage flyout)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    ReadPage(navigation.CurrentPage, flyout);
                    return;
                case FlyoutPage flyoutPage:
                    if (flyoutPage.IsPresented)
                    {
                        OpenFlyout = flyoutPage;
                        ReadPage(flyoutPage.Flyout, null);
                    }
                    else
                    {
                        ReadPage(flyoutPage.Detail, flyoutPage);
                    }
                    return;
                case IPageContainer<Page> container:
                    ReadPage(container.CurrentPage, flyout);
                    return;
            }
            lines.Add("== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " (" + page.Title + ")") + " ==");
            if (flyout != null)
            {
                Add("[Menu]", "Menu", () => flyout.IsPresented = true);
            }
            if (page is ContentPage content && content.Content != null)
            {
                Walk(content.Content);
            }
        }

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case SfBusyIndicator busy:
                    lines.Add("(busy) " + busy.Title);
                    return;
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        AddTappable(Glyphs(text), Glyphs(text), label);
                        lastLabel = label;
                        lastLabelLine = lines.Count - 1;
                    }
                    return;
                case Button button:
                    Add("[" + Glyphs(button.Text) + "]" + (Enabled(button) ? "" : " (disabled)"), Glyphs(button.Text),
                        Enabled(button) ? () => ((IButtonController)button).SendClicked() : Disabled(button.Text));
                    return;
                case InputView input:
                    string value = (input as Entry)?.Text ?? (input as Editor)?.Text;
                    Add("[" + (string.IsNullOrEmpty(value) ? "_" + (input as Entry)?.Placeholder + "_" : value) + "]", value, null);
                    return;
                case CheckBox box:
                    AddToggle(box, box.IsChecked ? "[x]" : "[ ]", () => box.IsChecked = !box.IsChecked);
                    return;
                case Switch toggle:
                    AddToggle(toggle, toggle.IsToggled ? "[on]" : "[off]", () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case Image image:
                    string source = (image.Source as FileImageSource)?.File ?? image.Source?.ToString();
                    AddTappable("<" + source + ">", source, image);
                    return;
                case SfChart chart:
                    foreach (var series in chart.Series)
                    {
                        lines.Add("chart " + series.Label + ": " + string.Join(" ", (series.ItemsSource ?? new object[0]).Cast<object>()
                            .Select(p => Value(p, series.XBindingPath) + "=" + Value(p, series.YBindingPath))));
                    }
                    return;
                case SfPicker picker:
                    if (picker.IsOpen)
                    {
                        Picker = picker;
                        var selected = (picker.SelectedItem as IEnumerable)?.Cast<object>().ToList() ?? new List<object> { picker.SelectedItem };
                        lines.Add("picker: " + string.Join(" | ", Columns(picker).Select((column, i) => string.Join(" ",
                            column.Select(v => i < selected.Count && Equals(v, selected[i]) ? "[" + v + "]" : Convert.ToString(v, CultureInfo.CurrentCulture))))));
                    }
                    return;
                case SfTabView tabs:
                    var titles = new StringBuilder("tabs:");
                    for (int i = 0; i < tabs.Items.Count; i++)
                    {
                        int index = i;
                        string title = tabs.Items[i].Title;
                        titles.Append(i == tabs.SelectedIndex ? " [" + title + "]" : " " + title);
                        targets.Add(new KeyValuePair<string, Action>(title, () => tabs.SelectedIndex = index));
                    }
                    lines.Add(titles.ToString());
                    break;
                case RefreshView refresh:
                    RefreshView = RefreshView ?? refresh;
                    break;
                case SfListView list:
                    // One line an item.
                    foreach (var item in ((Layout<View>)list.Content).Children)
                    {
                        WalkRow(new[] { item });
                    }
                    return;
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                case Grid grid when grid.ColumnDefinitions.Count > 1 && grid.Children.All(c => Grid.GetRow(c) == 0):
                    WalkRow(((IElementController)element).LogicalChildren);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child);
            }
        }

        /// <summary>Views side by side share one line.</summary>
        void WalkRow(IEnumerable<Element> elements)
        {
            var outer = lines;
            lines = new List<string>();
            foreach (var element in elements)
            {
                Walk(element);
            }
            if (lines.Count > 0)
            {
                outer.Add(string.Join("  ", lines));
            }
            lines = outer;
            lastLabel = null;
        }

        /// <summary>Overlays: the notification shade, then the mail composer, an alert and the permission dialog, each taking the taps.</summary>
        void ReadSystem(EmailMessage mail)
        {
            var notifications = Phone.Notifications;
            if (notifications.Count > 0)
            {
                lines.Add("-- notifications --");
                foreach (var notification in notifications)
                {
                    lines.Add("#" + notification.Id + " " + notification.Title + ": " + notification.Text +
                        string.Concat(notification.Actions.Select(a => " [" + a.Title + "]")));
                }
            }
            if (mail != null)
            {
                targets.Clear();
                lines.Add("-- mail: " + mail.Subject + " --");
                if (mail.To != null && mail.To.Count > 0)
                {
                    lines.Add("to: " + string.Join(", ", mail.To));
                }
                lines.AddRange((mail.Body ?? "").Split('\n'));
            }
            var alert = Phone.Alert;
            if (alert != null)
            {
                targets.Clear();
                lines.Add("-- " + alert.Title + " --");
                lines.AddRange(alert.Message.Split('\n'));
                lines.Add(string.Join(" ", alert.Buttons.Select(b => "[" + b + "]")));
                foreach (var button in alert.Buttons)
                {
                    targets.Add(new KeyValuePair<string, Action>(button, () => alert.Answer(button)));
                }
            }
            var request = Phone.PendingPermissionRequest;
            if (request != null)
            {
                targets.Clear();
                lines.Add("-- permission: " + string.Join(", ", request.Permissions) + " --");
                Add("[Allow] [Deny]", "Allow", () => request.Answer(true));
                targets.Add(new KeyValuePair<string, Action>("Deny", () => request.Answer(false)));
            }
        }

        void Add(string line, string name, Action tap)
        {
            lines.Add(line);
            if (name != null)
            {
                targets.Add(new KeyValuePair<string, Action>(name, tap ?? (() => { })));
            }
        }

        /// <summary>A label or image: tapping it reaches the nearest tap gesture around it.</summary>
        void AddTappable(string line, string name, View view)
        {
            for (Element e = view; e != null; e = e.Parent)
            {
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    bool enabled = Enabled((View)e);
                    var owner = (View)e;
                    Add(line + (enabled ? "" : " (disabled)"), name, enabled ? () => tap.SendTapped(owner) : Disabled(name));
                    return;
                }
            }
            Add(line, name, null);
        }

        /// <summary>A check box or switch shares the line of the label just before it in the same layout.</summary>
        void AddToggle(View toggle, string state, Action change)
        {
            var tap = Enabled(toggle) ? change : Disabled(state);
            if (lastLabel != null && lastLabel.Parent == toggle.Parent && lastLabelLine == lines.Count - 1)
            {
                // The label's line and target become the toggle's.
                string name = targets[targets.Count - 1].Key;
                lines[lines.Count - 1] += " " + state;
                targets[targets.Count - 1] = new KeyValuePair<string, Action>(name, tap);
            }
            else
            {
                Add(state, state, tap);
            }
            lastLabel = null;
        }

        static Action Disabled(string name)
        {
            return () => throw new InvalidOperationException("\"" + name + "\" is disabled.");
        }

        static bool Enabled(VisualElement view)
        {
            for (Element e = view; e != null; e = e.Parent)
            {
                if (e is VisualElement visual && !visual.IsEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        static IEnumerable<List<object>> Columns(SfPicker picker)
        {
            var items = (picker.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            return items.All(c => c is IEnumerable && !(c is string))
                ? items.Select(c => ((IEnumerable)c).Cast<object>().ToList())
                : new[] { items };
        }

        /// <summary>Sets the open picker's selection, one value a column, and presses OK.</summary>
        public void Pick(string[] values)
        {
            if (Picker == null)
            {
                throw new InvalidOperationException("No picker is open.");
            }
            var chosen = Columns(Picker).Select((column, i) => column.FirstOrDefault(v => i < values.Length &&
                string.Equals(Convert.ToString(v, CultureInfo.CurrentCulture), values[i], StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("The picker's column " + (i + 1) + " has no \"" + (i < values.Length ? values[i] : "") + "\".")).ToList();
            Picker.SelectedItem = Picker.SelectedItem is IEnumerable && !(Picker.SelectedItem is string) || chosen.Count > 1
                ? new System.Collections.ObjectModel.ObservableCollection<object>(chosen)
                : chosen[0];
            Picker.PressOkButton();
        }

        static string Value(object item, string path)
        {
            object value = path == null ? item : item?.GetType().GetProperty(path)?.GetValue(item);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Icon-font glyphs (private use characters) are shown by their code, e.g. \uf013.</summary>
        static string Glyphs(string text)
        {
            if (text == null)
            {
                return "";
            }
            var result = new StringBuilder();
            foreach (char c in text)
            {
                result.Append(c >= '\ue000' && c <= '\uf8ff' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            }
            return result.ToString();
        }
    }
}
