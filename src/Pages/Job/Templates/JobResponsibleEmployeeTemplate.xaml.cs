/*
 * A view that binds to its own name, position and image properties; each setter notifies only when
 * the value actually changes.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using System;
using Xamarin.Forms;

namespace ApplicantApp.Pages.Job.Templates
{
    public partial class JobResponsibleEmployeeTemplate : ContentView
    {
        public JobResponsibleEmployeeTemplate()
        {
            InitializeComponent();
            // Makes the view its own binding source, so markup bindings read these properties
            // instead of an inherited context.
            BindingContext = this;
        }

        string responsiblename;
        /// <summary>
        /// With ordinal comparison, only an exact match skips the notification; a change of case
        /// still raises it.
        /// </summary>
        public string ResponsibeName { get { return responsiblename; } set { if (string.Equals(responsiblename, value, StringComparison.Ordinal)) return; responsiblename = value; OnPropertyChanged(nameof(ResponsibeName)); } }

        string responsibleposition;
        public string ResponsiblePosition { get { return responsibleposition; } set { if (string.Equals(responsibleposition, value, StringComparison.Ordinal)) return; responsibleposition = value; OnPropertyChanged(nameof(ResponsiblePosition)); } }

        ImageSource responsibelemployeeimage;
        /// <summary>
        /// Static Equals accepts nulls, so clearing an already empty image raises nothing.
        /// </summary>
        public ImageSource ResponsibleEmployeeImage { get { return responsibelemployeeimage; } set { if (Equals(responsibelemployeeimage, value)) return; responsibelemployeeimage = value; OnPropertyChanged(nameof(ResponsibleEmployeeImage)); } }
    }
}
