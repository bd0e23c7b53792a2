using System.Threading.Tasks;

namespace ApplicantApp.Dependency.File
{
    public interface IFilePicker
    {
        /// <summary>
        /// İstenilen formatta herhangi bir dosyayı seçmeyi sağlar.
        /// </summary>
        /// <param name="allowedTypes">MIME Type cinsinden kabul edilen dosya tipleri</param>
        /// <returns>Seçilen dosyanın dönüş objesi</returns>
        Task<FileData> PickFile(string[] allowedTypes = null);
        /// <summary>
        /// Returns whether the save reported success.
        /// </summary>
        Task<bool> SaveFile(FileData fileToSave);

        /// <summary>
        /// Two overloads: one by string, one by FileData.
        /// </summary>
        void OpenFile(string fileToOpen);
        /// <summary>
        /// Overload taking the FileData returned by PickFile.
        /// </summary>
        void OpenFile(FileData fileToOpen);
    }
}
