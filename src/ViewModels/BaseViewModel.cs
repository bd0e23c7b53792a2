using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ApplicantApp.Constants;
using ApplicantApp.Resources;
using ApplicantApp.Services;
using ApplicantApp.Services.Interfaces;

namespace ApplicantApp.ViewModels
{
    /// <summary>
    /// Base of the view models: the shared ApiManager, the busy state with its loading dialog, the
    /// message dialogs and property change notification.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One ApiManager for each API address, since each one subscribes to connectivity changes.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IApiManager> apiManagers = new ConcurrentDictionary<string, IApiManager>();

        public IApiManager ApiManager => apiManagers.GetOrAdd(new Statics().APIURL, url => new ApiManager(new ApiService<IApplicantApi>(url)));

        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                    return;
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        private bool _isLoaded;
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                if (_isLoaded == value)
                    return;
                _isLoaded = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for the property the expression names,
        /// only when the value changes.
        /// </summary>
        protected void Set<T>(ref T field, T value, Expression<Func<T>> property)
        {
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// Awaits the task with the view model marked busy, showing the loading dialog unless
        /// showLoading is false or hideLoader is true.
        /// </summary>
        public async Task<T> Run<T>(Task<T> task, bool showLoading = true, bool hideLoader = false, string loadingText = null)
        {
            bool loading = showLoading && !hideLoader;
            IsBusy = true;
            if (loading)
                UserDialogs.Instance.ShowLoading(loadingText);
            try
            {
                return await task;
            }
            finally
            {
                if (loading)
                    UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Like Run, for a task without a result; an exception is written to the debug output
        /// instead of reaching the page.
        /// </summary>
        public async Task RunSafe(Task task, bool showLoading = true, string loadingText = null)
        {
            IsBusy = true;
            if (showLoading)
                UserDialogs.Instance.ShowLoading(loadingText);
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            finally
            {
                if (showLoading)
                    UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        public void ShowErrorMessage(string message, string title = null)
        {
            UserDialogs.Instance.Alert(new AlertConfig
            {
                Title = title ?? AppResources.Error,
                Message = message,
                OkText = AppResources.Ok
            });
        }

        public void ShowAlertMessage(string message, string title = null)
        {
            UserDialogs.Instance.Alert(new AlertConfig
            {
                Title = title ?? AppResources.Information,
                Message = message,
                OkText = AppResources.Ok
            });
        }

        public void ShowConfirm(ConfirmConfig config)
        {
            UserDialogs.Instance.Confirm(config);
        }
    }
}
