/*
 * Pairs an integer value with a text label.
 */
namespace ApplicantApp.Services.ApiModels
{
    public class PicklistItemModel
    {
        public int Value { get; set; }
        public string Text { get; set; }
    }
}
