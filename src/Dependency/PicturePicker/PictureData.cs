using System.IO;

namespace ApplicantApp.Dependency.PicturePicker
{
    /// <summary>
    /// A picture that the platform's picture picker returns, with its content in base64.
    /// </summary>
    public class PictureData
    {
        public string FileName { get; set; }
        public Stream Stream { get; set; }
        public string Base64 { get; set; }
        public bool IsHEICFormat { get; set; }
    }
}
