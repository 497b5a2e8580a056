// Stand-in for the device's screen and touch input: prints what the app shows as plain text lines and runs the
// user's typed commands on it (on the main thread). It shows the top popup, else the pages showing
// (FormsDisplay.Pages: title, toolbar items, tabs, the current page's views, list rows realised from their
// templates), the open alerts and action sheets, the alarms the app has set, and since the last command the
// toasts, what the device handed to other apps and what the app threw.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Plugin.StoreReview;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Segments = SegmentedControl.FormsPlugin.Abstractions.SegmentedControl;

namespace AndroidDevice
{
    sealed class Screen
    {
        const string Help = "commands: tap TEXT | type FIELD TEXT | pick FIELD ITEM | toggle FIELD | date FIELD yyyy-mm-dd | time FIELD HH:MM | pull | back | answer BUTTON | link URI | sleep | resume | wait | notification TEXT | quit";

        static readonly ConditionalWeakTable<Cell, object> appeared = new ConditionalWeakTable<Cell, object>();

        readonly Runner runner;
        readonly List<string> notices = new List<string>();

        // What the last print showed: visible texts with what a tap on them reaches, and the input fields.
        List<(string Text, object Target)> texts;
        List<(string Text, object Target, string Row)> inRows;
        List<(string[] Names, object Field)> fields;
        List<ListView> lists;
        List<string> lines;
        string lastLabel;

        public Screen(Runner runner)
        {
            this.runner = runner;
            ToastNotification.Shown += toast => Notice("toast: " + string.Join(": ", new[] { toast.Title, toast.Description }.Where(t => !string.IsNullOrEmpty(t))));
            StoreReviewImplementation.StorePageOpened += app => Notice("store page opened: " + app);
            Context.ActivityStarted += (sender, intent) =>
            {
                if (!typeof(Activity).IsAssignableFrom(intent.Component))
                    Notice("handed to another app: " + Describe(intent));
            };
            NotificationManager.Posted += (id, notification) => Notice("notification: " + notification);
        }

        public void Crashed(Exception e) => Notice("! " + e.GetType().Name + ": " + e.Message);

        void Notice(string text)
        {
            lock (notices)
            {
                notices.Add(text);
            }
        }

        static string Describe(Intent intent) => string.Join(" ", new[]
        {
            intent.Action?.Substring(intent.Action.LastIndexOf('.') + 1), intent.DataString, intent.Type, intent.Component?.Name,
            intent.Extras?.ToString(),
        }.Where(p => !string.IsNullOrEmpty(p)));

