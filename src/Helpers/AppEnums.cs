namespace ApplicantApp.Helpers
{
    /// <summary>
    /// Codes of the offer that are compared as ints.
    /// </summary>
    public static class AppEnums
    {
        public enum enTimelineDefinitionResult
        {
            // The ended journey (FAILED) that the stage header also skips the offer for.
            OfferRejected = 2
        }

        public enum enOfferType
        {
            // Daily amounts: the language degrees are divided by 30 for this type.
            OfferTypeDaily = 2,
            OfferTypeMonthly = 3
        }
    }
}
