namespace fenvilin.Ingenico
{
    /// <summary>
    /// User texts shared by several places.
    /// </summary>
    public static class Localization
    {
        public static string InstalmentCount
        {
            get { return "TAKSİT SAYISI"; }
        }
    }
}
