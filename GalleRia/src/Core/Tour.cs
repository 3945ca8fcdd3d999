/*
 * Holds one tour's data as bindable properties, each of which goes through the shared SetProperty
 * helper so that PropertyChanged fires only when a stored value really changes. The constructor
 * sets a starting id, a public posting level and empty lists for blogs, access users and linked
 * trips. WaypointContext and TourUpdateStatus are plain field holders with no change notification.
 */
using System;
using System.Collections.Generic;
using GalleRia.Core.Search;
using GalleRia.Service;

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalleRia.Core {
	public class Tour : ITour
	,	INotifyPropertyChanged
	{
		/// <summary>
		/// The constructor assigns this to TourID, so every new Tour carries this id until a caller
		/// sets another one.
		/// </summary>
		public const int EXPLORING_TOUR_ID = 0;

#region properties

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Compares with object.Equals, so value types and strings compare by value, while lists
		/// and byte arrays compare by reference. Changing a list or array in place therefore raises
		/// no event; only assigning a different instance does. CallerMemberName supplies the
		/// calling property's name, so setting City raises the event with "City". Returns true only
		/// when the value was stored and the event raised.
		/// </summary>
		bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			if(object.Equals(storage, value))
				return false;

			storage = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		/// <summary>
		/// Copies the event to a local before the null check, so a handler removed between the
		/// check and the call cannot cause a null invocation. Being virtual, subclasses can react
		/// to every change here.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var eventHandler = this.PropertyChanged;
			if(eventHandler != null)
				eventHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Only replacing the whole array raises PropertyChanged, because SetProperty compares
		/// arrays by reference.
		/// </summary>
		byte[] _ActionLogo;
		public byte[] ActionLogo { 
			get {return _ActionLogo;}
			set {SetProperty(ref _ActionLogo, value);}
		}

		string _ActionLogoURL;
		public string ActionLogoURL { 
			get {return _ActionLogoURL;}
			set {SetProperty(ref _ActionLogoURL, value);}
		}

		string _ActionText;
		public string ActionText { 
			get {return _ActionText;}
			set {SetProperty(ref _ActionText, value);}
		}
		
		string _ActionURL;
		public string ActionURL { 
			get {return _ActionURL;}
			set {SetProperty(ref _ActionURL, value);}
		}

		/// <summary>
		/// Adding or removing users in this list raises no notification; assign a new list to have
		/// binders refresh.
		/// </summary>
		List<User> _TourAccessUsers;
		public List<User> TourAccessUsers { 
			get {return _TourAccessUsers;}
			set {SetProperty(ref _TourAccessUsers, value);}
		}

		List<LinkedTrip> _LinkedTrips;
		public List<LinkedTrip> LinkedTrips { 
			get {return _LinkedTrips;}
			set {SetProperty(ref _LinkedTrips, value);}
		}

		string _City;
		public string City { 
			get {return _City;}
			set {SetProperty(ref _City, value);}
		}
		
		string _Descr;
		public string Descr { 
			get {return _Descr;}
			set {SetProperty(ref _Descr, value);}
		}
		
		double _Distance;
		public double Distance { 
			get {return _Distance;}
			set {SetProperty(ref _Distance, value);}
		}
		
		string _EmailMemberList;
		public string EmailMemberList { 
			get {return _EmailMemberList;}
			set {SetProperty (ref _EmailMemberList, value);}
		}

		/// <summary>
		/// Null when no end date is set, unlike Updated_on, which is non-nullable and stays at
		/// DateTime.MinValue until assigned.
		/// </summary>
		DateTime? _EndDate;
		public DateTime? EndDate {
			get {return _EndDate;}
			set {SetProperty(ref _EndDate, value);}
		}
		
		TourGroupType _GroupType;
		public TourGroupType GroupType { 
			get {return _GroupType;}
			set {SetProperty(ref _GroupType, value);}
		}
		
		bool _HasActionLogo;
		public bool HasActionLogo { 
			get {return _HasActionLogo;}
			set {SetProperty(ref _HasActionLogo, value);}
		}

		bool _HasLogo;
		public bool HasLogo { 
			get {return _HasLogo;}
			set {SetProperty(ref _HasLogo, value);}
		}
		
		bool _HasPic;
		public bool HasPic { 
			get {return _HasPic;}
			set {SetProperty(ref _HasPic, value);}
		}
		
		bool _HasPosts;
		public bool HasPosts { 
			get {return _HasPosts;}
			set {SetProperty(ref _HasPosts, value);}
		}
		
		bool _HasRoute;
		public bool HasRoute { 
			get {return _HasRoute;}
			set {SetProperty(ref _HasRoute, value);}
		}
		
		string _InfoURL;
		public string InfoURL { 
			get {return _InfoURL;}
			set {SetProperty(ref _InfoURL, value);}
		}

		byte[] _Logo;
		public byte[] Logo { 
			get {return _Logo;}
			set {SetProperty(ref _Logo, value);}
		}

		string _LogoURL;
		public string LogoURL { 
			get {return _LogoURL;}
			set {SetProperty(ref _LogoURL, value);}
		}

		double _Mapcenter_Lat;
		public double Mapcenter_Lat { 
			get {return _Mapcenter_Lat;}
			set {SetProperty(ref _Mapcenter_Lat, value);}
		}
		
		double _Mapcenter_Long;
		public double Mapcenter_Long { 
			get {return _Mapcenter_Long;}
			set {SetProperty(ref _Mapcenter_Long, value);}
		}
		
		string _MapPreviewURL;
		public string MapPreviewURL { 
			get {return _MapPreviewURL;}
			set {SetProperty(ref _MapPreviewURL, value);}
		}
		
		/// <summary>
		/// Starts as an empty string rather than null, so ToString on a new Tour returns "" unless
		/// Name is later set to null.
		/// </summary>
		string _Name = "";
		public string Name { 
			get {return _Name;}
			set {SetProperty(ref _Name, value);}
		}

		string _Owner_Name;
		public string Owner_Name { 
			get {return _Owner_Name;}
			set {SetProperty(ref _Owner_Name, value);}
		}
		
		int _Owner_UserID;
		public int Owner_UserID { 
			get {return _Owner_UserID;}
			set {SetProperty(ref _Owner_UserID, value);}
		}
		
		/// <summary>
		/// Null means no parent tour id is set; a nullable int keeps that distinct from an id of 0.
		/// </summary>
		int? _Parent_TourID;
		public int? Parent_TourID { 
			get {return _Parent_TourID;}
			set {SetProperty(ref _Parent_TourID, value);}
		}

		string _Postal;
		public string Postal { get {return _Postal;}
			set {SetProperty(ref _Postal, value);}
		}
		
		TourAccessType _Posting;
		public TourAccessType Posting { 
			get {return _Posting;}
			set {SetProperty(ref _Posting, value);}
		}
		
		Route _Route;
		public Route Route { 
			get {return _Route;}
			set {SetProperty(ref _Route, value);}
		}

		TourAccessType _RouteVisibility;
		public TourAccessType RouteVisibility { 
			get {return _RouteVisibility;}
			set {SetProperty(ref _RouteVisibility, value);}
		}
		
		string _RouteXML;
		public string RouteXML { 
			get {return _RouteXML;}
			set {SetProperty(ref _RouteXML, value);}
		}
		
		DateTime? _StartDate;
		public DateTime? StartDate {
			get {return _StartDate;}
			set {SetProperty(ref _StartDate, value);}
		}
		
		double _Startposition_Lat;
		public double Startposition_Lat { 
			get {return _Startposition_Lat;}
			set {SetProperty(ref _Startposition_Lat, value);}
		}
		
		double _Startposition_Long;
		public double Startposition_Long { 
			get {return _Startposition_Long;}
			set {SetProperty(ref _Startposition_Long, value);}
		}
		
		string _Startposition_Text;
		public string Startposition_Text { 
			get {return _Startposition_Text;}
			set {SetProperty(ref _Startposition_Text, value);}
		}
		
		string _State;
		public string State { 
			get {return _State;}
			set {SetProperty(ref _State, value);}
		}
		
		int _TourID;
		public int TourID { 
			get {return  _TourID;}
			set {SetProperty(ref _TourID, value);}
		}
		
		DateTime _Updated_on;
		public DateTime Updated_on { 
			get {return _Updated_on;}
			set {SetProperty(ref _Updated_on, value);}
		}

		TourAccessType _Visibility;
		public TourAccessType Visibility { 
			get {return _Visibility;}
			set {SetProperty(ref _Visibility, value);}
		}

		/// <summary>
		/// Not set by the constructor, so Tags is null on a new Tour until assigned.
		/// </summary>
		List<TagValue> _Tags;
		public List<TagValue> Tags {
			get {return _Tags;}
			set {SetProperty(ref _Tags, value);}
		}



#endregion

#region NonService properties

		string _BuyNow;
		public string BuyNow { 
			get {return _BuyNow;}
			set {SetProperty(ref _BuyNow, value);}
		}
		
		bool _CanEdit;
		public bool CanEdit { 
			get {return _CanEdit;}
			set {SetProperty(ref _CanEdit, value);}
		}

		bool _CanPost;
		public bool CanPost { 
			get {return _CanPost;}
			set {SetProperty(ref _CanPost, value);}
		}

		bool _IsFavorite;
		public bool IsFavorite { 
			get {return _IsFavorite;}
			set {SetProperty(ref _IsFavorite, value);}
		}

		/// <summary>
		/// Despite the lower-case backing field names here and below, these properties notify
		/// exactly like the ones above.
		/// </summary>
		bool useOffline;
		public bool UseOffline {
			get {return useOffline;}
			set {SetProperty(ref useOffline, value);}
		}

		bool hasElevation;
		public bool HasElevation {
			get {return hasElevation;}
			set {SetProperty(ref hasElevation, value);}
		}

		List<Blog> _Blogs;
		public List<Blog> Blogs {
			get {return _Blogs;}
			set {SetProperty(ref _Blogs, value);}
		}

		/// <summary>
		/// Typed as Uri, while the other URL properties are plain strings.
		/// </summary>
		Uri _listPreviewURL;
		public Uri ListPreviewURL {
			get {return _listPreviewURL;}
			set {SetProperty(ref _listPreviewURL, value);}
		}

		RouteGraph _RouteGraph;
		public RouteGraph RouteGraph {
			get {return _RouteGraph;}
			set {SetProperty(ref _RouteGraph, value);}
		}

#endregion

		/// <summary>
		/// The assignments go through the property setters and raise PropertyChanged, but no
		/// handler can be attached yet at this point. TourAccessUsers, LinkedTrips and Blogs get
		/// fresh empty lists, whereas Tags, Route and RouteGraph stay null.
		/// </summary>
		public Tour() {
			TourID = EXPLORING_TOUR_ID;
			Posting = TourAccessType.Public;
			Blogs = new List<Blog> ();

			TourAccessUsers = new List<User> ();
			LinkedTrips = new List<LinkedTrip>();

		}
		/// <summary>
		/// Returns Name, so a new Tour yields "".
		/// </summary>
		public override string ToString ()
		{
			return Name;
		}
	}

	/// <summary>
	/// Public fields with no change notification; the constructor creates the two lists, and the
	/// other members stay null until a caller fills them.
	/// </summary>
	public class WaypointContext {
		public string WaypointID;
		public List<string> Tags;
		public List<Category> Subcategories;
		public Category GalleRiaCategory;
		public string PrimarySubTag;
		public Nearby Nearby;

		public WaypointContext() {
			Tags = new List<string>();
			Subcategories = new List<Category>();
		}
	}

	/// <summary>
	/// Two counters, both starting at zero and changed only by the code that uses this type; it
	/// raises no events.
	/// </summary>
	public class TourUpdateStatus
	{
		public int Checked;
		public int Updated;
	}

}
