/*
 * Bundles a hazard point, its provider and a source string.
 */
using GalleRia.Service;
using Newtonsoft.Json;

namespace GalleRia.Core
{
    public class HazardContext
    {
        public string Source;
        public HazardPOI HazardPOI;
        public HazardProvider HazardProvider;
    }
}
