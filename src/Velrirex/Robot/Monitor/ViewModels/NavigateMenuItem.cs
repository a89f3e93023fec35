/*
 * Holds one navigation bar entry: its label, icon path, string key, a lazily built page with an
 * optional view model, and an optional asynchronous check run before entering. IsSelected and
 * IsVisible raise change notifications for the bar.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using ReactiveUI;

namespace Velrirex.Robot.Monitor.ViewModels
{
    public class NavigateMenuItem : ViewModelBase
    {
        public string Text { get; set; }
        public Lazy<UserControl> Page { get; set; }
        public ViewModelBase PageViewModel { get; set; }
        public Func<Task<bool>> EnteringCheck { get; set; }

        public string Key { get; set; }
        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }

        public bool IsOnBottom { get; set; }
        /// <summary>
        /// Entries are visible until something hides them.
        /// </summary>
        private bool _isVisible = true;

        public bool IsVisible
        {
            get => _isVisible;
            set => this.RaiseAndSetIfChanged(ref _isVisible, value);
        }

        public string ImageSourceKey { get; set; }
    }
}
