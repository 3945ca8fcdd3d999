namespace EvveLix
{
    public static class Const
    {
        public static class ZENDAVO
        {
            /// <summary>
            /// The tag every EvveLix route carries on the service.
            /// </summary>
            public const string TAG = "evvelix";
        }
    }
}
