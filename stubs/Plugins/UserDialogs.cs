// Stand-in for Acr.UserDialogs: the dialog types the app calls. The host program (the device)
// implements IUserDialogs and sets UserDialogs.Instance.
using System;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        /// <summary>
        /// Null until the host sets it; the app reads it in field initializers before that.
        /// </summary>
        public static IUserDialogs Instance { get; set; }
    }

    public interface IUserDialogs
    {
        void Alert(AlertConfig config);

        void Confirm(ConfirmConfig config);

        void Toast(string message, TimeSpan? dismissTimer = null);

        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();
    }

    public enum MaskType
    {
        Black
    }

    public class AlertConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; }

        /// <summary>
        /// Run when the user closes the alert.
        /// </summary>
        public Action OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        /// <summary>
        /// Run with true for OK, false for cancel.
        /// </summary>
        public Action<bool> OnAction { get; set; }
    }
}
