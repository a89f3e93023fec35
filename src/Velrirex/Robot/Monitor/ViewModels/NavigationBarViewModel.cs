/*
 * Keeps the bar's item collection and its single selected item. Assigning SelectedItem runs the
 * item's entering check, updates every item's IsSelected flag, and raises ItemChanged for
 * listeners such as the main window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Velrirex.Robot.Common;
using ReactiveUI;

namespace Velrirex.Robot.Monitor.ViewModels
{
    public class NavigationBarViewModel : ViewModelBase
    {
        private ObservableCollection<NavigateMenuItem> _menu;

        private NavigateMenuItem _selectedMenuItem;

        /// <summary>
        /// Raised only after the selection really changes, never on a refused check or a repeated
        /// selection.
        /// </summary>
        public EventHandler<NavigateMenuItem> ItemChanged;

        public ObservableCollection<NavigateMenuItem> Menu
        {
            get => _menu;
            set
            {
                this.RaiseAndSetIfChanged(ref _menu, value);
                // The flagged default is applied only while nothing is selected. Replacing the
                // collection later keeps the current selection.
                if (SelectedItem is null) SelectedItem = value?.FirstOrDefault(p => p.IsSelected);
            }
        }

        public NavigateMenuItem SelectedItem
        {
            get => _selectedMenuItem;
            set
            {
                // Null and the current item are ignored, so re-selecting the same entry raises
                // nothing.
                if (_selectedMenuItem == value || value == null) return;
                bool isChanged = false;
                if (value?.EnteringCheck == null)
                {
                    this.RaiseAndSetIfChanged(ref _selectedMenuItem, value);
                    isChanged = true;
                }
                else
                {
                    // The caller waits synchronously for the asynchronous check's result before
                    // the selection changes.
                    if (value.EnteringCheck().GetAwaiter().GetResult())
                    {
                        this.RaiseAndSetIfChanged(ref _selectedMenuItem, value);
                        isChanged = true;
                    }
                    else
                    {
                        // Raises a change of the unchanged value so the bound view falls back to
                        // the previous item after a refused check.
                        this.RaisePropertyChanged(nameof(SelectedItem));
                        return;
                    }
                }


                // Flags are rewritten so only the selected item reads IsSelected as true.
                Menu.ForEach(p => p.IsSelected = p == _selectedMenuItem);
                if (isChanged)
                    ItemChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// Matches on the string key, and an unknown key is ignored.
        /// </summary>
        public void Select(string key)
        {
            var item = Menu.FirstOrDefault(p => p.Key == key);
            if (item == null) return;
            SelectedItem = item;
        }

        /// <summary>
        /// Each read of Help builds a new command.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Help => ReactiveCommand.Create(() =>
        {
            Urls.SafeOpenUrl(Urls.AcademyHelpUrl);
        });
    }

    /// <summary>
    /// Designer-only sample items: the second is hidden and the third sits at the bottom.
    /// </summary>
    public class NavigationBarDesignViewModel : NavigationBarViewModel
    {
        public NavigationBarDesignViewModel()
        {
            Menu = new()
            {
                new NavigateMenuItem() { Text = "123", IsVisible = true, ImageSourceKey = "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Packages.png" },
                new NavigateMenuItem() { Text = "123", IsVisible = false, ImageSourceKey = "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Settings.png" },
                new NavigateMenuItem() { Text = "123", IsVisible = true, IsOnBottom = true, ImageSourceKey = "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Settings.png" },
                new NavigateMenuItem() { Text = "123", IsVisible = true, ImageSourceKey = "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-JobRecord.png" }
            };
        }
    }
}
