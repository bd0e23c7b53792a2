/*
 * Three job ad view types with consecutive codes starting at 861110000.
 */
namespace ApplicantApp.Constants
{
    public enum JobAdViewType
    {
        RequirementTitleManifesto = 861110000,
        Manifesto = 861110001,
        Requirement = 861110002
    }
}
