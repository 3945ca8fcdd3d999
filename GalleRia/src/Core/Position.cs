using System;

namespace GalleRia.Core
{
    /// <summary>
    /// Latitude and Longitude are plain doubles defaulting to 0, so an unset position reads as (0,
    /// 0). The optional readings are nullable so a missing value stays distinct from zero.
    /// </summary>
    public class Position
    {
        #region Initialization & Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Position"/> class.
        /// </summary>
        public Position()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Position"/> class, cloning the position.
        /// </summary>
        /// <param name="position">Position to clone.</param>
        /// <exception cref="ArgumentNullException">position</exception>
        public Position(Position position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            // Every copied member is a value type, so the clone shares no state with the source.
            Timestamp = position.Timestamp;
            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            AltitudeAccuracy = position.AltitudeAccuracy;
            Accuracy = position.Accuracy;
            Heading = position.Heading;
            Speed = position.Speed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the UTC timestamp for the location data.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the point's latitude.
        /// </summary>
        /// <value>The latitude.</value>
        public double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the point's longitude.
        /// </summary>
        /// <value>The longitude.</value>
        public double Longitude { get; set; }

        /// <summary>
        /// Gets or sets the height, in meters, the location is above (or below) sea level.
        /// </summary>
        /// <value>The altitude value.</value>
        public double? Altitude { get; set; }

        /// <summary>
        /// Gets or sets the horizontal accuracy, in meters.
        /// </summary>
        /// <value>The accuracy value.</value>
        public double? Accuracy { get; set; }

        /// <summary>
        /// Gets or sets the vertical accuracy, in meters.
        /// </summary>
        /// <value>The vertical accuracy value.</value>
        public double? AltitudeAccuracy { get; set; }

        /// <summary>
        /// Gets or sets the direction of travel, in degrees.
        /// </summary>
        /// <value>The heading value.</value>
        public double? Heading { get; set; }

        /// <summary>
        /// Gets or sets the velocity, in meters per second, at which the device is traveling.
        /// </summary>
        /// <value>The current known velocity.</value>
        public double? Speed { get; set; }
        #endregion
    }

    /// <summary>
    /// Event arguments for position change notifications.
    /// </summary>
    public class PositionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionEventArgs"/> class.
        /// </summary>
        /// <param name="position">The new geographic position.</param>
        /// <exception cref="ArgumentNullException">position</exception>
        public PositionEventArgs(Position position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            // Null is rejected above, so handlers can read Position without checking.
            this.Position = position;
        }

        /// <summary>
        /// Gets the new geographic position.
        /// </summary>
        /// <value>The position.</value>
        public Position Position { get; private set; }
    }

    /// <summary>
    /// Exception that is thrown when an error occured with geolocation functionality.
    /// </summary>
    public class GeolocationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeolocationException"/> class.
        /// </summary>
        /// <param name="error">The type of error.</param>
        /// <exception cref="ArgumentException">error is not a valid <see cref="GeolocationError"/> member</exception>
        public GeolocationException(GeolocationError error)
            : base("A geolocation error occured: " + error)
        {
            // The base message is built before this check, so an undefined value is formatted as
            // its number before the ArgumentException is thrown.
            if (!Enum.IsDefined(typeof(GeolocationError), error))
            {
                throw new ArgumentException("error is not a valid GelocationError member", "error");
            }

            Error = error;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeolocationException"/> class.
        /// </summary>
        /// <param name="error">The type of error.</param>
        /// <param name="innerException">inner exception.</param>
        /// <exception cref="ArgumentException">error is not a valid <see cref="GeolocationError"/> member</exception>
        public GeolocationException(GeolocationError error, Exception innerException)
            : base("A geolocation error occured: " + error, innerException)
        {
            // Same check as the single-argument constructor; the inner exception is kept only when
            // the error is valid.
            if (!Enum.IsDefined(typeof(GeolocationError), error))
            {
                throw new ArgumentException("error is not a valid GelocationError member", "error");
            }
            this.Error = error;
        }

        /// <summary>
        /// Gets the type of geolocation error that occured.
        /// </summary>
        /// <value>The error.</value>
        public GeolocationError Error { get; private set; }
    }

    /// <summary>
    /// Event arguments for position error notifications.
    /// </summary>
    public class PositionErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionErrorEventArgs"/> class.
        /// </summary>
        /// <param name="error">The error that occurred while listening for geolocation changes.</param>
        public PositionErrorEventArgs(GeolocationError error)
        {
            // Unlike GeolocationException, the error value is stored without checking that it is
            // defined.
            this.Error = error;
        }

        /// <summary>
        /// Gets the error that occurred while listening for geolocation changes.
        /// </summary>
        /// <value>The error that occurred while listening for geolocation changes.</value>
        public GeolocationError Error { get; private set; }
    }
}
