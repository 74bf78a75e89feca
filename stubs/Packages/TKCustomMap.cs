// Stand-in for the TK.CustomMap package (not served here): a Map with bindable centre, custom pins,
// the selected pin and the command run when a pin's callout is tapped. The device selects a pin by
// setting SelectedPin and taps its callout by executing CalloutClickedCommand.
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace TK.CustomMap
{
    public class TKCustomMapPin
    {
        public ImageSource Image { get; set; }
        public ImageSource Thumb { get; set; }
        public string ThumbUrl { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public Position Position { get; set; }
        public bool ShowCallout { get; set; }
        public int PoiId { get; set; }
    }

    public class TKCustomMap : Map
    {
        public static readonly BindableProperty MapCenterProperty = BindableProperty.Create(nameof(MapCenter), typeof(Position), typeof(TKCustomMap), default(Position));
        public static readonly BindableProperty CustomPinsProperty = BindableProperty.Create(nameof(CustomPins), typeof(IEnumerable<TKCustomMapPin>), typeof(TKCustomMap));
        public static readonly BindableProperty SelectedPinProperty = BindableProperty.Create(nameof(SelectedPin), typeof(TKCustomMapPin), typeof(TKCustomMap), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty CalloutClickedCommandProperty = BindableProperty.Create(nameof(CalloutClickedCommand), typeof(ICommand), typeof(TKCustomMap));

        public Position MapCenter { get => (Position)GetValue(MapCenterProperty); set => SetValue(MapCenterProperty, value); }
        public IEnumerable<TKCustomMapPin> CustomPins { get => (IEnumerable<TKCustomMapPin>)GetValue(CustomPinsProperty); set => SetValue(CustomPinsProperty, value); }
        public TKCustomMapPin SelectedPin { get => (TKCustomMapPin)GetValue(SelectedPinProperty); set => SetValue(SelectedPinProperty, value); }
        public ICommand CalloutClickedCommand { get => (ICommand)GetValue(CalloutClickedCommandProperty); set => SetValue(CalloutClickedCommandProperty, value); }
    }
}
