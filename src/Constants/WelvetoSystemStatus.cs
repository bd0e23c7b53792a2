/*
 * Four system status codes with explicit, non-consecutive values running from 210 to 440.
 */
namespace ApplicantApp.Constants
{
    public enum WelvetoSystemStatus
    {
        ÜcreteGönderildi = 210,
        TeklifYapılacak = 330,
        İseBaslamaTarihiNetlesti = 430,
        SicilAlındı = 440
    }
}
