/*
 * Holds the user's app settings with their starting values. The constructor sets a 60-second
 * tracking interval and an OfflineTourDistanceFromTrack of 5000. It selects the Google tile
 * provider and turns ads on. Route layers and debug start off, terms start unaccepted and the
 * counters at zero, while lastKnownPosition keeps its type's default.
 */
namespace GalleRia.Core
{
    public class Settings
    {
        public int useCounter;
        public string version;
        public int failedStartupAttempts;
        public int trackingIntervalSeconds;
        public bool moveMapWithMe;
        public TileProvider tileProvider;
        public int OfflineTourDistanceFromTrack;
        public bool debug;

        public bool showAdventureRoutesOnMap;
        public bool showEventRoutesOnMap;
        public bool showPersonalRoutesOnMap;
        public bool showLocalRoutesOnMap;
        public bool showAds;

        public Position lastKnownPosition;

        public bool acceptedTermsAndConditions;

        public Settings()
        {
            this.useCounter = 0;
            this.version = "";
            this.failedStartupAttempts = 0;
            this.trackingIntervalSeconds = 60;
            this.OfflineTourDistanceFromTrack = 5000;
            this.moveMapWithMe = false;
            this.tileProvider = TileProvider.Google;
            this.debug = false;

            this.showAdventureRoutesOnMap = false;
            this.showEventRoutesOnMap = false;
            this.showPersonalRoutesOnMap = false;
            this.showLocalRoutesOnMap = false;
            this.showAds = true;

            this.acceptedTermsAndConditions = false;
        }
    }
}
