namespace GalleRia.Service
{
	// can be conducted by either an anonymous or loggedin user
	public enum ProfileConfirmationType
	{
        /// <summary>
        /// Values are explicit and must stay stable across clients.
        /// </summary>
        Email = 0,
        Password = 1,
        Friend = 2
	}

    public enum ProfileEmailPreference
    {
        /// <summary>
        /// OptOut is 0, so an unset preference reads as opted out.
        /// </summary>
        OptIn = 1,
        OptOut = 0
    }
}
