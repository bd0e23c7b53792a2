// Stand-in for the phone's display: what is on the screen, as text, and the named elements on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public static class Screen
    {
        static readonly FieldInfo nameScopeValues = typeof(NameScope).GetField("_values", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Assembly forms = typeof(Element).Assembly;

        /// <summary>
        /// The page on top: the topmost popup, else the topmost modal page, else the main page;
        /// inside a navigation or tabbed page the page shown, inside a flyout page its detail.
        /// </summary>
        public static Page TopPage()
        {
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                return popups[popups.Count - 1];
            return Shown(TopModalOrMain());
        }

        public static Page TopModalOrMain()
        {
            var app = Application.Current;
            if (app == null)
                return null;
            var modals = app.NavigationProxy.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
        }

        /// <summary>
        /// The pages shown from page down: page, its current child, that one's, and so on.
        /// </summary>
        public static List<Page> Chain(Page page)
        {
            var chain = new List<Page>();
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage flyout ? flyout.Detail : (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        /// <summary>
        /// The tabbed page whose tab is shown, if any (none under a popup).
        /// </summary>
        public static MultiPage<Page> Tabs()
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                return null;
            return Chain(TopModalOrMain()).OfType<MultiPage<Page>>().LastOrDefault();
        }

        static Page Shown(Page page)
        {
            var chain = Chain(page);
            return chain.Count > 0 ? chain[chain.Count - 1] : null;
        }

        /// <summary>
        /// The visible named elements of the top page, in tree order, then the open picker (a
        /// focused picker, shown even when the picker itself is hidden). A view built in C# that
        /// no field holds is named by its AutomationId, if it has one.
        /// </summary>
        public static List<(string Name, Element Element)> Named()
        {
            var page = TopPage();
            var result = new List<(string, Element)>();
            if (page == null)
                return result;
            var names = new Dictionary<Element, string>(ReferenceEqualityComparer.Instance);
            var visible = Visible(page);
            foreach (var element in visible)
                AddNames(element, names);
            foreach (var element in visible)
                if (!names.ContainsKey(element) && !string.IsNullOrEmpty(element.AutomationId))
                    names[element] = element.AutomationId;
            foreach (var element in visible)
                if (names.TryGetValue(element, out var name))
                    result.Add((name, element));
            var picker = OpenPicker();
            if (picker != null && !visible.Contains(picker) && names.TryGetValue(picker, out var pickerName))
                result.Add((pickerName, picker));
            return result;
        }

        /// <summary>
        /// The parts of an element that show something or react to a tap (labels, images, inputs,
        /// tappable views), named or not, in tree order: NAME/N is the Nth part of NAME.
        /// </summary>
        public static List<Element> Parts(Element element)
        {
            return Visible(element).Skip(1).Where(e => Describe(e) != "" || (e as View)?.GestureRecognizers.Count > 0).ToList();
        }

        /// <summary>
        /// The element's parts, a line each (after a line break): NAME/N, kind and text.
        /// </summary>
        public static string PartsText(string name, Element element)
        {
            return string.Concat(Parts(element).Select((e, i) => Environment.NewLine + (name + "/" + (i + 1) + " " + e.GetType().Name + " " + Describe(e)).TrimEnd()));
        }

        /// <summary>
        /// The picker whose dialog is open: the focused picker, date picker or time picker.
        /// </summary>
        public static VisualElement OpenPicker()
        {
            var focused = Phone.Focused;
            return focused is Picker || focused is DatePicker || focused is TimePicker ? focused : null;
        }

        /// <summary>
        /// The screen as text: the page's type and title (and the tabs), each visible named element
        /// with its kind and text, then the open picker and dialogs.
        /// </summary>
        public static string Text()
        {
            var page = TopPage();
            if (page == null)
                return "(no page)";
            var lines = new List<string> { page.GetType().Name + " " + Quote(page.Title) };
            var tabs = Tabs();
            if (tabs != null && tabs.Children.Count > 0)
                lines.Add("[tabs] " + string.Join(" | ", tabs.Children.Select(tab => (tab == tabs.CurrentPage ? "*" : "") + tab.Title)));
            var picker = OpenPicker();
            foreach (var (name, element) in Named())
                lines.Add(((element == picker ? "[picker] " : "") + name + " " + element.GetType().Name + " " + Describe(element)).TrimEnd());
            foreach (var map in Visible(page).OfType<Xamarin.Forms.Maps.Map>())
                lines.Add("[map] " + string.Join(" | ", map.Pins.Select(pin => pin.Label)));
            foreach (var dialog in Phone.Dialogs)
                lines.Add(dialog.ToString());
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The element and its visible descendants, in tree order.
        /// </summary>
        public static List<Element> Visible(Element root)
        {
            var visible = new List<Element>();
            Walk(root, visible, new HashSet<Element>(ReferenceEqualityComparer.Instance));
            return visible;
        }

        static void Walk(Element element, List<Element> visible, HashSet<Element> seen)
        {
            if (element is VisualElement v && !v.IsVisible || !seen.Add(element))
                return;
            visible.Add(element);
            if (element is Label label && label.FormattedText != null)
                visible.AddRange(label.FormattedText.Spans);
            if (element is ListView list)
                foreach (Cell cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems)
                    Walk(cell, visible, seen);
            if (element is ViewCell viewCell && viewCell.View != null)
                Walk(viewCell.View, visible, seen);
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (!(child is Page))
                    Walk(child, visible, seen);
        }

        /// <summary>
        /// Names from the fields of the page and of each custom view (x:Name fields, or fields and
        /// properties of views built in C#), and from XAML name scopes (template items).
        /// </summary>
        static void AddNames(Element owner, Dictionary<Element, string> names)
        {
            for (var type = owner.GetType(); type != null && type.Assembly != forms; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    // An element's own name (x:Name style, with an underscore) wins over a plain
                    // field that also holds it, such as a property's backing field.
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(owner) is Element e
                        && (!names.TryGetValue(e, out var held) || !held.Contains('_') && field.Name.Contains('_') && !field.Name.StartsWith("<")))
                        names[e] = field.Name.StartsWith("<") ? field.Name.Substring(1, field.Name.IndexOf('>') - 1) : field.Name;
            if (NameScope.GetNameScope(owner) is NameScope scope && nameScopeValues?.GetValue(scope) is Dictionary<object, string> values)
                foreach (var pair in values)
                    if (pair.Key is Element e && !names.ContainsKey(e))
                        names[e] = pair.Value;
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Label label:
                    return Quote(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                case Span span:
                    return Quote(span.Text);
                case Entry entry:
                    return Input(entry.Text, entry.Placeholder, entry.IsPassword);
                case Editor editor:
                    return Input(editor.Text, editor.Placeholder, false);
                case SearchBar search:
                    return Input(search.Text, search.Placeholder, false);
                case Picker picker:
                    return picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? Quote(picker.Items[picker.SelectedIndex]) : "placeholder " + Quote(picker.Title);
                case DatePicker date:
                    return Quote(date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                case TimePicker time:
                    return Quote(time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
                case Switch toggle:
                    return toggle.IsToggled ? "on" : "off";
                case CheckBox check:
                    return check.IsChecked ? "checked" : "unchecked";
                case Frame knob when knob.Parent is Layout<View> track && track.Children.Count == 1 && track.GestureRecognizers.Count > 0
                                     && (knob.HorizontalOptions.Alignment == LayoutAlignment.Start || knob.HorizontalOptions.Alignment == LayoutAlignment.End):
                    // The knob of a switch drawn from layouts (the only child of a tappable track):
                    // the side it sits on.
                    return knob.HorizontalOptions.Alignment == LayoutAlignment.End ? "at end" : "at start";
                case Button button:
                    return Quote(button.Text);
                case Image image:
                    return Source(image.Source);
                case ImageButton imageButton:
                    return Source(imageButton.Source);
                case WebView web:
                    return web.Source is UrlWebViewSource url ? Quote(url.Url) : web.Source is HtmlWebViewSource ? Quote("(html)") : "";
                case TextCell cell:
                    return Quote(cell.Text);
                default:
                    return "";
            }
        }

        static string Input(string text, string placeholder, bool password)
        {
            if (string.IsNullOrEmpty(text))
                return "placeholder " + Quote(placeholder);
            return Quote(password ? new string('•', text.Length) : text);
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case null:
                    return "";
                case FileImageSource file:
                    return Quote(file.File);
                case UriImageSource uri:
                    var text = uri.Uri?.OriginalString ?? "";
                    return Quote(text.StartsWith("data:") && text.Length > 40 ? text.Substring(0, 40) + "..." : text);
                case StreamImageSource _:
                    return Quote("(stream)");
                default:
                    return Quote(source.ToString());
            }
        }

        public static string Quote(string text)
        {
            return "\"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }
    }
}
