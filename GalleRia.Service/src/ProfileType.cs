namespace GalleRia.Service
{
	// Individual or Organization profiles
	public enum ProfileType
	{
		Individual,
		Organization
	}
}
