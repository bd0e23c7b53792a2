namespace ApplicantApp.Dependency.File
{
    /// <summary>
    /// A file that the platform's file picker returns.
    /// </summary>
    public class FileData
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] DataArray { get; set; }
    }
}
