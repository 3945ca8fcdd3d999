namespace GalleRia.Service
{
    /// <summary>
    /// Comments name the source feed of each hazard kind.
    /// </summary>
    public enum HazardType
    {
        // (USGS)
        Fire,
        // (NOAA Flood Watch)
        FlashFlooding,
        // (NOAA Sig Wx)
        Thunderstorms,
        FreezingRain,
        HeavySnow,
        High,
        Moderate,
        Low,
        Closed
    }
}
