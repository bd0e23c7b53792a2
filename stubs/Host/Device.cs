// Stand-in for the device side of the app: the platform implementations of the app's
// ApplicantApp.Dependency interfaces, and the dialogs (Acr.UserDialogs and a page's
// DisplayAlert/DisplayActionSheet) shown on this phone's screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ApplicantApp.Dependency;
using ApplicantApp.Dependency.File;
using ApplicantApp.Dependency.PicturePicker;

namespace Host
{
    /// <summary>
    /// An open dialog; Close gets the text of the button the user chose.
    /// </summary>
    public class Dialog
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Ok { get; set; }
        public string Cancel { get; set; }
        public string Destruction { get; set; }
        public string[] Choices { get; set; } = new string[0];
        public Action<string> Close { get; set; }

        public IEnumerable<string> Buttons => Choices.Concat(new[] { Destruction, Ok, Cancel }).Where(b => b != null);

        public override string ToString()
        {
            return "[dialog] " + Title + (Message == null ? "" : ": " + Message) + " (" + string.Join(" | ", Buttons) + ")";
        }
    }

    /// <summary>
    /// Acr.UserDialogs on this phone: alerts and confirms open as dialogs, toasts are printed.
    /// </summary>
    public class PhoneDialogs : IUserDialogs
    {
        public void Alert(AlertConfig config)
        {
            Phone.Open(new Dialog
            {
                Title = config.Title,
                Message = config.Message,
                Ok = config.OkText ?? "Tamam",
                Close = _ => config.OnAction?.Invoke()
            });
        }

        public void Confirm(ConfirmConfig config)
        {
            var ok = config.OkText ?? "Tamam";
            Phone.Open(new Dialog
            {
                Title = config.Title,
                Message = config.Message,
                Ok = ok,
                Cancel = config.CancelText ?? "İptal",
                Close = button => config.OnAction?.Invoke(button == ok)
            });
        }

        public void Toast(string message, TimeSpan? dismissTimer = null)
        {
            Phone.Print("[toast] " + message);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
        }

        public void HideLoading()
        {
        }
    }

    public class NoProxy : IProxyInfoProvider
    {
        public IWebProxy GetProxySettings()
        {
            return null;
        }
    }

    /// <summary>
    /// The gallery: the picture is the file given with the `file` command.
    /// </summary>
    public class PhonePicturePicker : IPicturePicker
    {
        public Task<PictureData> GetImageStreamAsync()
        {
            var path = Phone.TakeFile();
            if (path == null)
                return Task.FromResult<PictureData>(null);
            var bytes = File.ReadAllBytes(path);
            return Task.FromResult(new PictureData
            {
                FileName = Path.GetFileName(path),
                Stream = new MemoryStream(bytes),
                Base64 = Convert.ToBase64String(bytes),
                IsHEICFormat = Path.GetExtension(path).Equals(".heic", StringComparison.OrdinalIgnoreCase)
            });
        }
    }

    /// <summary>
    /// The document picker: the file given with the `file` command; files saved or opened go to
    /// the phone's documents folder and are printed as opened.
    /// </summary>
    public class PhoneFilePicker : IFilePicker
    {
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var path = Phone.TakeFile();
            if (path == null)
                return Task.FromResult<FileData>(null);
            return Task.FromResult(new FileData { FileName = Path.GetFileName(path), FilePath = path, DataArray = File.ReadAllBytes(path) });
        }

        public async Task<bool> SaveFile(FileData fileToSave)
        {
            var path = Path.Combine(Phone.Documents, fileToSave.FileName);
            await File.WriteAllBytesAsync(path, fileToSave.DataArray);
            fileToSave.FilePath = path;
            return true;
        }

        public void OpenFile(string fileToOpen)
        {
            Phone.Print("[open] " + Path.Combine(Phone.Documents, fileToOpen));
        }

        public void OpenFile(FileData fileToOpen)
        {
            Phone.Print("[open] " + (fileToOpen.FilePath ?? Path.Combine(Phone.Documents, fileToOpen.FileName)));
        }
    }

    public class PhoneVideoPicker : IVideoPicker
    {
        public Task<string> GetVideoFileAsync()
        {
            return Task.FromResult(Phone.TakeFile());
        }
    }

    /// <summary>
    /// Sign in with Apple (iOS only): the account given with the `apple` command.
    /// </summary>
    public class PhoneAppleSignIn : IAppleSignInService
    {
        public bool IsAvailable => Phone.IsIOS;

        public bool Callback(string url)
        {
            return false;
        }

        public Task<AppleAccount> SignInAsync()
        {
            return Task.FromResult(Phone.TakeAppleAccount());
        }
    }

    /// <summary>
    /// Clears the phone's cookie store.
    /// </summary>
    public class PhoneCookies : IClearCookies
    {
        public void Clear()
        {
            foreach (Cookie cookie in Phone.Cookies.GetAllCookies())
                cookie.Expired = true;
        }
    }

    public class PhoneAppVersion : IAppVersion
    {
        public string GetVersionNumber()
        {
            return typeof(ApplicantApp.App).Assembly.GetName().Version.ToString();
        }
    }

    public class PhoneHttpClientHandlers : IHTTPClientHandlerCreationService
    {
        public HttpClientHandler GetInsecureHandler()
        {
            return new HttpClientHandler { CookieContainer = Phone.Cookies };
        }
    }
}
