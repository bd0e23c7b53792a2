namespace ApplicantApp.Constants
{
    /// <summary>
    /// Keys of the lists kept in the local cache (the key is the member's name).
    /// </summary>
    public enum CacheKeyItems
    {
        BloodGroups
    }
}
