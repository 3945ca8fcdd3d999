using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Service;
using TourResults = GalleRia.Core.TourResults;

namespace GalleRia.UI
{
    /// <summary>
    /// Finds the tours the home map shows around its centre.
    /// </summary>
    public class MapViewModelQuery
    {
        public virtual async Task<TourResults> GetToursNearCenter(LatLong c, VMap vMap)
        {
            return null;
        }
    }
}
