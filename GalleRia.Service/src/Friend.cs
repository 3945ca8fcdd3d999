using System;

namespace GalleRia.Service
{
    // Friend Request API use with Email Confirmation required
    public class Friend{
        /// <summary>
        /// One direction of a friendship, from Me to You; You_ fields come from joins, not the
        /// friend table.
        /// </summary>
        public int Me_UserID { get; set; }
        public int You_UserID { get; set; }
        public bool Accepted { get; set; }
        public bool Blocked { get; set; }
        // portable extended fields (not in db tables - joins location)
        public string You_Name { get; set; }
        public string You_City { get; set; }
        public string You_State { get; set; }
    }

    /// <summary>
    /// Identifies the friend by email or by user ID.
    /// </summary>
    public class FriendRequest{
        public FriendAction Action { get; set; }
        public string You_email { get; set; }   // if not friends, is there a pending request for this? Is there already an accepted request instead
        public int You_UserID { get; set; }       // if already friends, is a block in place? Is there already an accepted request instead
    }

    /// <summary>
    /// Answers an emailed confirmation code with the chosen action.
    /// </summary>
    public class FriendConfirm{
        public FriendAction Action { get; set; }
        public string Code { get; set; }
    }

    public class FriendConfirmDetails {
        public string Me_Name { get; set; }
        public string You_Name { get; set; }

    }
}
