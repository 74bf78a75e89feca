/*
 * Builds a tappable view holding a single white, medium-size label. On tap, the whole view shrinks
 * to 95% and springs back, then it runs an optional callback. The label's font size and colour are
 * exposed read-only.
 */
using System;
using System.Linq;
using Ellevex.Core;
using Xamarin.Forms;

using Ellevex.Core.Models;

namespace Ellevex.Core.HelpClasses
{
	public class AnimatedButton : ContentView{

		Label _textLabel;
		StackLayout _layout;


		public AnimatedButton (string text, Action callback=null)
		{
			// Our layout
			_layout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Padding = 5
			};


			// State label
			_textLabel = new Label {
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				Text = text,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Center
			};

			_layout.Children.Add (_textLabel);


			// Click support
			GestureRecognizers.Add (new TapGestureRecognizer () {
				Command = new Command (async o => {
					// The two scales are awaited in sequence, each 50 ms, so the callback fires
					// only after the full bounce, about 100 ms after the tap.
					await this.ScaleTo (0.95, 50, Easing.CubicOut);
					await this.ScaleTo (1, 50, Easing.CubicIn);
					// The callback defaults to null, so a button built without one still animates
					// on tap.
					if (callback != null)
						callback ();
				})
			});

			// Add to layout
			Content = _layout;
		}

		// Text properties (from label)
		public virtual double FontSize {
			get { return _textLabel.FontSize; }
		}

		public virtual Color TextColor {
			get { return _textLabel.TextColor; }
		}

	}
}
