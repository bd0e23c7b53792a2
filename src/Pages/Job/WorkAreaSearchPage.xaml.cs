/*
 * Runs a modal picker where the user ticks work areas from a two-level list of parent groups and
 * their child areas. Each row is built by hand in stack_GroupContainer as a tappable SVG checkbox
 * with a label. The view model loads the areas on appearing, and again when the search text is
 * empty or longer than two characters; GroupTemplate then redraws the rows. A tap toggles a model
 * and writes a copy back into _viewModel.WorkAreas; that Replace notification runs
 * SetCheckboxCheckedStatus, which syncs the images of the header and its children. SelectedItems
 * keeps child ticks across searches, and Save sends the ticked child areas through
 * MessagingCenter.
 */
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.ViewModels.Job;
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Job
{
    public partial class WorkAreaSearchPage : ContentPage
    {
        /// <summary>
        /// Child areas ticked on this page, keyed by Value = area Id, used to re-tick rows after a
        /// search reload. The constructor starts it as an empty list.
        /// </summary>
        List<LookupItemModel> selectedItems;
        public List<LookupItemModel> SelectedItems
        {
            get { return selectedItems; }
            set
            {
                // Equals on two lists compares references, so assigning any new list, even one
                // with the same contents, raises PropertyChanged.
                if (Equals(SelectedItems, value))
                    return;

                selectedItems = value;
                OnPropertyChanged(nameof(SelectedItems));
            }
        }

        /// <summary>
        /// Set by whoever opens the page; BuildUI copies it into the view model, where
        /// GroupTemplate uses it to draw a header ticked by its own Id.
        /// </summary>
        List<LookupItemModel> availableWorkAreas;
        public List<LookupItemModel> AvailableWorkAreas
        {
            get { return availableWorkAreas; }
            set
            {
                if (Equals(AvailableWorkAreas, value))
                    return;

                availableWorkAreas = value;
                OnPropertyChanged(nameof(AvailableWorkAreas));
            }
        }

        /// <summary>
        /// Holds the loaded WorkAreas and IsBusy, and the page is bound to it; every handler below
        /// reads and writes this same instance.
        /// </summary>
        WorkAreaSearchPageViewModel _viewModel = new WorkAreaSearchPageViewModel();
        public WorkAreaSearchPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;
            SelectedItems = new List<LookupItemModel>();

            var closeButtonSwipe = new TapGestureRecognizer();
            closeButtonSwipe.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            // The tap handler is attached to the stack_Close layout, so the whole area is the hit
            // target, not only an icon.
            stack_Close.GestureRecognizers.Add(closeButtonSwipe);

            var closeSave = new TapGestureRecognizer();
            closeSave.Tapped += (sender, e) =>
            {
                var selectItem = new List<LookupItemModel>();
                // Reads the view model collection, not the rows, because tap handlers replace
                // entries there with updated copies; parent rows are left out, so only child areas
                // are returned.
                var checkeddItems = _viewModel.WorkAreas.Where(z => z.IsSelected && !z.IsParent);

                if (checkeddItems.Any())
                {
                    foreach (var item in checkeddItems)
                    {
                        selectItem.Add(new LookupItemModel { DisplayText = item.Name, Value = item.Id, Text = item.Name });
                    }
                }

                // Sent even when nothing is ticked, so the receiver gets an empty list rather than
                // no message.
                MessagingCenter.Send(this, "WorkAreaMessageCenter", selectItem);
                Navigation.PopModalAsync(true);
            };
            stack_Save.GestureRecognizers.Add(closeSave);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs again each time the page reappears, so BuildUI can reload and
            // redraw the list more than once.
            await BuildUI();
        }

        protected override async void OnDisappearing()
        {
            // Sent on every disappearance, whether the page closed through Save, Close or any
            // other way.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        private async Task BuildUI()
        {
            // The work is posted to the main thread, so this Task finishes once the post is
            // queued, not when the list has loaded or been drawn.
            await Task.Run(() =>
            {
                _viewModel.AvailableelectedWorkAreas = AvailableWorkAreas;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Skips the load while the view model reports IsBusy, so an appearance during
                    // a running request does not start a second one.
                    if (!_viewModel.IsBusy)
                    {
                        var result = await _viewModel.Run(_viewModel.GetJobWorkAreas());
                        if (result)
                        {
                            // Only Replace actions are handled, because the tap handlers signal a
                            // toggle by assigning WorkAreas[i]; adds, removes and resets do
                            // nothing here.
                            _viewModel.WorkAreas.CollectionChanged += (sender, e) =>
                            {
                                var collection = sender as ObservableCollection<JobWorkAreaItemModel>;
                                if (e.Action == NotifyCollectionChangedAction.Replace)
                                {
                                    SetCheckboxCheckedStatus(collection, e.NewItems[0] as JobWorkAreaItemModel);
                                }
                            };
                            // Drawn only after a successful load; on failure the container keeps
                            // whatever rows it already had.
                            await GroupTemplate();
                        }
                    }
                });
            });
        }

        private async void Keyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            string keyword = (sender as Entry).Text;
            // One or two characters do nothing. For example, "a" and "ab" are ignored, "abc"
            // searches, and clearing the box to "" reloads the whole list.
            if (keyword.Length == 0 || keyword.Length > 2)
            {
                var result = await _viewModel.Run(_viewModel.GetJobWorkAreas(keyword));
                if (result)
                {
                    // Attached after each successful search, the same Replace handling as in
                    // BuildUI, so toggles in the reloaded list still update the checkboxes.
                    _viewModel.WorkAreas.CollectionChanged += (senderC, eC) =>
                    {
                        var collection = senderC as ObservableCollection<JobWorkAreaItemModel>;
                        if (eC.Action == NotifyCollectionChangedAction.Replace)
                        {
                            SetCheckboxCheckedStatus(collection, eC.NewItems[0] as JobWorkAreaItemModel);
                        }
                    };

                    if (SelectedItems != null && SelectedItems.Any())
                    {
                        foreach (var item in SelectedItems)
                        {
                            // Re-ticks the reloaded entries whose Id matches a stored pick.
                            // Setting IsSelected on an entry is not a Replace, so
                            // SetCheckboxCheckedStatus does not run; GroupTemplate draws these
                            // ticks instead.
                            _viewModel.WorkAreas.Where(x => x.Id == item.Value).ToList().ForEach(x => { x.IsSelected = true; });
                        }
                    }

                    await GroupTemplate();
                }
            }
        }

        /// <summary>
        /// Relies on the layout GroupTemplate builds: container, then a group StackLayout bound to
        /// the parent, with the header row at Children[0] and child rows after it, each row holding
        /// the image at Children[0]. It runs synchronously inside the WorkAreas Replace
        /// notification, before the tap handler continues.
        /// </summary>
        void SetCheckboxCheckedStatus(ObservableCollection<JobWorkAreaItemModel> collection, JobWorkAreaItemModel checkedItem)
        {
            // Is Parent Work Area item selected...
            if (checkedItem.IsParent)
            {
                foreach (var mainItem in stack_GroupContainer.Children)
                {
                    // Internal List Stacklayout thats items or parent items
                    var licItem = mainItem as StackLayout;
                    // Each group StackLayout is bound to its parent model, so matching the Id
                    // finds the tapped group.
                    var licItemcomparsion = licItem.BindingContext as JobWorkAreaItemModel;
                    if (licItemcomparsion.Id == checkedItem.Id)
                    {
                        // The header row is also in this loop, so the header image and the header
                        // model get the new state along with every child row.
                        foreach (var internalItem in licItem.Children)
                        {
                            // if selected item is parent, selecte their childiers item too
                            var gridItem = internalItem as StackLayout;
                            (gridItem.Children[0] as SvgCachedImage).Source = checkedItem.IsSelected ? SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg");
                            (gridItem.BindingContext as JobWorkAreaItemModel).IsSelected = checkedItem.IsSelected;
                        }

                        //for viewmodel selecteditem status
                        var childItems = _viewModel.WorkAreas.Where(z => z.Parent is null ? false : z.Parent == checkedItem.Id);
                        // Also updated in the view model, because WorkAreas may hold replacement
                        // copies from earlier child taps, not the objects bound to the rows.
                        foreach (var childItem in childItems)
                        {
                            childItem.IsSelected = checkedItem.IsSelected;
                        }
                        // Parent Ids are treated as unique, so the search stops at the first
                        // matching group.
                        break;
                    }
                }
            }
            else if (!checkedItem.IsParent)
            {
                // Remembers the tapped child row so the code below can reach its group through
                // Parent and update the header at Children[0].
                StackLayout itemContainerS = null;
                //find item
                foreach (var mainItem in stack_GroupContainer.Children)
                {
                    // Internal List Stacklayout thats items or parent items
                    var internalItem = mainItem as StackLayout;
                    foreach (var clickedGrid in internalItem.Children)
                    {
                        var gridItem = clickedGrid as StackLayout;
                        var gridItemParent = gridItem.BindingContext as JobWorkAreaItemModel;
                        if (gridItemParent.Id == checkedItem.Id)
                        {
                            itemContainerS = clickedGrid as StackLayout;

                            (gridItem.Children[0] as SvgCachedImage).Source = checkedItem.IsSelected ? SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg");
                            // Ends only the row loop; the outer loop still checks the remaining
                            // groups.
                            break;
                        }
                    }
                }

                // is all same status equal status of checkbox
                if (collection.Count(z => z.Parent == checkedItem.Parent) == collection.Count(z => z.Parent == checkedItem.Parent && z.IsSelected == checkedItem.IsSelected))
                {
                    (((itemContainerS.Parent as StackLayout).Children[0] as StackLayout).Children[0] as SvgCachedImage)
                    .Source = checkedItem.IsSelected ? SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg");
                    (((itemContainerS.Parent as StackLayout).Children[0] as StackLayout).BindingContext as JobWorkAreaItemModel).IsSelected = checkedItem.IsSelected;

                    // Reached when every sibling sharing this Parent now has the tapped item's
                    // state. For example, with 3 siblings all ticked, 3 equals 3, so the header
                    // turns red and selected. If only 1 of 3 is ticked after an untick, the counts
                    // differ and the code below turns the header gray and unselected.
                    return;
                }

                (((itemContainerS.Parent as StackLayout).Children[0] as StackLayout).Children[0] as SvgCachedImage)
                    .Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                (((itemContainerS.Parent as StackLayout).Children[0] as StackLayout).BindingContext as JobWorkAreaItemModel).IsSelected = false;
            }
        }

        /// <summary>
        /// Like BuildUI, this only queues the drawing on the main thread, so callers that await it
        /// do not wait for the rows to exist.
        /// </summary>
        async Task GroupTemplate()
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Clears the old rows first so a reload or search does not add a second copy
                    // of each group.
                    stack_GroupContainer.Children.Clear();
                    // One group is drawn per parent, in collection order; children whose Parent
                    // matches no parent in this list are not drawn.
                    foreach (var item in _viewModel.WorkAreas.Where(z => z.IsParent))
                    {
                        var stackBoxView = new StackLayout
                        {
                            Padding = new Thickness(20),
                            Margin = new Thickness(0),
                            Spacing = 0,
                            BindingContext = item,
                        };
                        stack_GroupContainer.Children.Add(stackBoxView);

                        var stackHeaderRowBoxView = new StackLayout
                        {
                            Padding = new Thickness(0, 0, 0, 10),
                            Margin = new Thickness(0),
                            Spacing = 0,
                            Orientation = StackOrientation.Horizontal,
                            BindingContext = item
                        };
                        stackBoxView.Children.Add(stackHeaderRowBoxView);
                        // Gray if any child of this parent is unticked. Otherwise red if it has at
                        // least one child, or if its Id is in AvailableelectedWorkAreas. For
                        // example, a parent with no children in the filtered list but listed there
                        // is red, and one with two ticked children is red.
                        var stackHeaderSelectItem = new SvgCachedImage
                        {
                            AutomationId = "img_WorkAreaGroup",
                            Source = _viewModel.WorkAreas.Any(z => !z.IsParent && !z.IsSelected && z.Parent != null && z.Parent == item.Id) ? SvgImageSource.FromFile("ic_checkbox_gray.svg") :
                                        _viewModel.WorkAreas.Any(z => !z.IsParent && z.Parent != null && z.Parent == item.Id) ||
                                        _viewModel.AvailableelectedWorkAreas.Any(x => x.Value == item.Id) ?
                                        SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg"),
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start,
                            WidthRequest = 20,
                            HeightRequest = 20
                        };
                        stackHeaderRowBoxView.Children.Add(stackHeaderSelectItem);

                        var stackHeaderLabelItem = new Label { AutomationId = "lbl_WorkAreaGroup", Text = item.Name, Margin = new Thickness(10, 0, 0, 0) };
                        stackHeaderRowBoxView.Children.Add(stackHeaderLabelItem);

                        // Children are drawn under the header, indented by 30, in collection
                        // order.
                        foreach (var childItem in _viewModel.WorkAreas.Where(z => !z.IsParent && z.Parent.HasValue && z.Parent == item.Id))
                        {
                            var stackItemRowBoxView = new StackLayout
                            {
                                Padding = new Thickness(30, 0, 0, 10),
                                Margin = new Thickness(0),
                                Spacing = 0,
                                Orientation = StackOrientation.Horizontal,
                                BindingContext = childItem
                            };
                            stackBoxView.Children.Add(stackItemRowBoxView);

                            var stackItemSelectItem = new SvgCachedImage
                            {
                                AutomationId = "img_WorkArea",
                                Source = childItem.IsSelected ? SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg"),
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.Start,
                                WidthRequest = 20,
                                HeightRequest = 20
                            };
                            stackItemRowBoxView.Children.Add(stackItemSelectItem);

                            var stackItemLabel = new Label { AutomationId = "lbl_WorkArea", Text = childItem.Name, Margin = new Thickness(10, 0, 0, 0) };
                            stackItemRowBoxView.Children.Add(stackItemLabel);

                            // Child Item element add click listener
                            var childItemTapGestureRecognizer = new TapGestureRecognizer();
                            // This is the child row tap. It toggles the state and swaps a copy
                            // into WorkAreas, which runs SetCheckboxCheckedStatus at once. It then
                            // updates SelectedItems and sets the partial look of the header.
                            childItemTapGestureRecognizer.Tapped += (sender, e) =>
                            {

                                // The copy carries the new state, because assigning the same
                                // instance at WorkAreas[i] would carry no new value to the Replace
                                // handler.
                                var updateItem = new JobWorkAreaItemModel
                                {
                                    Id = childItem.Id,
                                    IsParent = childItem.IsParent,
                                    Name = childItem.Name,
                                    Parent = childItem.Parent,
                                    IsSelected = !childItem.IsSelected
                                };
                                // The captured row model is toggled too, because the next tap
                                // reads it to work out the next state.
                                childItem.IsSelected = !childItem.IsSelected;

                                for (int i = 0; i < _viewModel.WorkAreas.Count; i++)
                                {
                                    if (_viewModel.WorkAreas[i].Id == childItem.Id)
                                    {
                                        _viewModel.WorkAreas[i] = updateItem;
                                    }
                                }

                                if (childItem.IsSelected)
                                {
                                    SelectedItems.Add(new LookupItemModel { DisplayText = childItem.Name, Value = childItem.Id, Text = childItem.Name });
                                }
                                else
                                {
                                    // Untick removes every entry with this Id, so a duplicate left
                                    // by a header tap followed by a child tap is also removed.
                                    SelectedItems = SelectedItems.Where(x => x.Value != childItem.Id).ToList();
                                }

                                var allChildItemsParentId = _viewModel.WorkAreas.Where(x => x.Parent == childItem.Parent).ToList();
                                var parentItem = allChildItemsParentId.Where(x => x.IsSelected == true);
                                // Overrides the gray image SetCheckboxCheckedStatus gives a mixed
                                // group. With 1 of 3 ticked, 1 < 3 and 1 > 0, so the header is red
                                // at half opacity. With 3 of 3 it is red at full opacity, and with
                                // 0 of 3 it stays as already set.
                                if (parentItem.Count() < allChildItemsParentId.Count())
                                {
                                    if (parentItem.Count() > 0)
                                    {
                                        // parent items state partials checked
                                        ((((sender as StackLayout).Parent as StackLayout).Children[0] as StackLayout).Children[0] as SvgCachedImage).Opacity = 0.5;
                                        ((((sender as StackLayout).Parent as StackLayout).Children[0] as StackLayout).Children[0] as SvgCachedImage)
                                            .Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                                    }
                                }
                                else if (parentItem.Count() == allChildItemsParentId.Count())
                                {
                                    // parent items state checked
                                    ((((sender as StackLayout).Parent as StackLayout).Children[0] as StackLayout).Children[0] as SvgCachedImage).Opacity = 1;
                                    ((((sender as StackLayout).Parent as StackLayout).Children[0] as StackLayout).Children[0] as SvgCachedImage)
                                        .Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                                }
                            };
                            stackItemRowBoxView.GestureRecognizers.Add(childItemTapGestureRecognizer);
                        }

                        // Header element add click listener
                        var boxViewTapGestureRecognizer = new TapGestureRecognizer();
                        // This is the header tap. It toggles the parent, and the Replace sets the
                        // same state on every child row and on the children in the view model.
                        boxViewTapGestureRecognizer.Tapped += (sender, e) =>
                        {
                            var updateItem = new JobWorkAreaItemModel
                            {
                                Id = item.Id,
                                IsParent = item.IsParent,
                                Name = item.Name,
                                Parent = item.Parent,
                                IsSelected = !item.IsSelected
                            };
                            item.IsSelected = !item.IsSelected;

                            for (int i = 0; i < _viewModel.WorkAreas.Count; i++)
                            {
                                if (_viewModel.WorkAreas[i].Id == item.Id)
                                {
                                    _viewModel.WorkAreas[i] = updateItem;
                                }
                            }

                            ((sender as StackLayout).Children[0] as SvgCachedImage).Opacity = 1;

                            // Keeps SelectedItems in step with the children ticked or unticked by the header.
                            var groupChildren = _viewModel.WorkAreas.Where(z => !z.IsParent && z.Parent == item.Id).ToList();
                            // Removing the group's children before adding stops duplicates. For
                            // example, with children 5 and 6 and 5 already stored, ticking the
                            // header gives [5, 6], not [5, 5, 6].
                            SelectedItems = SelectedItems.Where(x => !groupChildren.Any(c => c.Id == x.Value)).ToList();
                            if (item.IsSelected)
                            {
                                SelectedItems.AddRange(groupChildren.Select(c => new LookupItemModel { DisplayText = c.Name, Value = c.Id, Text = c.Name }));
                            }
                        };
                        stackHeaderRowBoxView.GestureRecognizers.Add(boxViewTapGestureRecognizer);
                    }
                });
            });
        }
    }
}
