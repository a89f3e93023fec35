/*
 * Builds the main window's five-entry navigation menu, each entry pairing a key with a lazily
 * created page, and hands the items to a NavigationBarViewModel. When the bar's selection changes,
 * ItemChanged posts work to the UI thread that swaps CurrentPage and notifies the page. DataStore
 * events refresh the page lists and the visibility of entries that depend on activation or a
 * running job. RedirectTo finds the menu entry that owns a given page key, runs its entering
 * check, selects that subpage and then selects the entry through the bar. The static Current holds
 * the last instance that finished construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using Velrirex.Robot.Monitor.Controls;
using Velrirex.Robot.Monitor.Libs;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.Views;
using Velrirex.Robot.Monitor.Views.RobotPages;
using Velrirex.Robot.Monitor.Views.WorkflowPages;
using Velrirex.Robot.Platform.Factory;
using ReactiveUI;
using SharedResources;

namespace Velrirex.Robot.Monitor.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        private readonly VelrirexLogger _logger = VelrirexLogger.GetLogger<MainWindowViewModel>();

        /// <summary>
        /// Looked up by MenuItemKey; a key that InitMenu did not add yields null, so indexing it
        /// and then reading a member throws.
        /// </summary>
        private Menu _menu;

        private UserControl _currentPage;
        public static MainWindowViewModel Current { get; private set; }
        
        public NavigationBarViewModel NavigationBarViewModel { get; set; }

        public UserControl CurrentPage
        {
            get => _currentPage;
            set => this.RaiseAndSetIfChanged(ref _currentPage, value);
        }

        /// <summary>
        /// InitMenu must run first because the next lines index _menu; any exception is logged and
        /// leaves the instance only partly set up.
        /// </summary>
        public MainWindowViewModel()
        {
            try
            {
                InitMenu();
                // The running-job entry starts hidden unless a job is already running;
                // RunningJobChanged keeps it in step afterwards.
                _menu[MenuItemKey.JobRunningDetail].MenuItem.IsVisible = DataStore.GetInstance().HasRunningJob;
                NavigationBarViewModel = new NavigationBarViewModel();
                // Subscribing before Menu is assigned matters: the Menu setter selects the item
                // flagged IsSelected (Home, built with isDefault), and because Home has no
                // entering check this raises ItemChanged at once, which loads the home page.
                NavigationBarViewModel.ItemChanged += ItemChanged;
                NavigationBarViewModel.Menu = new ObservableCollection<NavigateMenuItem>(_menu.Select(p => p.MenuItem));
                if (DataStore.GetInstance() != null)
                {
                    DataStore.GetInstance().RobotBindConfigUpdated += RobotBindConfigUpdated;
                    DataStore.GetInstance().RunningJobChanged += RunningJobChanged;
                }
                // Set last, so a step that throws leaves no partly built instance in Current.
                Current = this;
            }
            catch (Exception e)
            {
                _logger.Error(e, "MainViewModel construct error");
            }
        }

        /// <summary>
        /// Rebuilds the page lists and activation-based visibility whenever the robot binding
        /// config is updated.
        /// </summary>
        private void RobotBindConfigUpdated(object sender, Models.RobotBindConfigModel e)
        {
            RefreshPages();
        }

        /// <summary>
        /// The posted action reads HasRunningJob again instead of using the event argument, so it
        /// applies the value that is current when the UI thread runs it.
        /// </summary>
        private void RunningJobChanged(object sender, bool e)
        {
            // 不能直接操作主线程ui，需要放到主线程
            Dispatcher.UIThread.Post(() =>
            {
                this._menu[MenuItemKey.JobRunningDetail].MenuItem.IsVisible = DataStore.GetInstance().HasRunningJob;
            });
        }

        /// <summary>
        /// Entry order here is the order in the bar. Home has no page list, so its page gets a
        /// HomeViewModel as DataContext and its MenuModel.ViewModel stays null. Package passes
        /// isMustActivate, and Setting's positional true is isOnBottom.
        /// </summary>
        private void InitMenu()
        {
            _menu = new()
            {
                new MenuModel<HomePage>(
                    MenuItemKey.Home,
                    "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Home.png",
                    Localization.Properties.Resource.NavigationMenu_Home,
                    isDefault: true,
                    noPageViewModel: new HomeViewModel()),
                new MenuModel<NavigationPage>(
                    MenuItemKey.Package,
                    "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Packages.png",
                    Localization.Properties.Resource.NavigationMenu_Package,
                    RobotPages.PackagePages,
                    isMustActivate: true),
                new MenuModel<NavigationPage>(
                    MenuItemKey.JobRecord,
                    "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-JobRecord.png",
                    Localization.Properties.Resource.NavigationMenu_Record,
                    RobotPages.JobRecordPages),
                new MenuModel<NavigationPage>(
                    MenuItemKey.JobRunningDetail,
                    "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Running.png",
                    Localization.Properties.Resource.NavigationMenu_Running,
                    RobotPages.RunningPages),
                new MenuModel<NavigationPage>(
                    MenuItemKey.Setting,
                    "avares://Velrirex.Robot.Ui/StaticResources/Images/NavigationBar-Settings.png",
                    Localization.Properties.Resource.NavigationMenu_Setting,
                    RobotPages.SettingPages,
                    true)
            };
        }

        /// <summary>
        /// Home is skipped because it has no NavigationPageViewModel. The running-job entry's
        /// visibility is not touched here, only Package and JobRecord follow IsActivated.
        /// </summary>
        private void RefreshPages()
        {
            _menu[MenuItemKey.Package].ViewModel.UpdatePages(RobotPages.PackagePages);
            _menu[MenuItemKey.Setting].ViewModel.UpdatePages(RobotPages.SettingPages);
            _menu[MenuItemKey.JobRecord].ViewModel.UpdatePages(RobotPages.JobRecordPages);
            _menu[MenuItemKey.JobRunningDetail].ViewModel.UpdatePages(RobotPages.RunningPages);
            var isActivated = DataStore.GetInstance().IsActivated;
            _menu[MenuItemKey.Package].MenuItem.IsVisible = isActivated;
            _menu[MenuItemKey.JobRecord].MenuItem.IsVisible = isActivated;
        }

        /// <summary>
        /// Walks the bar's items in order, and the first NavigationPageViewModel containing a page
        /// with this key wins. If that item's entering check returns false, the loop stops and
        /// nothing is selected.
        /// </summary>
        public async void RedirectTo(RobotPage enumPage)
        {
            var pages = NavigationBarViewModel.Menu.ToList();
            foreach (var menuItem in pages)
            {
                if (menuItem.PageViewModel is NavigationPageViewModel np)
                {
                    var redirectPage = np.Pages.Find(p => p.Key == enumPage);
                    if (redirectPage != null)
                    {
                        if (menuItem.EnteringCheck != null && !(await menuItem.EnteringCheck()))
                        {
                            break;
                        }
                        // Other pages are cleared, except that any page sharing the same key is
                        // selected too, because the comparison is by key.
                        redirectPage.IsSelected = true;
                        np.Pages.ForEach(p =>
                        {
                            if (p != redirectPage)
                            {
                                p.IsSelected = p.Key == enumPage;
                            }
                        });
                        // Select goes through the SelectedItem setter, which runs the entry check
                        // again. If this item is already selected, the setter returns early, so
                        // ItemChanged and its page notification do not run.
                        NavigationBarViewModel.Select(menuItem.Key);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The selection is read before posting, so the posted action works on the item selected at
        /// event time. Reading Page.Value creates the page on first use.
        /// </summary>
        private void ItemChanged(object sender, NavigateMenuItem e)
        {
            var selectedItem = NavigationBarViewModel.SelectedItem;
            //该方法解决阻塞UI问题
            Dispatcher.UIThread.Post(() =>
            {
                this.CurrentPage = selectedItem?.Page.Value;
                if (selectedItem?.PageViewModel is NavigationPageViewModel navigationViewModel)
                {
                    var page = navigationViewModel?.Pages?.GetSelected();
                    // PageSelected is raised only for a subpage whose page already exists, so
                    // switching menus never builds a subpage just to notify it.
                    if (page != null && page.Page.IsValueCreated)
                    {
                        // 触发页面选中
                        page?.PageSelected?.Invoke(this, new EventArgs());
                    }
                }
                else if (selectedItem?.Page?.Value?.DataContext is PagedViewModelBase vm)
                {
                    vm.OnEntering();
                }
            });
        }
    }

    /// <summary>
    /// The empty constructor still runs the base constructor, so the design instance builds the
    /// full menu and also sets Current.
    /// </summary>
    internal class MainWindowDesignViewModel : MainWindowViewModel
    {
        public MainWindowDesignViewModel()
        {
        }
    }

    /// <summary>
    /// Links a menu key to its bar item and, for entries built with a page list, the
    /// NavigationPageViewModel shared by the item and its page.
    /// </summary>
    public class MenuModel
    {
        public MenuItemKey Key { get; set; }
        public NavigateMenuItem MenuItem { get; set; }
        public NavigationPageViewModel ViewModel { get; set; }
    }

    public class MenuModel<TPage> : MenuModel where TPage : UserControl, new()
    {
        /// <summary>
        /// With pages, a NavigationPageViewModel is created and passed to the page's constructor.
        /// Without pages, noPageViewModel becomes the page's DataContext instead.
        /// </summary>
        public MenuModel(
            MenuItemKey key,
            string imageSourceKey,
            string text,
            Pages pages = null,
            bool isOnBottom = false,
            bool isDefault = false,
            bool isMustActivate = false,
            Func<Task<bool>> enteringCheck = null,
            object noPageViewModel = null)
        {
            this.Key = key;
            if (pages != null)
            {
                this.ViewModel = new NavigationPageViewModel(pages);
                this.MenuItem = CreateMenuItem<TPage>(key, imageSourceKey, text,
                    this.ViewModel, isOnBottom, isDefault, enteringCheck, isMustActivate);
            }
            else
            {
                this.MenuItem = CreateMenuItem<TPage>(key, imageSourceKey, text,
                    null, isOnBottom, isDefault, enteringCheck, isMustActivate, noPageViewModel);
            }
        }

        [SuppressMessage("ReSharper", "SuspiciousTypeConversion.Global")]
        private static NavigateMenuItem CreateMenuItem<T>(
            MenuItemKey key,
            string imageSourceKey,
            string text,
            NavigationPageViewModel vm = null,
            bool isOnBottom = false,
            bool isDefault = false,
            Func<Task<bool>> enteringCheck = null,
            bool isMustActivate = false,
            object noPageViewModel = null)
            where T : UserControl, new()
        {
            // Key is stored as the enum's name, which is what NavigationBarViewModel.Select
            // compares against.
            var vo = new NavigateMenuItem()
            {
                Key = key.ToString(),
                ImageSourceKey = imageSourceKey,
                Text = text,
                IsOnBottom = isOnBottom,
                IsSelected = isDefault,
                EnteringCheck = enteringCheck,
            };
            if (vm == null)
            {
                vo.Page = new Lazy<UserControl>(() =>
                {
                    var page = new T();
                    if (noPageViewModel != null)
                    {
                        page.DataContext = noPageViewModel;
                    }
                    return page;
                });
            }
            else
            {
                // The page type must have a public constructor taking the view model. Otherwise
                // Activator fails when Value is first read, because the new() constraint only
                // guarantees a parameterless one.
                vo.Page = new Lazy<UserControl>(() => (T)Activator.CreateInstance(typeof(T), vm));
                vo.PageViewModel = vm;
            }

            // This combines delegates. When an enteringCheck was also passed, both run on
            // invocation, but only CheckActivate's result is returned.
            if (isMustActivate)
            {
                // 需要使用激活检测
                vo.EnteringCheck += StatusChecker.CheckActivate;
            }

            return vo;
        }
    }

    /// <summary>
    /// The indexer returns the first entry with the key, or null when there is none.
    /// </summary>
    public class Menu : List<MenuModel>
    {
        public MenuModel this[MenuItemKey key]
            => base.Find(p => p.Key == key);
    }
}
