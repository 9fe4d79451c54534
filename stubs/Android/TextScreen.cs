// Stand-in for the phone's screen and touch (no Android here): shows the Forms app as text and
// drives it from typed commands. One UI thread runs the loop: queued work, timer ticks and, when
// those are done, the next command. It does for the page shown what a renderer would: enables
// it for the platform and sends Appearing and Disappearing when the page shown changes.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class TextScreen
    {
        static readonly BlockingCollection<Action> posted = new BlockingCollection<Action>();
        static readonly BlockingCollection<Action> commands = new BlockingCollection<Action>();
        static readonly List<object> dialogs = new List<object>();
        static readonly FieldInfo namesField = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);
        static Thread uiThread;
        static Application app;
        static Page shown;
        static bool quit;
        static DateTime waitUntil;
        static string lastPrinted;

        internal static bool IsUiThread => Thread.CurrentThread == uiThread;

        internal static void Post(Action action)
        {
            posted.Add(action);
        }

        internal static void Quit()
        {
            quit = true;
        }

        internal static void Load(Application application)
        {
            uiThread = Thread.CurrentThread;
            app = application;
            // Alerts and action sheets are only recorded and listed as text until an answer
            // command settles them; no native dialog is shown, unlike on Android.
            MessagingCenter.Subscribe<Page, AlertArguments>(app, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(app, Page.ActionSheetSignalName, (page, args) => dialogs.Add(args));
            Sync();
        }

        /// <summary>
        /// Runs the UI loop until quit or the end of the input, each line of which is a command.
        /// </summary>
        public static void Run(TextReader input)
        {
            SynchronizationContext.SetSynchronizationContext(new ScreenContext());
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    string command = line;
                    commands.Add(() => Execute(command));
                }
                commands.Add(Quit);
            }) { IsBackground = true }.Start();

            bool printDue = true;
            while (!quit)
            {
                Action work;
                if (!posted.TryTake(out work))
                {
                    var waitLeft = waitUntil - DateTime.Now;
                    bool waiting = waitLeft > TimeSpan.Zero;
                    if (Print(printDue && !waiting))
                        printDue = false;
                    if (waiting)
                    {
                        if (!posted.TryTake(out work, waitLeft))
                            continue;
                    }
                    else if (BlockingCollection<Action>.TakeFromAny(new[] { posted, commands }, out work) == 1)
                        printDue = true;
                }
                work();
                Sync();
            }
            MessagingCenter.Unsubscribe<Page, AlertArguments>(app, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(app, Page.ActionSheetSignalName);
        }

        /// <summary>
        /// The pages on the screen, from the application's main page (or the modal page on top)
        /// down to the page the user sees.
        /// </summary>
        static List<Page> Chain()
        {
            var chain = new List<Page>();
            var modals = app.MainPage.Navigation.ModalStack;
            Page page = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage flyout ? flyout.Detail : (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        static void Sync()
        {
            var chain = Chain();
            foreach (var page in chain)
                page.IsPlatformEnabled = true;
            if (chain[0] is FlyoutPage flyout)
                flyout.Flyout.IsPlatformEnabled = true;
            var leaf = chain[chain.Count - 1];
            if (leaf != shown)
            {
                var old = shown;
                shown = leaf;
                old?.SendDisappearing();
                leaf.SendAppearing();
            }
        }

        static bool Print(bool always)
        {
            string text = Render();
            bool print = always || text != lastPrinted;
            if (print)
                Console.Write(text);
            lastPrinted = text;
            return print;
        }

        static string Render()
        {
            var chain = Chain();
            var leaf = chain[chain.Count - 1];
            var lines = new List<string> { "== " + (string.IsNullOrEmpty(leaf.Title) ? leaf.GetType().Name : leaf.Title) + " ==" };
            foreach (var tabs in chain.OfType<TabbedPage>())
                lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "*" + c.Title + "*" : c.Title)));
            var tools = chain.SelectMany(p => p.ToolbarItems).Select(ToolName).Where(n => n != "").ToList();
            if (tools.Count > 0)
                lines.Add("toolbar: " + string.Join(" ", tools.Select(t => "[" + t + "]")));
            if (Menu(chain) is Page menu)
            {
                lines.Add("menu:");
                foreach (var view in Views(menu))
                    Describe(view, lines);
                lines.Add("page:");
            }
            foreach (var view in Views(leaf))
                Describe(view, lines);
            foreach (var dialog in dialogs)
            {
                if (dialog is AlertArguments alert)
                    lines.Add("alert: " + alert.Title + ": " + alert.Message + " " + string.Join(" ", AlertButtons(alert).Select(b => "[" + b + "]")));
                else if (dialog is ActionSheetArguments sheet)
                    lines.Add("sheet: " + sheet.Title + " " + string.Join(" ", SheetButtons(sheet).Select(b => "[" + b + "]")));
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine + Environment.NewLine;
        }

        static string ToolName(ToolbarItem item)
        {
            return !string.IsNullOrEmpty(item.Text) ? item.Text : FileOf(item.IconImageSource) ?? "";
        }

        static string FileOf(ImageSource source)
        {
            return (source as FileImageSource)?.File;
        }

        static IEnumerable<string> AlertButtons(AlertArguments alert)
        {
            return new[] { alert.Accept, alert.Cancel }.Where(b => b != null);
        }

        static IEnumerable<string> SheetButtons(ActionSheetArguments sheet)
        {
            return sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null);
        }

        /// <summary>
        /// The visible views under an element that show as a line, in order; layouts are walked
        /// through.
        /// </summary>
        static IEnumerable<View> Views(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            if (element is View view && IsLeaf(view))
            {
                yield return view;
                yield break;
            }
            foreach (var child in element.LogicalChildren.ToList())
                foreach (var inner in Views(child))
                    yield return inner;
        }

        static bool IsLeaf(View view)
        {
            return view is Label || view is InputView || view is Picker || view is DatePicker || view is Button || view is Image || view is ListView;
        }

        static void Describe(View view, List<string> lines)
        {
            string value = Value(view);
            if (value == null)
                return;
            string name = NameOf(view);
            lines.Add("  " + Kind(view) + (name == null ? "" : " " + name) + ": " + value);
            if (view is ListView list)
            {
                int row = 0;
                foreach (var cell in Cells(list))
                {
                    string text = string.Join(" | ", Views(cell.Item2).Select(v => Value(v)).Where(v => !string.IsNullOrEmpty(v)));
                    lines.Add(cell.Item1 == null ? "    [" + text + "]" : "    " + row++ + ": " + text);
                }
            }
        }

        static string Kind(View view)
        {
            return view is Label ? "label" : view is SearchBar ? "search" : view is Editor ? "editor" : view is InputView ? "entry"
                : view is Picker ? "picker" : view is DatePicker ? "date" : view is Button ? "button" : view is Image ? "image"
                : "list";
        }

        /// <summary>
        /// What the view shows; null for an empty label, which shows nothing.
        /// </summary>
        static string Value(View view)
        {
            switch (view)
            {
                case Label label:
                    return string.IsNullOrEmpty(label.Text) ? null : label.Text;
                case InputView input:
                    string text = input.Text ?? "";
                    if (input is Entry secret && secret.IsPassword)
                        text = new string('*', text.Length);
                    return "\"" + text + "\"" + (string.IsNullOrEmpty(input.Placeholder) ? "" : " (" + input.Placeholder + ")");
                case Picker picker:
                    return picker.SelectedItem?.ToString() ?? "";
                case DatePicker date:
                    return date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case Button button:
                    return !string.IsNullOrEmpty(button.Text) ? button.Text : FileOf(button.ImageSource) ?? "";
                case Image image:
                    return FileOf(image.Source) ?? "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The x:Name of a view: its StyleId, else the name it has in the name scope of a page on
        /// the screen.
        /// </summary>
        static string NameOf(Element element)
        {
            if (!string.IsNullOrEmpty(element.StyleId))
                return element.StyleId;
            var chain = Chain();
            foreach (var page in Menu(chain) is Page menu ? chain.Concat(new[] { menu }) : chain)
            {
                if (NameScope.GetNameScope(page) is NameScope names)
                {
                    var name = ((Dictionary<string, object>)namesField.GetValue(names)).FirstOrDefault(n => n.Value == element).Key;
                    if (name != null)
                        return name;
                }
            }
            return null;
        }

        /// <summary>
        /// The rows of a list view, each drawn from its template with the item as binding
        /// context: group headers (with a null item) and items.
        /// </summary>
        static IEnumerable<Tuple<object, View>> Cells(ListView list)
        {
            if (list.ItemsSource == null)
                yield break;
            foreach (var entry in list.ItemsSource)
            {
                if (list.IsGroupingEnabled)
                {
                    yield return Tuple.Create((object)null, CellView(list.GroupHeaderTemplate, entry, list));
                    foreach (var item in (IEnumerable)entry)
                        yield return Tuple.Create(item, CellView(list.ItemTemplate, item, list));
                }
                else
                    yield return Tuple.Create(entry, CellView(list.ItemTemplate, entry, list));
            }
        }

        static View CellView(DataTemplate template, object item, ListView list)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            // Each call builds a fresh cell from the template, so every render and every command
            // sees new row views; a ListView on Android keeps a row's cell while it is on screen.
            var cell = (ViewCell)template.CreateContent();
            cell.Parent = list;
            cell.BindingContext = item;
            return cell.View;
        }

        static IEnumerable<Tuple<object, View>> Rows(ListView list)
        {
            return Cells(list).Where(c => c.Item1 != null);
        }

        static void Execute(string line)
        {
            Console.WriteLine("> " + line);
            var words = line.Trim().Split(new[] { ' ' }, 2);
            string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (verb)
                {
                    case "type":
                        // The whole text is set at once, so TextChanged fires once rather than per
                        // keystroke, and Completed is never sent, unlike typing on Android.
                        Find<InputView>(Split(rest, out string text)).Text = text;
                        break;
                    case "pick":
                        var picker = Find<Picker>(Split(rest, out string item));
                        picker.SelectedIndex = Index(picker.Items.IndexOf(item), item);
                        break;
                    case "date":
                        var datePicker = Find<DatePicker>(Split(rest, out string date));
                        if (!DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
                            throw new CommandError("not a date: " + date);
                        datePicker.Date = day;
                        break;
                    // Only Clicked is sent here; on Android a touch on a button also sends Pressed
                    // and Released.
                    case "click":
                        ((IButtonController)FindInRow<Button>(rest)).SendClicked();
                        break;
                    case "tap":
                        Tap(FindInRow<View>(rest));
                        break;
                    case "tool":
                        var tool = Chain().SelectMany(p => p.ToolbarItems).FirstOrDefault(t => ToolName(t) == rest);
                        ((IMenuItemController)(tool ?? throw new CommandError("no toolbar item " + rest))).Activate();
                        break;
                    case "select":
                        var list = Find<ListView>(Split(rest, out string row));
                        var rows = Rows(list).ToList();
                        list.SelectedItem = rows[Index(int.TryParse(row, out int index) && index < rows.Count ? index : -1, "row " + row)].Item1;
                        break;
                    case "tab":
                        var tabs = Chain().OfType<TabbedPage>().FirstOrDefault() ?? throw new CommandError("no tabs");
                        tabs.CurrentPage = tabs.Children.FirstOrDefault(c => c.Title == rest) ?? throw new CommandError("no tab " + rest);
                        break;
                    case "answer":
                        Answer(rest);
                        break;
                    case "back":
                        Back();
                        break;
                    case "wait":
                        if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                            throw new CommandError("not a number of seconds: " + rest);
                        waitUntil = DateTime.Now.AddSeconds(seconds);
                        break;
                    case "quit":
                        Quit();
                        break;
                    default:
                        throw new CommandError("unknown command " + verb);
                }
            }
            catch (CommandError e)
            {
                Console.WriteLine("?? " + e.Message);
            }
        }

        static string Split(string rest, out string tail)
        {
            var parts = rest.Split(new[] { ' ' }, 2);
            tail = parts.Length > 1 ? parts[1] : "";
            return parts[0];
        }

        static int Index(int index, string what)
        {
            if (index < 0)
                throw new CommandError("no " + what);
            return index;
        }

        /// <summary>
        /// Finds a shown view by x:Name, else by its visible text, placeholder or image file.
        /// </summary>
        static T Find<T>(string name, IEnumerable<View> among = null) where T : View
        {
            return Named<T>(name, among ?? ShownViews()).FirstOrDefault()
                ?? throw new CommandError("no " + typeof(T).Name.ToLowerInvariant() + " " + name);
        }

        static List<T> Named<T>(string name, IEnumerable<View> among) where T : View
        {
            var views = among.OfType<T>().ToList();
            var named = views.Where(v => NameOf(v) == name).ToList();
            return named.Count > 0 ? named : views.Where(v => Value(v) == name || (v as InputView)?.Placeholder == name || Path.GetFileName(Value(v) ?? "") == name).ToList();
        }

        /// <summary>
        /// "NAME" finds a shown view; "NAME N" finds it in row N of a shown list view, or, where
        /// no list view holds it, takes the Nth (from 0) shown view of that name.
        /// </summary>
        static T FindInRow<T>(string rest) where T : View
        {
            var parts = rest.Split(' ');
            if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out int row))
            {
                string name = string.Join(" ", parts.Take(parts.Length - 1));
                var lists = ShownViews().OfType<ListView>().ToList();
                if (Named<T>(name, lists.SelectMany(l => Rows(l)).SelectMany(r => Views(r.Item2))).Count > 0)
                    return Find<T>(name, lists.SelectMany(l => Rows(l).Skip(row).Take(1)).SelectMany(r => Views(r.Item2)).ToList());
                var shown = Named<T>(name, ShownViews());
                return row < shown.Count ? shown[row] : throw new CommandError("no " + typeof(T).Name.ToLowerInvariant() + " " + rest);
            }
            return Find<T>(rest);
        }

        static IEnumerable<View> ShownViews()
        {
            var chain = Chain();
            var views = Views(chain[chain.Count - 1]);
            return Menu(chain) is Page menu ? views.Concat(Views(menu)) : views;
        }

        /// <summary>
        /// The menu of a flyout page, shown while its detail is at the root of its navigation.
        /// </summary>
        static Page Menu(List<Page> chain)
        {
            var flyout = chain[0] as FlyoutPage;
            return flyout != null && !(flyout.Detail is NavigationPage navigation && navigation.StackDepth > 1) ? flyout.Flyout : null;
        }

        /// <summary>
        /// A tap goes to the first tap gesture of the view, or else of the nearest view around it.
        /// </summary>
        static void Tap(View view)
        {
            for (Element e = view; e != null; e = e.Parent)
            {
                // Only the first tap recognizer found gets the tap, and NumberOfTapsRequired is
                // not checked, so a double-tap gesture fires on one tap here, unlike on Android.
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)e);
                    return;
                }
            }
            throw new CommandError("nothing to tap there");
        }

        static void Answer(string button)
        {
            var dialog = dialogs.LastOrDefault() ?? throw new CommandError("no alert or action sheet is open");
            if (dialog is AlertArguments alert && AlertButtons(alert).Contains(button))
                alert.SetResult(button == alert.Accept);
            else if (dialog is ActionSheetArguments sheet && SheetButtons(sheet).Contains(button))
                sheet.SetResult(button);
            else
                throw new CommandError("no button " + button);
            dialogs.Remove(dialog);
        }

        /// <summary>
        /// The back button: closes the modal page on top, else pops the navigation stack.
        /// </summary>
        static void Back()
        {
            // Unlike the Android back button in Xamarin.Forms, the page's OnBackButtonPressed is
            // never asked first. With nothing to pop, this reports an error instead of leaving the
            // app.
            if (app.MainPage.Navigation.ModalStack.Count > 0)
                app.MainPage.Navigation.PopModalAsync();
            else
            {
                var navigation = Chain().OfType<NavigationPage>().LastOrDefault(n => n.StackDepth > 1) ?? throw new CommandError("nothing to go back to");
                navigation.PopAsync();
            }
        }

        /// <summary>
        /// A command that names nothing on the screen, or is not understood.
        /// </summary>
        class CommandError : Exception
        {
            public CommandError(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Continuations of awaited work come back to the UI loop, as on the phone.
        /// </summary>
        class ScreenContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                TextScreen.Post(() => d(state));
            }
        }
    }
}