        /// <summary>The screen as text.</summary>
        public string Print()
        {
            texts = new List<(string, object)>();
            inRows = new List<(string, object, string)>();
            fields = new List<(string[], object)>();
            lists = new List<ListView>();
            lines = new List<string> { "----" };
            lastLabel = null;
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                popup.IsPlatformEnabled = true;
                FormsDisplay.Render(popup);
                lines.Add("# popup" + (string.IsNullOrEmpty(popup.Title) ? "" : ": " + popup.Title));
                Visit(popup.Content, lines);
            }
            else if (FormsDisplay.Pages.Count > 0)
            {
                var pages = FormsDisplay.Pages;
                var page = pages.Last();
                FormsDisplay.Render(pages[0]);
                var titles = pages.Where(p => !(p is NavigationPage)).Select(p => p.Title).Where(t => !string.IsNullOrEmpty(t)).ToList();
                if (titles.Count > 0)
                    lines.Add("# " + string.Join(" > ", titles));
                var toolbar = pages.SelectMany(p => p.ToolbarItems).Select(item => Tappable(item.Text ?? Name(item, item.IconImageSource), item, item.IsEnabled)).ToList();
                var nav = pages.OfType<NavigationPage>().LastOrDefault();
                var bar = nav == null ? null : NavigationBar(nav);
                if (bar?.NavigationIcon != null && bar.NavigationOnClickListener != null)
                    toolbar.Insert(0, Tappable((nav.CurrentPage.GetType().GetProperty("NavigationIcon")?.GetValue(nav.CurrentPage) as FileImageSource)?.File ?? "Navigate up", bar));
                if (toolbar.Count > 0)
                    lines.Add("toolbar: " + string.Join(" ", toolbar));
                foreach (var tabs in pages.OfType<TabbedPage>())
                {
                    lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(tab => tab == tabs.CurrentPage ? "*" + tab.Title + "*" : tab.Title)));
                    texts.AddRange(tabs.Children.Select(tab => (tab.Title, (object)tab)));
                }
                if (pages.Any(p => p.IsBusy))
                    lines.Add("(busy)");
                if (page is ContentPage content)
                    Visit(content.Content, lines);
            }
            foreach (var dialog in Dialog.Showing)
                lines.Add(dialog is DatePickerDialog picker
                    ? $"date picker: {DialogTitle(picker)} {picker.Year:0000}-{picker.Month + 1:00}-{picker.DayOfMonth:00}"
                    : dialog is TimePickerDialog clock ? $"time picker: {clock.Hour:00}:{clock.Minute:00}" : "dialog: " + dialog.GetType().Name);
            foreach (var dialog in FormsDisplay.Dialogs)
            {
                if (dialog is AlertArguments alert)
                {
                    lines.Add("alert: " + alert.Title);
                    if (!string.IsNullOrEmpty(alert.Message))
                        lines.Add("  " + OneLine(alert.Message));
                    lines.Add("  " + string.Join(" ", new[] { alert.Cancel, alert.Accept }.Where(b => b != null).Select(b => "[" + b + "]")));
                }
                else if (dialog is ActionSheetArguments sheet)
                {
                    lines.Add("action sheet: " + sheet.Title);
                    lines.Add("  " + string.Join(" ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).Select(b => "[" + b + "]")));
                }
            }
            foreach (var alarm in ((AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService)).Alarms)
                lines.Add($"alarm: {DateTimeOffset.FromUnixTimeMilliseconds(alarm.TriggerAtMillis).LocalDateTime:yyyy-MM-dd HH:mm} {alarm.Operation.Intent.Extras?.GetString("message")}");
            lock (notices)
            {
                lines.AddRange(notices);
            }
            return string.Join("\n", lines) + "\n";
        }

        /// <summary>The navigation page's bar (the Toolbar its renderer shows), with the up or custom icon at its start.</summary>
        static AndroidX.AppCompat.Widget.Toolbar NavigationBar(NavigationPage nav)
        {
            var view = FormsDisplay.GetRenderer(nav)?.View as Android.Views.ViewGroup;
            return Enumerable.Range(0, view?.ChildCount ?? 0).Select(i => view.GetChildAt(i)).OfType<AndroidX.AppCompat.Widget.Toolbar>().FirstOrDefault();
        }

        static string DialogTitle(DatePickerDialog picker) => (picker.CustomTitle as Android.Widget.TextView)?.Text ?? "date";

        static string OneLine(string text) => text?.Trim().Replace("\r", "").Replace("\n", " / ");

        string Tappable(string text, object target, bool enabled = true)
        {
            texts.Add((text, target));
            return "[" + text + "]" + (enabled ? "" : " (disabled)");
        }

        /// <summary>What names an element that shows no text: its automation id, else its image's file (or URL).</summary>
        static string Name(Element element, ImageSource image) => element.AutomationId ?? (image as FileImageSource)?.File ?? (image as UriImageSource)?.Uri?.ToString()
            ?? element.GetType().GetProperty("ImageUrl")?.GetValue(element) as string ?? element.GetType().Name;

        static bool HasTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>Adds the lines (or, inside a list row, the parts) that an element shows.</summary>
        void Visit(Element element, List<string> output)
        {
            if (element == null || element is VisualElement hidden && !hidden.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    var text = OneLine(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                    if (string.IsNullOrEmpty(text))
                        return;
                    var spans = label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()).ToList() ?? new List<Span>();
                    spans.ForEach(s => texts.Add((OneLine(s.Text), s)));
                    output.Add(HasTap(label) || spans.Count > 0 ? Tappable(text, label) : text);
                    texts.Add((text, label));
                    lastLabel = text;
                    return;
                case Button button:
                    output.Add(Tappable(string.IsNullOrEmpty(button.Text) ? Name(button, button.ImageSource) : OneLine(button.Text), button, button.IsEnabled)
                        + (!string.IsNullOrEmpty(button.Text) && button.ImageSource is FileImageSource icon ? " (" + icon.File + ")" : ""));
                    return;
                case InputView input:
                    var value = input is Entry entry && entry.IsPassword && !string.IsNullOrEmpty(input.Text) ? new string('*', input.Text.Length) : OneLine(input.Text);
                    output.Add(Field(input, (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder, value));
                    return;
                case Switch toggle:
                    output.Add(Field(toggle, null, toggle.IsToggled ? "on" : "off"));
                    return;
                case Picker picker:
                    output.Add(Field(picker, picker.Title, picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null));
                    return;
                case DatePicker date:
                    output.Add(Field(date, date.GetType().GetProperty("Title")?.GetValue(date) as string, date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    return;
                case TimePicker time:
                    output.Add(Field(time, null, time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture)));
                    return;
                case Segments segments:
                    var options = ((System.Collections.IEnumerable)segments.GetType().GetProperty("Children")?.GetValue(segments))?.Cast<object>()
                        .Select(o => o.GetType().GetProperty("Text")?.GetValue(o) as string).ToList() ?? new List<string>();
                    texts.AddRange(options.Select((o, i) => (o, (object)(segments, i))));
                    output.Add("segments: " + string.Join(" | ", options.Select((o, i) => i == segments.SelectedSegment ? "*" + o + "*" : o)));
                    return;
                case ListView list:
                    Rows(list, output);
                    return;
                case WebView web:
                    output.Add("web: " + ((web.Source as UrlWebViewSource)?.Url ?? OneLine((web.Source as HtmlWebViewSource)?.Html)));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        output.Add("(loading)");
                    return;
                case Image image:
                    if (HasTap(image))
                        output.Add(Tappable(Name(image, image.Source), image));
                    return;
            }
            var before = output.Count;
            var named = lastLabel;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Visit(child, output);
            // A view that takes a tap but shows no text (an empty field that opens a page) is named by the label before it.
            if (output.Count == before && element is View blank && HasTap(blank))
                output.Add(Tappable("(" + (named ?? Name(blank, null)) + ")", blank));
        }

        /// <summary>An input field: shown as &lt;name: value&gt;, found by its placeholder or title, the label before it, its automation id, else the type name it shows.</summary>
        string Field(VisualElement input, string own, string value)
        {
            var names = new[] { own, lastLabel, input.AutomationId }.Where(n => !string.IsNullOrEmpty(n)).DefaultIfEmpty(input.GetType().Name).ToArray();
            lastLabel = null;
            fields.Add((names, input));
            return "<" + (names.FirstOrDefault() ?? input.GetType().Name) + (string.IsNullOrEmpty(value) ? "" : ": " + value) + ">"
                + (input.IsEnabled ? "" : " (disabled)");
        }

        /// <summary>A list's header, its rows (one line each, "- " and the row's parts) under their group headers ("## "), and its footer.</summary>
        void Rows(ListView list, List<string> output)
        {
            lists.Add(list);
            Visit(list.HeaderElement, output);
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    output.Add("## " + string.Join(" | ", Parts(group.HeaderContent)));
                    foreach (var cell in group)
                        Row(list, cell, output);
                }
            }
            else
            {
                foreach (var cell in items)
                    Row(list, cell, output);
            }
            Visit(list.FooterElement, output);
        }

        void Row(ListView list, Cell cell, List<string> output)
        {
            var start = texts.Count;
            var line = string.Join(" | ", Parts(cell));
            inRows.AddRange(texts.Skip(start).Select(t => (t.Text, t.Target, line)));
            output.Add("- " + line + (list.SelectedItem != null && list.SelectedItem == cell.BindingContext ? " (selected)" : ""));
            texts.Add((line, cell));
            // Every row of the list is realised and counts as appearing, whether or not it would
            // fit on the screen, and each cell raises ItemAppearing only once in its life; a real
            // ListView raises it as rows scroll into view, again after they scroll back.
            if (!appeared.TryGetValue(cell, out _))
            {
                appeared.Add(cell, null);
                list.SendCellAppearing(cell);
            }
        }

        List<string> Parts(Cell cell)
        {
            var parts = new List<string>();
            if (cell is TextCell textCell)
            {
                parts.Add(textCell.Text);
                parts.Add(textCell.Detail);
                texts.Add((textCell.Text, cell));
            }
            else if (cell is ViewCell viewCell && viewCell.View != null)
            {
                FormsDisplay.Render(viewCell.View);
                Visit(viewCell.View, parts);
            }
            return parts.Where(p => !string.IsNullOrEmpty(p)).ToList();
        }

        /// <summary>Runs a command line; answers what went wrong, or null.</summary>
        public string Run(string line)
        {
            if (line.Length == 0)
                return null;
            lock (notices)
            {
                notices.Clear();
            }
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            Print();
            switch (verb)
            {
                case "tap":
                    return Tap(rest);
                case "type":
                    return WithField(rest, (field, text) =>
                    {
                        if (!(field is InputView input))
                            return "not a text field";
                        // Unlike typing on a device, which changes Text once per keystroke and
                        // raises Completed only when the done key is pressed, this sets the whole
                        // text in one step, so TextChanged fires once and Completed always
                        // follows; focus is given and taken away around it rather than staying on
                        // the field.
                        input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                        input.Text = text;
                        (input as Entry)?.SendCompleted();
                        (input as Editor)?.SendCompleted();
                        input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                        return null;
                    });
                case "pick":
                    return WithField(rest, (field, item) =>
                    {
                        var index = (field as Picker)?.Items.ToList().FindIndex(i => Same(i, item)) ?? -1;
                        if (index < 0)
                            return field is Picker ? $"no item \"{item}\"" : "not a picker";
                        ((Picker)field).SelectedIndex = index;
                        return null;
                    });
                case "toggle":
                    return WithField(rest, (field, none) =>
                    {
                        if (!(field is Switch toggle))
                            return "not a switch";
                        toggle.IsToggled = !toggle.IsToggled;
                        return null;
                    });
                case "date":
                    return Date(rest);
                case "time":
                    return Time(rest);
                case "pull":
                    var pulled = lists.FirstOrDefault(l => l.IsPullToRefreshEnabled);
                    if (pulled == null)
                        return "no list here can be pulled to refresh";
                    ((IListViewController)pulled).SendRefreshing();
                    return null;
                case "back":
                    return Back();
                case "answer":
                    return FormsDisplay.Answer(rest) ? null : $"no open alert with a button \"{rest}\"";
                case "link":
                    runner.Link(rest);
                    return null;
                case "sleep":
                    runner.Sleep();
                    return null;
                case "resume":
                    runner.Resume();
                    return null;
                case "wait":
                    return ((AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService)).GoOffNext() ? null : "no alarm is set";
                case "notification":
                    var shown = NotificationManager.Active.LastOrDefault(n => n.Value.ToString().IndexOf(rest, StringComparison.OrdinalIgnoreCase) >= 0);
                    if (shown.Value == null)
                        return $"no notification \"{rest}\" in the shade";
                    NotificationManager.Open(shown.Key);
                    return null;
                default:
                    return Help;
            }
        }

        /// <summary>
        /// What shows the text (its exact text, case aside, else the first that contains it); "TEXT#N" is the Nth
        /// of those in screen order.
        /// </summary>
        static T Find<T>(List<T> shown, string text, Func<T, IEnumerable<string>> names)
        {
            var n = 1;
            var hash = text.LastIndexOf('#');
            if (hash > 0 && int.TryParse(text.Substring(hash + 1), out n))
                text = text.Substring(0, hash);
            var exact = shown.Where(s => names(s).Any(x => Same(x, text))).Distinct().ToList();
            var found = exact.Count > 0 ? exact : shown.Where(s => names(s).Any(x => x?.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)).Distinct().ToList();
            return n >= 1 && n <= found.Count ? found[n - 1] : default;
        }

        static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        string Tap(string text)
        {
            if (FormsDisplay.Dialogs.Count > 0 || Dialog.Showing.Count > 0)
                return "a dialog is open (answer it or go back)";
            var at = text.IndexOf(" @ ", StringComparison.Ordinal);
            var target = at < 0 ? Find(texts, text, t => new[] { t.Text }).Target
                : Find(inRows.Where(t => t.Row.IndexOf(text.Substring(at + 3).Trim(), StringComparison.OrdinalIgnoreCase) >= 0).ToList(),
                    text.Substring(0, at), t => new[] { t.Text }).Target;
            switch (target)
            {
                case null:
                    return $"no \"{text}\" on the screen";
                case AndroidX.AppCompat.Widget.Toolbar bar:
                    bar.NavigationOnClickListener.OnClick(bar);
                    return null;
                case ToolbarItem item:
                    if (!item.IsEnabled)
                        return "disabled";
                    ((IMenuItemController)item).Activate();
                    return null;
                case Page tab:
                    ((TabbedPage)tab.Parent).CurrentPage = tab;
                    return null;
                case ValueTuple<Segments, int> segment:
                    segment.Item1.SelectedSegment = segment.Item2;
                    return null;
                case Span span:
                    var label = (Label)span.Parent.Parent;
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(label);
                    return null;
            }
            // A tap goes to the nearest element that takes it: a button, a view with a tap gesture, or a list row.
            for (var element = (Element)target; element != null && !(element is Page); element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled)
                    return "disabled";
                if (element is Button button)
                {
                    button.SendClicked();
                    return null;
                }
                if (element is View view && HasTap(view))
                {
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    return null;
                }
                if (element is Cell cell && cell.Parent is ListView list)
                {
                    var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    var index = items.GetGroupAndIndexOfItem(cell.BindingContext);
                    if (list.IsGroupingEnabled)
                        list.NotifyRowTapped(index.Item1, index.Item2, cell);
                    else
                        list.NotifyRowTapped(items.IndexOf(cell), cell);
                    return null;
                }
            }
            return $"\"{text}\" takes no tap";
        }

        /// <summary>Finds the field named by the longest leading words of the text (or a quoted name) and acts on it with the rest.</summary>
        string WithField(string text, Func<VisualElement, string, string> act)
        {
            if (FormsDisplay.Dialogs.Count > 0)
                return "an alert is open (answer it or go back)";
            var words = text.Split(' ');
            for (var n = words.Length; n > 0; n--)
            {
                var name = string.Join(" ", words.Take(n)).Trim().Trim('"');
                if (name.Length > 0 && Find(fields, name, f => f.Names).Field is VisualElement input)
                    return input.IsEnabled ? act(input, string.Join(" ", words.Skip(n)).Trim()) : "disabled";
            }
            return $"no field \"{text}\" on the screen";
        }

        string Date(string text)
        {
            var space = text.LastIndexOf(' ');
            if (!DateTime.TryParseExact(text.Substring(space + 1), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return "date FIELD yyyy-mm-dd";
            var name = space < 0 ? "" : text.Substring(0, space).Trim();
            var open = Dialog.Showing.OfType<DatePickerDialog>().LastOrDefault(d => name.Length == 0 || Same(DialogTitle(d), name));
            if (open != null)
            {
                open.Pick(date.Year, date.Month - 1, date.Day);
                return null;
            }
            return WithField(name + " " + text.Substring(space + 1), (field, none) =>
            {
                if (!(field is DatePicker picker))
                    return "not a date picker";
                picker.Date = date;
                return null;
            });
        }

        string Time(string text)
        {
            var space = text.LastIndexOf(' ');
            if (!TimeSpan.TryParseExact(text.Substring(space + 1), @"h\:mm", CultureInfo.InvariantCulture, out var time))
                return "time FIELD HH:MM";
            var open = Dialog.Showing.OfType<TimePickerDialog>().LastOrDefault();
            if (open != null)
            {
                open.Pick(time.Hours, time.Minutes);
                return null;
            }
            return WithField(text, (field, none) =>
            {
                if (!(field is TimePicker picker))
                    return "not a time picker";
                picker.Time = time;
                return null;
            });
        }

        /// <summary>The back key: closes the open dialog or popup, else goes back a page; at the app's first page the app goes to the background.</summary>
        string Back()
        {
            if (FormsDisplay.Dialogs.Count > 0)
            {
                FormsDisplay.Answer(null);
                return null;
            }
            var dialog = Dialog.Showing.LastOrDefault();
            if (dialog != null)
            {
                dialog.Hide();
                return null;
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return null;
            }
            var app = FormsDisplay.Application;
            var top = app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage;
            if (top.SendBackButtonPressed())
                return null;
            if (app.NavigationProxy.ModalStack.Count > 0)
            {
                app.MainPage.Navigation.PopModalAsync();
                return null;
            }
            runner.Sleep();
            return "back on the first page: the app went to the background (resume brings it back)";
        }
    }
}
