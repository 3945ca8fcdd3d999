/*
 * Names every gated feature and screen element, and declares the manager that says whether each
 * can be accessed and loads the related strings.
 */
using GalleRia.Service;
using GalleRia.DAL;
using Xamarin.Forms;

namespace GalleRia.Core
{
	/// <summary>
	/// Members take the values 0, 1, 2 and so on in declaration order. Inserting or reordering a
	/// member shifts the number of every member after it, which changes the meaning of any value
	/// already stored as an integer.
	/// </summary>
	public enum FeatureName {
		Profile,Settings,Friends,About,
		Tracking,
        TourDetail,
		TourEdit,TourDelete,TourSave,
		PostBlog,
		Blog_New,Blog_Accept,Blog_Edit,Blog_Delete,Blog_List,
		Search_List,
		MapAutoSearch, MapLegend,
		MapSearch,
		MapSearch_Food,MapSearch_Bikeshops,MapSearch_Lodging,MapSearch_Camping,MapSearch_Bikeshare,
		MapSearch_Wind,MapSearch_Hazards,MapSearch_Attractions,MapSearch_Town,
		MapSearch_Google,MapSearch_MainRoute,MapSearch_AlternateRoute,
		TourListButtonBar,TourSummaryButtonBar,
		ShareMap,ClearMap,
		NewTour,TourSearch,
		Map,Tours,
		Invite,InviteInGalleRia,InviteByEmail,Email,
		Tour,Event,Public,Personal,Downloaded,Favorites,
		Preferences,Subscription,
		Using,
		Privacy, TermsOfUse, 
		AboutUs,Attribution,ShareOnFacebook,AboutExtra1, 
		Purchased, Refresh, InAppPurchasing, AdSupported,
		ForceLogin,TermsAndConditionsMessage,
		CheckForUpdates,
		OpenCycleMapTransportLayer,
		GroupTourView,LibraryDevelopment,CategoryFillter,TrackLogDetail,ClimbingDetails,AnimateIntroFeature,
		AlertsMap,DownloadMap,UploadOffline,UploadTrackLogs,CreateNewRouteOption,
		MapUpdate,TourDownloadStatus,NavigatedView,filter_all_lorrolio,
		MapLegendBikeShop,MapLegendCampGround,MapLegendFoodGrocer,MapLegendLodging,MapLegendTown,MapLegendOther,
		MapLegendWind,MapLegendWeather,MapLegendStartMarker,MapLegendMountainPass,MapLegendMountíanFerry
	}

    public interface IFeatureMgr
    {
		/// <summary>
		/// Takes a single FeatureName and answers with a bool, so the caller shows or hides the
		/// matching item.
		/// </summary>
		bool CanAccess(FeatureName f);
        void LoadStrings();
    }
}
