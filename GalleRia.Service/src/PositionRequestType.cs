/*
 * Selects friend or tour positions in PositionRequest and PostPosition.
 */
namespace GalleRia.Service
{
    public enum PositionRequestType
    {
        Friends = 0,
        Tour = 1
    }
}
