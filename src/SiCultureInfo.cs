namespace RallaLin
{
    /// <summary>
    /// The culture names of the six setup languages, as the language switches compare them.
    /// </summary>
    internal static class SiDEDECultureInfo
    {
        public const string DEDECultureName = "de-DE";
    }

    internal static class SiEnGBCultureInfo
    {
        public const string EnGBCultureName = "en-GB";
    }

    internal static class SiEnUSCultureInfo
    {
        public const string EnUSCultureName = "en-US";
    }

    internal static class SiFRFRCultureInfo
    {
        public const string FRFRCultureName = "fr-FR";
    }

    internal static class SiITITCultureInfo
    {
        public const string ITITCultureName = "it-IT";
    }

    internal static class SiESESCultureInfo
    {
        public const string ESESCultureName = "es-ES";
    }
}
