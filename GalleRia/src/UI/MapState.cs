using GalleRia.Service;

namespace GalleRia.UI
{
    /// <summary>
    /// What the map shows after its camera moved: the centre and the north-east and south-west
    /// corners of the visible region.
    /// </summary>
    public class MapState
    {
        public LatLong Center { get; set; }
        public LatLong NE { get; set; }
        public LatLong SW { get; set; }
    }
}
