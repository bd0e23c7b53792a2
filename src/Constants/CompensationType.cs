namespace ApplicantApp.Constants
{
    /// <summary>
    /// Declaration order differs from value order; sorting by value puts Alır first.
    /// </summary>
    public enum CompensationType
    {
        Alabilir = 3,
        Alır = 1,
        Almaz = 2,
        // The offer's name for Alabilir: no degree yet, one may follow an exam.
        Almaz1 = Alabilir
    }
}
