/*
 * Builds the white header row shown at the top of a point-of-interest page: a bold, truncated
 * title with the address beneath it on the left, and a favorite-heart button on the right. The
 * caller owns the image and frame passed in. PoiHeader styles them in place and inserts the frame
 * into the returned layout, so the caller's references stay live for later updates such as
 * swapping the heart image.
 */
using Xamarin.Forms;
using Ellevex.Core.Models;

namespace Ellevex.Core.POI.PoiHelpClasses
{
    public class PoiHelpClass : ContentPage
    {
        public PoiHelpClass()
        {

        }

        public StackLayout PoiHeader(Image _FavoriteImg, Frame _FavoriteBtn, ComplexPoi _poi)
        {
            // The heart always starts as fav_0.png here, whatever the POI's favorite state, so any
            // other state has to be set on the image after this call.
            _FavoriteImg.Source = "fav_0.png";
            _FavoriteImg.HorizontalOptions = LayoutOptions.End; // Set image on the right
            _FavoriteImg.HeightRequest = 20; // set size of fav lsit heart

            _FavoriteBtn.HasShadow = false;
            _FavoriteBtn.HorizontalOptions = LayoutOptions.End;
            _FavoriteBtn.Padding = new Thickness(4, 4, 4, 4);
            // Nesting the image in the padded frame gives the heart a larger tap area: a padding
            // of 4 on each side makes the frame about 28 units tall around the 20-unit image.
            _FavoriteBtn.Content = _FavoriteImg;

            StackLayout poiHeaderInfo = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                Children =
                {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Start, Padding = new Thickness(10, 10, 10, 10),
                        BackgroundColor = Color.White, Orientation = StackOrientation.Horizontal, Children =
                        {
                            // Titel & streets
                            new StackLayout
                            {
                                // StartAndExpand lets the text column absorb the spare width,
                                // which pushes the favorite frame to the right edge.
                                Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.StartAndExpand,
                                Children =
                                {
                                    new Label
                                    {
                                        Text = _poi.Title,
                                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof (Label)),
                                        FontAttributes = FontAttributes.Bold,
                                        TextColor = Color.FromHex("#222222"),
                                        LineBreakMode = LineBreakMode.TailTruncation
                                    },
                                    new Label
                                    {
                                        Text = _poi.CompleteAdress,
                                        FontSize = Device.GetNamedSize(NamedSize.Micro, typeof (Label)),
                                        TextColor = Color.Gray
                                    }
                                }
                            },
                            _FavoriteBtn
                        }
                    }
                }
            };

            return poiHeaderInfo;
        }
    }
}
