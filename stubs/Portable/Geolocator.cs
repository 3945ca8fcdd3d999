// Stand-in for the Geolocator plugin (not served here): a GPS whose position the host or a
// test sets with SetPosition; listeners hear each new position.
using System;
using System.Threading.Tasks;
using Geolocator.Plugin.Abstractions;

namespace Geolocator.Plugin.Abstractions
{
    public class Position
    {
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Speed { get; set; }
    }

    public enum GeolocationError { PositionUnavailable, Unauthorized }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position) { Position = position; }
        public Position Position { get; private set; }
    }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error) { Error = error; }
        public GeolocationError Error { get; private set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        event EventHandler<PositionErrorEventArgs> PositionError;
        Task<Position> GetPositionAsync(int timeoutMilliseconds);
        void StartListening(int minTime, double minDistance, bool includeHeading);
        void StopListening();
    }
}

namespace Geolocator.Plugin
{
    public class Geolocator : IGeolocator
    {
        Position _position;

        public double DesiredAccuracy { get; set; }
        public bool IsListening { get; private set; }
        /// <summary>
        /// Always true here; the plugin checks the device.
        /// </summary>
        public bool IsGeolocationAvailable { get { return true; } }
        public bool IsGeolocationEnabled { get; set; } = true;
        public event EventHandler<PositionEventArgs> PositionChanged;
        public event EventHandler<PositionErrorEventArgs> PositionError;

        /// <summary>
        /// Sets where the device is; listeners hear it at once.
        /// </summary>
        public void SetPosition(double latitude, double longitude)
        {
            _position = new Position { Latitude = latitude, Longitude = longitude, Timestamp = DateTimeOffset.Now };
            if (IsListening)
                PositionChanged?.Invoke(this, new PositionEventArgs(_position));
        }

        /// <summary>
        /// The timeout is ignored: the last set position comes back at once, or null after a
        /// PositionError if none was set, where the plugin waits for a fix.
        /// </summary>
        public Task<Position> GetPositionAsync(int timeoutMilliseconds)
        {
            if (_position == null)
            {
                PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
                return Task.FromResult<Position>(null);
            }
            return Task.FromResult(_position);
        }

        /// <summary>
        /// Arguments are ignored here: every SetPosition is heard, unfiltered by time or distance
        /// as the plugin would filter.
        /// </summary>
        public void StartListening(int minTime, double minDistance, bool includeHeading) { IsListening = true; }

        public void StopListening() { IsListening = false; }
    }

    public static class CrossGeolocator
    {
        static readonly Geolocator _current = new Geolocator();

        public static IGeolocator Current { get { return _current; } }
    }
}
