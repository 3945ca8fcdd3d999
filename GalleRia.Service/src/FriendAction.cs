using System;

namespace GalleRia.Service
{
    /// <summary>
    /// Values are explicit so numbers sent by clients keep their meaning.
    /// </summary>
    public enum FriendAction{ // Action Enum for a relationship (invite, accept, decline or block)
        Invite = 0,
        Accept = 1,
        Decline = 2,
        Block = 3
    }
}
