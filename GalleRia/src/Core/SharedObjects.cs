/*
 * Holds plain data types shared across the core: a feature lookup keyed by name, offline tour
 * records, a polygon marker, a route made of tracks and waypoints, and a track that carries a
 * platform object. FeatureList indexes its features in a dictionary once, at construction. Its
 * Get, IsEnabled and SetStrings all read that dictionary, so a name absent from it reads as
 * disabled and ignores updates.
 */
using GalleRia.Service;
using System;
using System.Collections.Generic;

namespace GalleRia.Core
{

    public class FeatureList
    {
        /// <summary>
        /// Built once in the constructor from the list; features added to the list later are not
        /// indexed here, so lookups will not find them.
        /// </summary>
        Dictionary<FeatureName, Feature> _dict;
        List<Feature> _features;

        public List<Feature> Features 
        {
            get { return _features; }
        }

        /// <summary>
        /// Keeps the caller's list by reference and indexes each feature by Name; Dictionary.Add
        /// throws ArgumentException if two features share a name.
        /// </summary>
        public FeatureList(List<Feature> features)
        {
            _dict = new Dictionary<FeatureName, Feature>();
            _features = features;
            foreach (Feature f in features)
            {
                _dict.Add(f.Name, f);
            }
        }

        public Feature Get(FeatureName f)
        {
            if (!_dict.ContainsKey(f))
            {
                // The placeholder is not added to the dictionary, so setting Enabled on it changes
                // nothing that later lookups see.
                return new Feature(f) { Enabled = false };
            }
            else
                return _dict[f];
        }

        public bool IsEnabled(FeatureName f)
        {
            if (!_dict.ContainsKey(f)) return false;
            return _dict[f].Enabled;
        }

        /// <summary>
        /// Updates only a feature that is already indexed; for an unknown name the call does
        /// nothing.
        /// </summary>
        public void SetStrings(FeatureName f, string text, string icon)
        {
            if (_dict.ContainsKey(f))
            {
                _dict[f].Text = text;
                _dict[f].Icon = icon;
            }
        }
    }

    public class Feature
    {
        public FeatureName Name;
        public bool Enabled;

        public string Text;
        public string Icon;

        public Feature(FeatureName f) { Name = f; }
        public Feature(FeatureName f, string text, string icon)
        {
            Name=f;
            Text = text;
            Icon = icon;
        }
    }

    public class OfflineTours
    {
        public List<OfflineTour> Tours;

        public OfflineTours()
        {
            Tours = new List<OfflineTour>();
        }
    }

    public class OfflineTour
    {
        public int ID;
        public DateTime DownloadedOn;

    }

    public class GeoPostingResponse : PositionResponse
    {
        public string Status;
        public bool Enabled;
    }


    public class PArea : PMarker
    {
        public PArea() { }
        /// <summary>
        /// Passes null for the base marker's second argument, and the shape is held in Area
        /// instead.
        /// </summary>
        public PArea(string markerID, List<Trackpoint> area, VPOIType markerType, VMapLayerType layerType,
                    string title = "", string body = "", string context = "", string imageURL = "", bool canEdit = false)
            : base(markerID, null, markerType, layerType, title, body, context, imageURL, canEdit)
        {
            Area = area;
        }

        public List<Trackpoint> Area { get; set; }
        public HazardType HazardType { get; set; }
    }

    public class Route
    {
        public string Title;
        public MapBounds Bounds;
        public List<Track> Tracks;
        public List<Waypoint> Waypoints;

        public Route() 
        {
            Tracks = new List<Track>();
            Waypoints = new List<Waypoint>();
        }
    }

    //Extends the service Track in the platform independent portion
    //so it can carry platform specific information
    public class Track : GalleRia.Service.Track
    {
        public object PlatformObject;
        public TrackType TrackType;
        public TrackDirection Direction;
    }
}
