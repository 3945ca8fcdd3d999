/*
 * Payloads for position reporting and image upload. A client wraps its own Position in a
 * PositionRequest along with the kind of positions it wants back. The PositionResponse lists
 * friend positions, gives the minimum posting interval in minutes, and signals when polling may
 * stop.
 */
using System;
using System.Collections.Generic;

namespace GalleRia.Service
{
    public class PositionRequest
    {
        public Position MyPosition { get; set; }
        public PositionRequestType ReturnPositions { get; set; }
    }

    public class PositionResponse
    {
        public DateTime updated_on { get; set; } // when info was requested 
        public List<Position> FriendPositions { get; set; }
        public int MinPostingInterval { get; set; } // minutes between posting
        public bool StopPolling { get; set; } // client can stop polling
    }

    /// <summary>
    /// Argument of IClient.PostImage; photoType says what the bytes are for.
    /// </summary>
    public class Image
    {
        public byte[] bytes { get; set; }
        public ImageType photoType { get; set; }
        public string key { get; set; }
        public int userid { get; set; }
        public int tourid { get; set; }
    }

    public class PositionHistory
    {
        // Back-end use only (not currently in App use)
        public int UserID { get; set; }
        public int TourID { get; set; }
        public double Lat { get; set; }
        public double Long { get; set; }
        public DateTime updated_on { get; set; }

    }
}
