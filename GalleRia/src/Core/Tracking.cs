/*
 * Records a tracking session's type, its start time and its scheduled end time.
 */
using System;

namespace GalleRia.Core
{
    public class Tracking
    {
        public TrackingType Type;
        public DateTime StartDate;
        public DateTime ScheduledEndDate;

        public Tracking(TrackingType type)
        {
            Type = type;
        }
    }
}
