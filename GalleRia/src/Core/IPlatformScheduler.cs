/*
 * Declares a platform timer that is set with an interval in seconds or cancelled.
 */
namespace GalleRia.Core
{
    public interface IPlatformScheduler
    {
        void SetTimer(int intervalInSeconds);
        void CancelTimer();
    }
}
