/*
 * Builds a flat, selectable list of work areas and their sub-areas for a search page, optionally
 * narrowed by a keyword. GetJobWorkAreas reads the full list from the local cache when it is
 * present, otherwise from the API, and in the API case stores the unfiltered list back into the
 * cache. Each parent area becomes a row followed by its sub-area rows. In the API path, and in the
 * cache path without a keyword, rows are marked selected by matching ids against
 * AvailableelectedWorkAreas, so that list must be assigned before the call for selections to
 * appear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Job
{
    public class WorkAreaSearchPageViewModel : BaseViewModel
    {
        private string _keyword;
        public string Keyword
        {
            get => _keyword;
            set
            {
                // Ordinal comparison means a change in letter case alone still counts as a change
                // and raises a notification.
                if (string.Equals(_keyword, value, StringComparison.Ordinal))
                {
                    return;
                }

                _keyword = value;

                OnPropertyChanged(nameof(Keyword));
            }
        }

        private string _placeholderText = "Anahtar kelime giriniz.";
        public string PlaceholderText
        {
            get => _placeholderText;
            set
            {
                if (string.Equals(_placeholderText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _placeholderText = value;

                OnPropertyChanged(nameof(PlaceholderText));
            }
        }

        /// <summary>
        /// Holds items chosen elsewhere; their Value is compared with area and sub-area ids to set
        /// IsSelected. A null list means no row is marked selected.
        /// </summary>
        private List<ApplicantApp.Pages.LookupItemModel> _availableelectedWorkAreas;
        public List<ApplicantApp.Pages.LookupItemModel> AvailableelectedWorkAreas
        {
            get => _availableelectedWorkAreas;
            set
            {
                // List<T> does not override Equals, so this is a reference check: assigning the
                // same list instance after changing its contents raises no notification.
                if (Equals(AvailableelectedWorkAreas, value))
                {
                    return;
                }

                _availableelectedWorkAreas = value;

                OnPropertyChanged(nameof(AvailableelectedWorkAreas));
            }
        }

        /// <summary>
        /// Each successful GetJobWorkAreas call assigns a brand-new collection, so the page learns
        /// of the update through this setter rather than through item-added events on an existing
        /// collection.
        /// </summary>
        private ObservableCollection<JobWorkAreaItemModel> _workAreas;
        public ObservableCollection<JobWorkAreaItemModel> WorkAreas
        {
            get => _workAreas;
            set
            {
                if (Equals(WorkAreas, value))
                {
                    return;
                }

                _workAreas = value;

                OnPropertyChanged(nameof(WorkAreas));
            }
        }

        public WorkAreaSearchPageViewModel()
        {
        }

        /// <summary>
        /// The keyword applies only to this call and is independent of the Keyword property.
        /// Returns true when rows were built from the cache or from a Success response. Returns
        /// false on an HTTP failure, a reported error or any other status.
        /// </summary>
        public async Task<bool> GetJobWorkAreas(string keyword = null)
        {
            //first try to get from cache
            CacheItem cacheItem = await App.Database.GetCacheItemAsync("JobWorkAreas");
            // A cache hit returns true without contacting the API, even when the keyword matches
            // nothing and WorkAreas ends up empty.
            if (cacheItem != null)
            {
                WorkAreas = new ObservableCollection<JobWorkAreaItemModel>();
                var result = JsonConvert
                    .DeserializeObject<List<WorkAreaItemModel>>(cacheItem.Value);
                foreach (WorkAreaItemModel item in result)
                {
                    if (string.IsNullOrEmpty(keyword))
                    {
                        var model = new JobWorkAreaItemModel
                        {
                            Id = item.Id,
                            Name = item.Name,
                            IsParent = true
                        };
                        model.IsSelected =
                            AvailableelectedWorkAreas != null &&
                            AvailableelectedWorkAreas.Any(z => z.Value.Equals(item.Id));
                        WorkAreas.Add(model);
                        foreach (LookupItemModel subItem in item.SubWorkAreas)
                        {
                            var subModel = new JobWorkAreaItemModel
                            {
                                Id = subItem.Id,
                                Name = subItem.Value,
                                Parent = item.Id,
                                IsParent = false,
                            };
                            subModel.IsSelected =
                                AvailableelectedWorkAreas != null &&
                                AvailableelectedWorkAreas.Any(z => z.Value.Equals(subItem.Id));
                            WorkAreas.Add(subModel);
                        }
                    }
                    else
                    {
                        // Matching ignores case and looks only at sub-area names, so a parent
                        // whose own name matches but whose sub-areas do not is left out. Example:
                        // the keyword "dev" against the sub-areas "Developer" and "Sales" yields
                        // the parent row plus the Developer row.
                        var subItems = item.SubWorkAreas.Where(z => z.Value.ToLower().Contains(keyword.ToLower()));
                        if (subItems != null &&
                            subItems.Any())
                        {
                            WorkAreas.Add(
                                new JobWorkAreaItemModel()
                                {
                                    Id = item.Id,
                                    Name = item.Name,
                                    IsParent = true
                                });
                            foreach (LookupItemModel subItem in subItems)
                            {
                                WorkAreas.Add(
                                    new JobWorkAreaItemModel()
                                    {
                                        Id = subItem.Id,
                                        Name = subItem.Value,
                                        Parent = item.Id,
                                        IsParent = false,
                                    });
                            }
                        }
                    }
                }
                return true;
            }

            //no cache found. get from api
            var response = await ApiManager.GetJobWorkAreas();
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                GetJobWorkAreasResponseModel jobWorkAreasResponseModel =
                    await Task.Run(() => JsonConvert.DeserializeObject<GetJobWorkAreasResponseModel>(content));
                // An Error status or any error message takes precedence over model-state errors,
                // and in that case BaseErrorMessage is what gets shown.
                if (jobWorkAreasResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(jobWorkAreasResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(jobWorkAreasResponseModel.BaseErrorMessage);
                    return false;
                }

                if (jobWorkAreasResponseModel.ModelStateErrors != null && jobWorkAreasResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(jobWorkAreasResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (jobWorkAreasResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    WorkAreas = new ObservableCollection<JobWorkAreaItemModel>();
                    foreach (WorkAreaItemModel item in jobWorkAreasResponseModel.JobWorkAreas)
                    {
                        // Rows loaded from the API are filtered by keyword on sub-area names and
                        // marked as chosen from AvailableelectedWorkAreas.
                        IEnumerable<LookupItemModel> subItems = string.IsNullOrEmpty(keyword)
                            ? item.SubWorkAreas
                            : item.SubWorkAreas.Where(z => z.Value.ToLower().Contains(keyword.ToLower())).ToList();
                        // With a keyword, parents with no matching sub-area are skipped entirely.
                        // Without one, every parent is kept even if it has no sub-areas.
                        if (!string.IsNullOrEmpty(keyword) && !subItems.Any())
                        {
                            continue;
                        }
                        WorkAreas.Add(new JobWorkAreaItemModel
                        {
                            Id = item.Id,
                            Name = item.Name,
                            IsParent = true,
                            IsSelected = AvailableelectedWorkAreas != null &&
                                AvailableelectedWorkAreas.Any(z => z.Value.Equals(item.Id))
                        });
                        foreach (LookupItemModel subItem in subItems)
                        {
                            WorkAreas.Add(new JobWorkAreaItemModel
                            {
                                Id = subItem.Id,
                                Name = subItem.Value,
                                Parent = item.Id,
                                IsParent = false,
                                IsSelected = AvailableelectedWorkAreas != null &&
                                    AvailableelectedWorkAreas.Any(z => z.Value.Equals(subItem.Id))
                            });
                        }
                    }
                    //save cache
                    await App.Database.SaveCacheItemAsync(new CacheItem()
                    {
                        Key = "JobWorkAreas",
                        Value = JsonConvert.SerializeObject(jobWorkAreasResponseModel.JobWorkAreas)
                    });
                    // The cache holds the complete server list rather than the filtered rows, so a
                    // later call with a different keyword still filters from full data.
                    return true;
                }
            }

            // Reached on a non-success HTTP status or on a response whose status is neither Error
            // nor Success. No message is shown to the user in either case.
            return false;
        }
    }

    /// <summary>
    /// One row of the flat list. Parent rows have IsParent true and a null Parent, while sub-area
    /// rows carry their parent's Id in Parent.
    /// </summary>
    public class JobWorkAreaItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? Parent { get; set; }
        public bool IsParent { get; set; }
        /// <summary>
        /// Set once when the row is built. The class raises no change notifications, so later
        /// changes to this flag are not reported by it.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
