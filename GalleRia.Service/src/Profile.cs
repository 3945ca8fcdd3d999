using System;
using System.Linq;

namespace GalleRia.Service
{
    /// <summary>
    /// The constructor defaults TokenProvider to GalleRia, so a Facebook login must set it
    /// explicitly.
    /// </summary>
    public class AuthRequest
    {
        public AuthRequest()
        {
            TokenProvider = AuthProvider.GalleRia;
        }
        public AuthAction Action { get; set; } // Login, Logout, ChangePassword, ConfirmEmail, AnonRequestPasswordReset, AnonVerifyPasswordReset
        public string Email { get; set; } 
        public string Password { get; set; }
        public string AccessToken { get; set; }
        public AuthProvider TokenProvider { get; set; } // GalleRia, Facebook
        public string ResetCode { get; set; } // next time you login with this password, success email will get sent out
    }

    /// <summary>
    /// Slim profile; Password travels in plain text here and is hashed only in the back-end.
    /// </summary>
    public class Profile
    {
        // App constructor fills in: Email, Name, Password, and ProfileType.  The others are defaulted or blank.

        // Fields from database
        // UserID filled in from back-end; Email used for account login; Name is nickname used in apps
        public int UserID { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Password { get; set; } // hashed in back-end
        public ProfileType ProfileType { get; set; } // Individual or Organization
        public bool Confirmed { get; set; } // whether email has been confirmed yet (otherwise Email change is pending)
        public DateTime? DateAdded { get; set; } // set by back-end
    }

    /// <summary>
    /// Flattened view joining user, profile, subscription and organization fields into one
    /// contract.
    /// </summary>
    public class vwProfileFull
    {
        // App constructor fills in:
        //      Register:   Email, Name, Password, ProfileType
        //      Update:     Per above, plus Profile fields that are changed.

        // Fields from [User]
        // UserID filled in from database; Email used for account login; Name is nickname used in apps
        public int UserID { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Password { get; set; } // hashed in back-end
        public ProfileType ProfileType { get; set; } // Individual or Organization
        public bool Confirmed { get; set; } 
        public DateTime? DateAdded { get; set; }

        // Fields from [UserProfile]
        public ProfileGender Gender { get; set; }
        public int? Birthyear { get; set; }
        public string Cell { get; set; }
        public byte[] Pic { get; set; }
        public bool HasPic { get; set; }
        public string InfoURL { get; set; }
        public string InMapText { get; set; }
        public string InMapURL { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public ProfilePrivacyType Privacy { get; set; }
        public ProfileEmailPreference EmailPreference { get; set; }
        public string MarkerName { get; set; }
        public string MarkerUrl { get; set; }

        // Active account features
        public AuthProvider AuthProvider { get; set; }
        public string AuthToken { get; set; }
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// SubscriptionTypeID is a string here but an enum on SubscriptionType, so values must
        /// match the enum names.
        /// </summary>
        public string SubscriptionTypeID { get; set; }
        public int? MaxFriends { get; set; }
        public int? MaxRoutesOwned { get; set; }
        /// <summary>
        /// Nullable feature flags: null means no active subscription value, not false.
        /// </summary>
        public bool? LiveTracking { get; set; }
        public bool? LiveTrackingCharity { get; set; }
        public bool? PostContent { get; set; }

        // Organization only
        public string OrgName { get; set; }
        public string OrgType { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Phone { get; set; }
        public double Lat { get; set; }
        public double Long { get; set; }
        public DateTime? SubExpirationDate { get; set; }
        public string PicURL { get; set; }
    }

    /// <summary>
    /// Shape expected by a jQuery UI autocomplete source, hence the lowercase label and value.
    /// </summary>
    public class JQueryUIAutoComplete
    {
        public string label { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// A profile with its current trip and last position; updated_on is null when none is known.
    /// </summary>
    public class ProfileWithTour
    {
        public string Name { get; set; }
        public int UserID { get; set; }
        public string CurrentTour { get; set; }
        public int CurrentTourID { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
        public DateTime? updated_on { get; set; }
    }
    
    /// <summary>
    /// One live position; Long holds longitude, matching Lat.
    /// </summary>
    public class Position
    {
        public int UserID { get; set; }
        public int TourID { get; set; }
        public double Lat { get; set; }
        public double Long { get; set; }
        public string Name { get; set; } // used in queries (join to next table)
        public string MarkerRef { get; set; } // id of icon or Default if empty
        public DateTime updated_on { get; set; }
    }
}
