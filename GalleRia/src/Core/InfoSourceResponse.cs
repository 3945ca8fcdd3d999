namespace GalleRia.Core
{
    /// <summary>
    /// A cached answer from an outside information source, kept by CacheManager.InfoSources.
    /// </summary>
    public class InfoSourceResponse
    {
    }
}
