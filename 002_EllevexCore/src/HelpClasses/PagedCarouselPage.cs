/*
 * Shows one image for a ComplexPoi in a black two-row grid, with a header above it that carries a
 * favourite toggle. The header occupies row 0 only in portrait: the constructor checks orientation
 * once, and OnSizeAllocated re-checks on every size change, adding or removing the header.
 * OnAppearing reads the stored favourite ids to pick the icon, rebinds the tap handler and logs a
 * page view. saveFavorites flips the stored favourite state for the POI's id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellevex.Core;

using DeviceOrientation.Forms.Plugin.Abstractions;
using Xamarin.Forms;

using Ellevex.Core.Models;
using Ellevex.Core.Services;

namespace Ellevex.Core.HelpClasses
{
	//Seiten
	public class PagedCarouselPage : ContentPage
	{

		Image FavoriteImg;
		Frame FavoriteBtn;
		ComplexPoi poi;
		Grid grid;
		StackLayout PremiumLayout;

		IDeviceOrientation _deviceOrientationSvc;
		DeviceOrientations _deviceOrientation;
		double width;
		double height;

		public PagedCarouselPage (Image img, ComplexPoi x)
		{
			poi = x;

			FavoriteImg = new Image ();
			FavoriteBtn = new Frame ();
			POI.PoiHelpClasses.PoiHelpClass hlp = new POI.PoiHelpClasses.PoiHelpClass ();
			// PoiHeader is given the same FavoriteImg and FavoriteBtn instances that this page
			// later updates and wires to taps.
			PremiumLayout = hlp.PoiHeader (FavoriteImg, FavoriteBtn, x);

			_deviceOrientationSvc = DependencyService.Get<IDeviceOrientation>();
			_deviceOrientation = _deviceOrientationSvc.GetOrientation();


			grid = new Grid {
				ColumnDefinitions = new ColumnDefinitionCollection (),
				RowDefinitions = new RowDefinitionCollection{ 
				  new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
				  new RowDefinition ()
				},
				BackgroundColor = Color.Black
			};

			var tapGestureRecognizer = new TapGestureRecognizer ();
			tapGestureRecognizer.Tapped += (s, e) => {
				saveFavorites(poi.Id.ToString());
			};
			FavoriteBtn.GestureRecognizers.Add (tapGestureRecognizer);
			FavoriteBtn.Content = FavoriteImg;

			PremiumLayout.BackgroundColor = Color.FromHex (Config.Get.PrimaryColor);

			// POIs with Level of 50 or more get a 5-unit left inset on the header.
			if (poi.Level >= 50) {
				PremiumLayout.Padding = new Thickness (5,0,0,0);
			}

			// Add Logo to Page
			if (_deviceOrientation == DeviceOrientations.Portrait) {
				grid.Children.Add (PremiumLayout, 0,  0);
			}

			// Add Child to Page
			Image ima = img;

			// Row 0 is reserved for the header and row 1 holds the passed image.
			grid.Children.Add (ima, 0,  1);
			Content = grid;
		}

		protected override void OnSizeAllocated (double width, double height){
			base.OnSizeAllocated (width, height);
			if(width != this.width || height != this.height)
			{
				this.width = width;
				this.height = height;
			}
			if (_deviceOrientationSvc.GetOrientation() == DeviceOrientations.Portrait) {
				grid.Children.Add (PremiumLayout, 0,  0);
			} else {
				grid.Children.Remove (PremiumLayout);
			}
		}

		protected override void OnAppearing ()
		{		

			base.OnAppearing ();

			var cappStorage = new EllevexStorage();

			List<string> favorites = new List<string>();
			// Wait blocks until the favourites list is loaded, so the loop below sees the stored
			// ids rather than the empty placeholder.
			Task.Run( async() => {  favorites = await cappStorage.readFavorite();}).Wait();

			FavoriteImg.Source = "fav_0";
			for(var i=0; i<favorites.Count; i++){
				var fav = favorites[i];
				if(fav.Equals(poi.Id.ToString())) {
					FavoriteImg.Source = "fav_1";
					break;
				}
			}
			// Favorite
			var tapGestureRecognizer = new TapGestureRecognizer ();
			tapGestureRecognizer.Tapped += (s, e) => saveFavorites(poi.Id.ToString());
			// Clearing first leaves exactly one tap handler, replacing the one added in the
			// constructor.
			FavoriteBtn.GestureRecognizers.Clear ();
			FavoriteBtn.GestureRecognizers.Add (tapGestureRecognizer);

			AnalyticsConnect.Track_App_Page ("PoiPano" + poi.AccountId);
		}


		public async void saveFavorites(string poiID){
			var cappStorage = new EllevexStorage();

			List<string> favorites = new List<string>();
			Task.Run( async() => {  favorites = await cappStorage.readFavorite();}).Wait();
			bool isFav = false;

			// The icon is set to the after-toggle state: fav_1 unless the id turns out to be
			// stored already, in which case it becomes fav_0.
			FavoriteImg.Source = "fav_1";
			for(var i=0; i<favorites.Count; i++){
				var fav = favorites[i];
				if(fav.Equals(poiID)) {
					isFav = true;
					FavoriteImg.Source = "fav_0";
					break;
				}
			}
			if (isFav){
				cappStorage.deleteFavorite(poiID, false);
			}else{
				// Example: stored ["12"] with poiID "7" writes ["12","7"]; with poiID "12" it
				// instead calls deleteFavorite("12", false).
				favorites.Add(poiID);
				await cappStorage.writeFavorite(favorites);
			}
		}
	}
}
