// Part of the Android device stand-in: what is on the phone's screen. It walks the visible pages (the
// top modal page, or MainPage; a FlyoutPage's Flyout and Detail; a NavigationPage's or TabbedPage's
// current page), gives each element the renderer that the loaded assemblies export for its type (or
// nearest base type), sends Appearing and Disappearing as pages come and go, prints what a person
// sees and finds what a command taps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ElleVex.Stubs.Android;
using TK.CustomMap;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AWebView = Android.Webkit.WebView;

namespace ElleVex.Stubs.Device
{
	/// <summary>
	/// Screen keeps two pieces of state between calls: the pages that were shown at the last Walk,
	/// and a weak table that maps each element to its renderer, so an element that is collected
	/// loses its renderer too. Walk has to run before Show. Without it, Native finds no renderer,
	/// and button text and web pages fall back to the Forms values or "(not loaded)". Show rebuilds
	/// Targets on every call. Each target's Tap goes through the same path a user's tap would: the
	/// toolbar's Activate, PerformClick or SendClicked, NotifyRowTapped, or setting the tab or
	/// drawer state. A dimmed item drops the tap. Forget empties the shown list, so the next Walk
	/// sends Appearing to every visible page again.
	/// </summary>
	sealed class Screen
	{
		List<Page> _shown = new List<Page>();
		readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> _renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

		public static List<Page> VisiblePages(Application app)
		{
			var pages = new List<Page>();
			var modal = app?.MainPage?.Navigation.ModalStack;
			Add(modal != null && modal.Count > 0 ? modal[modal.Count - 1] : app?.MainPage, pages);
			return pages;
		}

		static void Add(Page page, List<Page> pages)
		{
			if (page == null)
				return;
			pages.Add(page);
			if (page is FlyoutPage flyout)
			{
				Add(flyout.Flyout, pages);
				Add(flyout.Detail, pages);
			}
			else if (page is IPageContainer<Page> container)
				Add(container.CurrentPage, pages);
		}

		/// <summary>Renderers for new elements first, then the lifecycle of the pages that came and went;
		/// again when an Appearing handler changed what is visible (a page it shows appears too).</summary>
		public void Walk(Application app)
		{
			var now = VisiblePages(app);
			foreach (var page in now)
				Render(page);
			foreach (var page in _shown.Except(now).Reverse())
				page.SendDisappearing();
			var appeared = now.Except(_shown).ToList();
			_shown = now;
			foreach (var page in appeared)
				page.SendAppearing();
			if (!VisiblePages(app).SequenceEqual(now))
				Walk(app);
		}

		public void Forget() => _shown = new List<Page>();

		void Render(Element element)
		{
			if (element is VisualElement shown)
				shown.IsPlatformEnabled = true;
			if (element is VisualElement visual && !_renderers.TryGetValue(visual, out _))
			{
				var type = Registrar.Registered.GetHandlerType(element.GetType());
				if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
				{
					var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, (global::Android.Content.Context)DeviceState.CurrentActivity);
					_renderers.Add(visual, renderer);
					renderer.SetElement(visual);
				}
			}
			foreach (var child in ((IElementController)element).LogicalChildren.Where(c => !(c is Page)).ToList())
				Render(child);
		}

		public global::Android.Views.View Native(VisualElement element) => _renderers.TryGetValue(element, out var r) ? r.View : null;

		// ---- what a person sees, and what a tap reaches ----

		/// <summary>A visible thing a command can reach: its names (text, source) and what a tap does.</summary>
		public sealed class Target
		{
			public string Kind;
			public string[] Names;
			public Action Tap;
			public object Item;
		}

		public List<Target> Targets = new List<Target>();
		TextWriter _out = TextWriter.Null;

		void Line(string indent, string text) => _out.WriteLine(indent + text);

		void Reach(string kind, object item, Action tap, params string[] names) =>
			Targets.Add(new Target { Kind = kind, Item = item, Tap = tap, Names = names.Where(n => !string.IsNullOrEmpty(n)).ToArray() });

