using System.Collections.Generic;

namespace GalleRia.Service
{
    // SigWeatherMap List<string> of "Severe Thunderstorms" for example
    public enum HazardProvider
    {
        /// <summary>
        /// Order sets the numeric values; append new providers at the end.
        /// </summary>
        NOAAFlood,
        NOAASig,
        USGSFireData, 
        NWGSG
    }
}
