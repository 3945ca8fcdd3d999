/*
 * Nested hazard snapshot: Hazards holds per-provider data, each HazardProviderData holds a
 * HazardPOI list, and each HazardPOI pairs a HazardType with a POI; the snapshot and each provider
 * carry their own UpdatedOn.
 */
using System;
using System.Collections.Generic;

namespace GalleRia.Service
{
    public class Hazards
    {
        public List<HazardProviderData> HazardProviderData { get; set; }
        public DateTime UpdatedOn { get; set; }
    }

    public class HazardProviderData
    {
        public HazardProvider HazardProvider { get; set; }
        public string Source { get; set; }
        public List<HazardPOI> HazardPOIs { get; set; }
        public DateTime UpdatedOn { get; set; }

    }

    public class HazardPOI
    {
        public HazardType HazardType;
        public POI POI;
    }
}
