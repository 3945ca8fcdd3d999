using GalleRia.Core;

namespace Service.Tests
{
    /// <summary>
    /// Remembers the timer the tracking manager asks for.
    /// </summary>
    class TestScheduler : IPlatformScheduler
    {
        public int IntervalSeconds;
        public bool Cancelled;

        public void SetTimer(int intervalInSeconds) { IntervalSeconds = intervalInSeconds; }
        public void CancelTimer() { Cancelled = true; }
    }
}
