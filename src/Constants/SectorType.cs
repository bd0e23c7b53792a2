namespace ApplicantApp.Constants
{
    /// <summary>
    /// Values of Sector.Type: a Normal sector picks its company from the lookup, an IsBankasi
    /// sector takes the company as free text.
    /// </summary>
    public static class SectorType
    {
        public const int Normal = 1;
        public const int IsBankasi = 2;
    }
}
