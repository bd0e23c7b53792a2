/*
 * Nine lookup service kinds numbered 0 to 8 by position, so reordering shifts every later value.
 */
namespace ApplicantApp.Constants
{
    public enum LookupServiceTypes
    {
        School,
        SchoolDivision,
        Compatences,
        Country,
        City,
        Company,
        Qualifications,
        Certifications,
        HandicappedReasons,
    }
}