		/// <summary>Prints the screen (to TextWriter.Null when only the targets are wanted).</summary>
		public void Show(Application app, TextWriter output)
		{
			_out = output;
			Targets = new List<Target>();
			var modal = app?.MainPage?.Navigation.ModalStack;
			if (modal != null && modal.Count > 0)
			{
				Line("", "modal (over the app):");
				ShowPage(modal[modal.Count - 1], "  ");
			}
			else if (app?.MainPage != null)
				ShowPage(app.MainPage, "");
			_out = TextWriter.Null;
		}

		void ShowPage(Page page, string indent)
		{
			switch (page)
			{
				case FlyoutPage flyout:
					// A phone's drawer covers the detail while it is open; closed, only its icon shows.
					var icon = Source(flyout.IconImageSource ?? flyout.Flyout.IconImageSource);
					Reach("drawer", flyout, () => flyout.IsPresented = !flyout.IsPresented, icon);
					if (flyout.IsPresented)
					{
						Line(indent, $"drawer (open; tap {icon} to close):");
						ShowPage(flyout.Flyout, indent + "  ");
						Line(indent, "behind it: " + Title(flyout.Detail));
					}
					else
					{
						Line(indent, $"drawer (closed; tap {icon} to open)");
						ShowPage(flyout.Detail, indent);
					}
					break;
				case NavigationPage nav:
					if (nav.Navigation.NavigationStack.Count > 1)
						Line(indent, $"(back to: {nav.Navigation.NavigationStack[nav.Navigation.NavigationStack.Count - 2].Title})");
					ShowPage(nav.CurrentPage, indent);
					break;
				case TabbedPage tabs:
					// A tab shows its title, or its icon when it has no title.
					string Tab(Page c) => string.IsNullOrWhiteSpace(c.Title) ? Source(c.IconImageSource) : c.Title;
					Line(indent, "tabs: " + string.Join("  ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"[{Tab(c)}]" : Tab(c))));
					foreach (var child in tabs.Children)
						Reach("tab", child, () => tabs.CurrentPage = child, Tab(child));
					ShowPage(tabs.CurrentPage, indent);
					break;
				case CarouselPage carousel:
					ShowPage(carousel.CurrentPage, indent);
					break;
				default:
					Line(indent, "page: " + page.Title);
					if (page.BackgroundImageSource != null)
						Line(indent + "  ", "background: " + Source(page.BackgroundImageSource));
					var toolbar = page.ToolbarItems.Concat(page.Parent is NavigationPage n ? n.ToolbarItems : Enumerable.Empty<ToolbarItem>()).ToList();
					if (toolbar.Count > 0)
						Line(indent + "  ", "toolbar: " + string.Join(" ", toolbar.Select(t => $"[{t.Text}]" + (t.IsEnabled ? "" : " (dimmed)"))));
					foreach (var t in toolbar)
						Reach("toolbar", t, () => { if (t.IsEnabled) ((IMenuItemController)t).Activate(); }, t.Text);
					if (page is ContentPage content && content.Content != null)
						ShowView(content.Content, indent + "  ", false);
					break;
			}
		}

		static string Title(Page page) => page is IPageContainer<Page> c && c.CurrentPage != null ? Title(c.CurrentPage) : page?.Title;

		static string Source(ImageSource source) => source switch
		{
			FileImageSource f => f.File,
			UriImageSource u => u.Uri?.ToString(),
			null => null,
			_ => source.GetType().Name,
		};

		static TapGestureRecognizer Tapper(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

		/// <summary>A single tap, as Android's gesture handling does it: every recognizer of one tap gets it.</summary>
		static void Tap(View view)
		{
			foreach (var t in view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired == 1).ToList())
				t.SendTapped(view);
		}

		// What names a tap area: its labels' texts and its images' sources.
		static IEnumerable<string> Texts(Element element) =>
			(element is Label l ? new[] { l.Text ?? l.FormattedText?.ToString() } : element is Image i ? new[] { Source(i.Source) } : new string[0])
			.Concat(((IElementController)element).LogicalChildren.SelectMany(Texts));

		void ShowView(View view, string indent, bool inTappable)
		{
			if (view == null || !view.IsVisible)
				return;
			var tapper = Tapper(view);
			var more = indent + "  ";
			if (tapper != null && !(view is Image))
			{
				Line(indent, "tap area:");
				var texts = Texts(view).ToArray();
				Reach("area", view, () => Tap(view), texts);
				indent = more;
			}
			switch (view)
			{
				case Label label:
					Line(indent, "label: " + (label.Text ?? label.FormattedText?.ToString()));
					break;
				case Button button:
					var native = Native(button) as global::Android.Widget.Button;
					var text = native?.Text ?? button.Text;
					Line(indent, $"button: [{text}]" + (button.IsEnabled ? "" : " (dimmed)"));
					Reach("button", button, () =>
					{
						if (!button.IsEnabled) return;
						if (native != null) native.PerformClick(); else ((IButtonController)button).SendClicked();
					}, text);
					break;
				case Entry entry:
					Line(indent, $"entry: \"{entry.Text}\" ({entry.Placeholder})");
					Reach("entry", entry, null, entry.Placeholder);
					break;
				case Editor editor:
					Line(indent, $"editor: \"{editor.Text}\"");
					break;
				case Image image:
					var source = Source(image.Source);
					Line(indent, "image: " + source + (tapper != null ? " (tap)" : ""));
					if (tapper != null)
						Reach("image", image, () => Tap(image), source, source?.Split('/').Last());
					break;
				case WebView web:
					var control = Native(web) as AWebView;
					Line(indent, "web: " + (control?.Url ?? "(not loaded)"));
					Reach("web", web, null);
					if (control?.Url == null)
						break;
					if (!string.IsNullOrEmpty(control.Title))
						Line(indent + "  ", "title: " + control.Title);
					foreach (var l in (control.Text ?? "").Split('\n').Where(t => t.Length > 0))
						Line(indent + "  ", "text: " + l);
					foreach (var link in control.Links)
						Line(indent + "  ", $"link: {link.Text} -> {link.Href}");
					break;
				case ListView list:
					ShowList(list, indent);
					break;
				case TKCustomMap map:
					Line(indent, $"map: centre {map.MapCenter.Latitude:0.####},{map.MapCenter.Longitude:0.####}");
					foreach (var pin in map.CustomPins ?? Enumerable.Empty<TKCustomMapPin>())
					{
						Line(indent + "  ", $"pin: {pin.Title} | {pin.Subtitle}");
						Reach("pin", pin, () => { map.SelectedPin = pin; map.CalloutClickedCommand?.Execute(null); }, pin.Title);
					}
					break;
				case Xamarin.Forms.Maps.Map map:
					Line(indent, "map");
					break;
				default:
					foreach (var child in ((IElementController)view).LogicalChildren.OfType<View>().ToList())
						ShowView(child, indent, inTappable || tapper != null);
					break;
			}
		}

		void ShowList(ListView list, string indent)
		{
			Line(indent, "list:");
			var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			var groups = list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).Select(g => (g, items.GetGroup(g))).ToList()
				: new List<(int, ITemplatedItemsList<Cell>)> { (-1, items) };
			foreach (var (g, cells) in groups)
			{
				if (g >= 0)
					Line(indent + "  ", $"group {g}:");
				for (int i = 0; i < cells.Count; i++)
				{
					var cell = cells[i];
					int row = i, group = g;
					Action tap = () => { if (cell.IsEnabled) { if (group >= 0) list.NotifyRowTapped(group, row, cell); else list.NotifyRowTapped(row, cell); } };
					var mark = cell.IsEnabled ? "" : " (dimmed)";
					switch (cell)
					{
						case TextCell text:
							var icon = cell is ImageCell image ? Source(image.ImageSource) : null;
							Line(indent + "    ", "item: " + text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " | " + text.Detail) + (icon == null ? "" : $" (icon {icon})") + mark);
							Reach("item", cell, tap, text.Text);
							break;
						case ViewCell viewCell:
							Line(indent + "    ", "item:" + mark);
							Reach("item", cell, tap, Texts(viewCell.View).ToArray());
							ShowView(viewCell.View, indent + "      ", false);
							break;
					}
				}
			}
		}
	}
}
