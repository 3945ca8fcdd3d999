/*
 * Holds a layer's type together with visible and auto-update flags. The empty constructor leaves
 * all three at their default values.
 */
namespace GalleRia.Core
{
    public class VMapLayer
    {
        public VMapLayerType LayerType;
        public bool Visible;
        public bool AutoUpdate;

        public VMapLayer()
        {
        }

        public VMapLayer(VMapLayerType layerType, bool visible, bool autoUpdate)
        {
            LayerType = layerType;
            Visible = visible;
            AutoUpdate = autoUpdate;
        }
    }
}
