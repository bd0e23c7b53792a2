/*
 * Contract for a single Text string property that can be read and written.
 */
namespace ApplicantApp.Models
{
    public interface IPicker
    {
        string Text { get; set; }
    }
}
