/*
 * Plan identifier in SubscriptionType; Basic is the zero default.
 */
namespace GalleRia.Service
{
    public enum SubscriptionTypeID
    {
        Basic,
        Premium,
        Organizer,
        Commercial
    }
}
