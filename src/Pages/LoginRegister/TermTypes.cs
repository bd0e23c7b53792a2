/*
 * Three term kinds numbered 0 to 2 in declaration order.
 */
namespace ApplicantApp.Pages.LoginRegister
{
    public enum TermTypes
    {
        TermsOfUse = 0,
        PersonelDataProtect = 1,
        ECOCDF = 2,
    }
}
