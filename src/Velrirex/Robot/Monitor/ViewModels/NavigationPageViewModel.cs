/*
 * Holds the subpages shown under one navigation menu entry. Assigning Pages through the
 * constructor or UpdatePages raises a change notification so bindings pick up the list. A
 * design-time subclass fills in two sample pages.
 */
using Velrirex.Robot.Monitor.Views;
using ReactiveUI;

namespace Velrirex.Robot.Monitor.ViewModels
{
    public class NavigationPageViewModel : ViewModelBase
    {
        private Pages _pages;

        public Pages Pages
        {
            get => _pages;
            set => this.RaiseAndSetIfChanged(ref _pages, value);
        }

        public NavigationPageViewModel()
        {

        }

        public NavigationPageViewModel(Pages pages)
        {
            this.Pages = pages;
        }

        /// <summary>
        /// RaiseAndSetIfChanged raises nothing when the new list equals the current one.
        /// </summary>
        public void UpdatePages(Pages pages)
        {
            this.Pages = pages;
        }
    }

    public class NavigationPageDesignViewModel : NavigationPageViewModel
    {
        public NavigationPageDesignViewModel()
        {
            Pages = new()
            {
                new PageModel { Key = RobotPage.PackageLocal, Name = "本地流程库", Content = new Views.WorkflowPages.LocalWorkflowPage() },
                new PageModel { Key = RobotPage.PackageConsole, Name = "控制台流程库", Content = new HomePage() },
            };
        }
    }
}
