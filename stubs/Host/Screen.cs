// Stand-in for the phone platform: the text screen, what the phone would draw for the visible page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// One walk of the visible page: the printed lines, and what a user can tap or fill in on them.
    /// </summary>
    internal class Screen
    {
        /// <summary>
        /// Something on screen to act on: its texts (a button's, a field's name, an item's labels).
        /// </summary>
        public class Target
        {
            public List<string> Texts = new List<string>();
            public Element Element;
            public Action<string> Tap;

            public string Name => Texts.FirstOrDefault() ?? "";

            /// <summary>
            /// 0 when one text (or all of them) is the query, 1 when they contain it, -1 otherwise.
            /// </summary>
            public int Match(string query)
            {
                if (Texts.Contains(query) || string.Join(" | ", Texts) == query)
                    return 0;
                return string.Join(" | ", Texts).IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : -1;
            }
        }

        private static readonly ConditionalWeakTable<Element, Dictionary<object, (DataTemplate Template, Element View)>> _realized =
            new ConditionalWeakTable<Element, Dictionary<object, (DataTemplate, Element)>>();

        private static readonly FieldInfo _inner = typeof(RoutingEffect).GetField("Inner", BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly List<string> _lines = new List<string>();
        private readonly List<List<string>> _collectors = new List<List<string>>();
        private string _label;
        private int _depth;

        public readonly List<Target> Taps = new List<Target>();
        public readonly List<Target> Fields = new List<Target>();
        public readonly List<WebView> WebViews = new List<WebView>();
        public readonly List<ItemsView> Lists = new List<ItemsView>();

        public static readonly Dictionary<string, Action<VisualElement>> TapEffects = new Dictionary<string, Action<VisualElement>>();

        /// <summary>
        /// The pages shown now, outermost first: the modal top or main page, then each container's shown page.
        /// For the pages' lifecycle (menu false) a flyout page shows its menu and its detail together.
        /// </summary>
        public static List<Page> Shown(bool menu = true)
        {
            var pages = new List<Page>();
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (page != null)
            {
                pages.Add(page);
                switch (page)
                {
                    case NavigationPage navigationPage:
                        page = navigationPage.CurrentPage;
                        break;
                    case FlyoutPage flyoutPage:
                        if (!menu && flyoutPage.Flyout != null)
                            pages.Add(flyoutPage.Flyout);
                        page = menu && flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail;
                        break;
                    case TabbedPage tabbedPage:
                        page = tabbedPage.CurrentPage;
                        break;
                    case CarouselPage carouselPage:
                        page = carouselPage.CurrentPage;
                        break;
                    default:
                        page = null;
                        break;
                }
            }
            return pages;
        }

        public static Screen Read()
        {
            var screen = new Screen();
            var page = Shown().LastOrDefault();
            if (page == null)
            {
                screen._lines.Add("== (no page) ==");
                return screen;
            }

            // A page that draws its own title bar has no Title; its type names it then.
            screen._lines.Add($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
            foreach (var item in page.ToolbarItems)
            {
                screen.Add($"[{item.Text}]", item.Text);
                screen.Taps.Add(new Target { Texts = { item.Text }, Element = item, Tap = _ => ((IMenuItemController)item).Activate() });
            }
            screen.Walk(page);
            return screen;
        }

        public override string ToString() => string.Join(Environment.NewLine, _lines);

        private void Add(string line, string text)
        {
            if (string.IsNullOrWhiteSpace(line))
                return;
            _lines.Add(new string(' ', _depth * 2) + line.Trim());
            if (!string.IsNullOrWhiteSpace(text))
            {
                foreach (var collector in _collectors)
                    collector.Add(text.Trim());
            }
        }

        private Target AddTap(Element element, Action<string> tap, string text = null)
        {
            var target = new Target { Element = element, Tap = tap };
            if (text != null)
                target.Texts.Add(text);
            Taps.Add(target);
            return target;
        }

        private string FieldName(string name) => string.IsNullOrWhiteSpace(name) ? _label ?? "" : name;

        private void AddField(Element element, string name, string value)
        {
            Fields.Add(new Target { Texts = { name }, Element = element });
            Add($"{name}: {value}", value);
        }

        /// <summary>
        /// The tap a touch on this element would cause: its tap gesture or a platform tap effect.
        /// </summary>
        private static Action<string> GestureTap(Element element)
        {
            if (!(element is View view) || !view.IsEnabled)
                return null;
            // Only the first tap gesture is fired, and its NumberOfTapsRequired is ignored, so one
            // tap stands for a double tap too; Android fires each tap recognizer on the view whose
            // tap count is met.
            var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (gesture != null)
                return _ => gesture.SendTapped(view);
            // A routing effect keeps the id it resolves in the effect it wraps.
            var effect = view.Effects.Select(e => e is RoutingEffect ? (Effect)_inner.GetValue(e) : e)
                .Select(e => e?.ResolveId).FirstOrDefault(id => id != null && TapEffects.ContainsKey(id));
            if (effect != null)
                return _ => TapEffects[effect](view);
            return null;
        }

        private void Walk(Element element)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                return;

            var tap = GestureTap(element);
            var target = tap == null ? null : AddTap(element, tap);
            if (target != null)
                _collectors.Add(target.Texts);

            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        Add(text, text);
                        _label = text.Trim();
                    }
                    break;
                case Button button:
                    Add(button.IsEnabled ? $"[{button.Text}]" : $"[{button.Text}] (disabled)", button.Text);
                    AddTap(button, _ => button.SendClicked(), button.Text);
                    break;
                // An image that no tap could reach prints nothing here, though the phone would
                // draw it; only tappable images get a line, so that a tap can name them.
                case Image image when tap != null || GestureTap(image.Parent) != null || GestureTap(image.Parent?.Parent) != null:
                    // A tappable icon (or picture, such as an avatar) is named by its image file or the
                    // last part of its address, so a tap can name it.
                    var icon = (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri.Segments.Last();
                    if (icon != null)
                        Add($"[{icon}]", icon);
                    break;
                case ImageButton imageButton:
                    var file = (imageButton.Source as FileImageSource)?.File;
                    Add($"[{file}]", file);
                    AddTap(imageButton, _ => imageButton.SendClicked(), file);
                    break;
                case Entry entry:
                    AddField(entry, FieldName(entry.Placeholder), entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text);
                    break;
                case InputView input:
                    AddField(input, FieldName(input.Placeholder), input.Text);
                    break;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    AddField(picker, FieldName(picker.Title), $"{selected} ({string.Join(" | ", picker.Items)})".Trim());
                    break;
                case DatePicker datePicker:
                    AddField(datePicker, FieldName(null), datePicker.Date.ToString(datePicker.Format));
                    break;
                case TimePicker timePicker:
                    AddField(timePicker, FieldName(null), DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format));
                    break;
                case Switch toggle:
                    var name = FieldName(null);
                    Add($"{name}: {(toggle.IsToggled ? "on" : "off")}", null);
                    AddTap(toggle, _ => toggle.IsToggled = !toggle.IsToggled, name);
                    break;
                case CheckBox checkBox:
                    Add($"[{(checkBox.IsChecked ? "x" : " ")}] {_label}", null);
                    AddTap(checkBox, _ => checkBox.IsChecked = !checkBox.IsChecked, _label ?? "");
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Add("(loading)", null);
                    break;
                case WebView webView:
                    WebViews.Add(webView);
                    if (webView.Source is HtmlWebViewSource html)
                    {
                        foreach (var line in HtmlText(html.Html))
                            Add(line, line);
                    }
                    else if (webView.Source is UrlWebViewSource url && !string.IsNullOrEmpty(url.Url))
                    {
                        // A page given by address is neither fetched nor drawn as it would be on
                        // the phone; only the address is printed, taken from Browser.At when that
                        // gives one, else from the source.
                        Add($"(web page {Browser.At(webView) ?? url.Url})", null);
                    }
                    break;
                case ListView listView:
                    Walk(listView.Header as Element);
                    WalkItems(listView, listView.ItemsSource, listView.IsGroupingEnabled, listView.GroupHeaderTemplate, listView.ItemTemplate,
                        (group, index, item, cell) =>
                        {
                            if (listView.IsGroupingEnabled)
                                listView.NotifyRowTapped(group, index, cell as Cell);
                            else
                                listView.NotifyRowTapped(index, cell as Cell);
                        });
                    Walk(listView.Footer as Element);
                    break;
                case CarouselView carouselView:
                    WalkItems(carouselView, carouselView.ItemsSource, false, null, carouselView.ItemTemplate, null);
                    break;
                case ItemsView itemsView:
                    Lists.Add(itemsView);
                    var structured = itemsView as StructuredItemsView;
                    var grouped = itemsView as GroupableItemsView;
                    Walk(structured?.Header as Element);
                    if (itemsView.ItemsSource?.Cast<object>().Any() != true)
                    {
                        if (itemsView.EmptyView is string empty)
                            Add(empty, empty);
                        else
                            Walk(itemsView.EmptyView as Element);
                    }
                    WalkItems(itemsView, itemsView.ItemsSource, grouped?.IsGrouped == true, grouped?.GroupHeaderTemplate, itemsView.ItemTemplate,
                        itemsView is SelectableItemsView selectable ? (group, index, item, view) => Select(selectable, item) : (Action<int, int, object, Element>)null);
                    Walk(structured?.Footer as Element);
                    break;
                case Grid grid:
                    foreach (var child in grid.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn))
                        Walk(child);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        Walk(child);
                    break;
            }

            if (target != null)
                _collectors.Remove(target.Texts);
        }

        private static void Select(SelectableItemsView view, object item)
        {
            if (view.SelectionMode == SelectionMode.Single)
                view.SelectedItem = item;
            else if (view.SelectionMode == SelectionMode.Multiple && !view.SelectedItems.Remove(item))
                view.SelectedItems.Add(item);
        }

        private void WalkItems(Element list, IEnumerable source, bool grouped, DataTemplate headerTemplate, DataTemplate template, Action<int, int, object, Element> select)
        {
            if (source == null)
                return;
            var group = 0;
            _depth++;
            foreach (var entry in source)
            {
                var g = group++;
                if (!grouped)
                {
                    Item(list, entry, template, select == null ? null : (Action<Element>)(view => select(0, g, entry, view)));
                    continue;
                }
                if (headerTemplate != null)
                    Item(list, entry, headerTemplate, null, "# ");
                var index = 0;
                foreach (var item in (IEnumerable)entry)
                {
                    var i = index++;
                    Item(list, item, template, select == null ? null : (Action<Element>)(view => select(g, i, item, view)));
                }
            }
            _depth--;
        }

        /// <summary>
        /// Prints an item through its template, on one line when it holds no list of its own. Tapping it fires
        /// the innermost tap gesture that shows the text, else selects it as the list would.
        /// </summary>
        private void Item(Element list, object item, DataTemplate template, Action<Element> select, string bullet = "- ")
        {
            var view = Realize(list, item, template);
            var start = _lines.Count;
            var target = select == null ? new Target() : AddTap(view, null);
            var first = Taps.Count;
            _collectors.Add(target.Texts);
            _depth++;
            switch (view)
            {
                case null:
                    Add(item?.ToString(), item?.ToString());
                    break;
                case TextCell textCell:
                    Add(textCell.Text, textCell.Text);
                    Add(textCell.Detail, textCell.Detail);
                    break;
                case ViewCell viewCell:
                    Walk(viewCell.View);
                    break;
                default:
                    Walk(view);
                    break;
            }
            _depth--;
            _collectors.Remove(target.Texts);
            var inner = Taps.GetRange(first, Taps.Count - first);

            var indent = new string(' ', _depth * 2);
            var lines = _lines.Skip(start).ToList();
            if (lines.Count > 0 && lines.Any(l => l[indent.Length + 2] == ' '))
            {
                _lines[start] = indent + bullet + lines[0].Trim();
            }
            else
            {
                _lines.RemoveRange(start, lines.Count);
                _lines.Add(indent + bullet + string.Join(" | ", lines.Select(l => l.Trim())));
            }

            if (select == null)
                return;
            target.Tap = query =>
            {
                var gesture = Best(inner.Where(t => t.Element is View v && GestureTap(v) != null), query);
                if (gesture != null)
                    gesture.Tap(query);
                else
                    select(view);
            };
        }

        /// <summary>
        /// The best match for a query: an exact one before a partial one, then the one with fewest texts.
        /// </summary>
        public static Target Best(IEnumerable<Target> targets, string query) => targets
            .Select((target, order) => (target, order, match: target.Match(query)))
            .Where(t => t.match >= 0)
            .OrderBy(t => t.match).ThenBy(t => t.target.Texts.Count).ThenBy(t => t.order)
            .Select(t => t.target)
            .FirstOrDefault();

        /// <summary>
        /// The item's view from its template (or template selector), made once per item and kept.
        /// </summary>
        private static Element Realize(Element list, object item, DataTemplate template)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            if (template == null || item == null)
                return null;
            var realized = _realized.GetOrCreateValue(list);
            if (realized.TryGetValue(item, out var known) && known.Template == template)
                return known.View;
            // The view is never recycled, unlike Android's list views, which reuse a view for
            // other items as the list scrolls; here each item keeps its own view while the list
            // lives and the template stays the same.
            var view = (Element)template.CreateContent();
            view.BindingContext = item;
            view.Parent = list;
            realized[item] = (template, view);
            return view;
        }

        /// <summary>
        /// The readable text of an HTML page, one line per block.
        /// </summary>
        private static IEnumerable<string> HtmlText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return Enumerable.Empty<string>();
            // Scripts and styles are dropped, so they never run and never style the page, unlike
            // Android's WebView; what is left is only the text, split into lines at block ends and
            // line breaks.
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/div|/h\d|/li|/tr|/pre)[^>]*>", "\n", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, "<[^>]+>", "");
            return WebUtility.HtmlDecode(html).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0);
        }
    }
}
