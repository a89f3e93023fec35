/*
 * Backs the robot monitor's home page by taking a snapshot of robot name, activation and license
 * state, local package count, console connection, the next scheduled task and the five latest job
 * runs from the shared DataStore singleton and MonitorContactorWrapper. After the snapshot it
 * subscribes to store events and to the job-record update event. Each handler ignores the event
 * payload and re-reads current values from the store or the wrapper. Commands switch pages or open
 * the activation window. Two one-way converters turn the connection and validity flags into
 * localized text, and a design-time subclass fills the bound properties with fixed sample data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using Avalonia.Data.Converters;
using Avalonia.Threading;
using ReactiveUI;
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Common;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.Views;
using SharedResources;

namespace Velrirex.Robot.Monitor.ViewModels
{
    public class HomeViewModel : PagedViewModelBase
    {
        private static readonly VelrirexLogger _logger = VelrirexLogger.GetLogger<HomeViewModel>();

        private string _robotName;

        private int _localPackageCount;

        private bool _isConnectedToConsole;

        private TaskSchedulerModel _nextTaskScheduler;

        private bool _hasTaskScheduler;

        private List<JobRecordModel> _records;

        private bool _hasJobRecord;

        private bool _isShowLicenseExpireInfo;

        private bool _isValid;

        private int _leftDays;

        private bool _isCommunityEdition;

        private LicenseModel _license;

        private bool _isLocalPackageEmpty;

        /// <summary>
        /// Shared by every LoadRecord request as its excluded-status filter, so the query asks to
        /// leave out Cancelled and Aborted runs.
        /// </summary>
        private static readonly List<JobStatus> ranHistoryStatusExcluded = new List<JobStatus>
        {
            JobStatus.Cancelled,
            JobStatus.Aborted
        };

        public HomeViewModel()
        {
            // All startup work sits in one try block. If any step throws, the error is logged and
            // the later steps are skipped. For example, a failure in RefreshLocalPackageCount
            // leaves name, license and records unset and attaches no handlers. When no DataStore
            // instance exists, nothing is loaded or attached.
            try
            {
                if (DataStore.GetInstance() != null)
                {
                    RefreshLocalPackageCount();

                    RefreshConsoleConnectionState();

                    // The expiry notice shows only for a local activation whose license reports 30
                    // or fewer days left: LeftDays 30 gives true and 31 gives false. A null
                    // LicenseInfo short-circuits to false before LeftDays is read.
                    IsShowLicenseExpireInfo = DataStore.GetInstance().IsLocalActivated && DataStore.GetInstance().LicenseInfo != null && DataStore.GetInstance().LicenseInfo.LeftDays <= 30;
                    RobotName = DataStore.GetInstance().RobotName;
                    IsValid = DataStore.GetInstance().IsActivated;
                    // Assigning License also copies its LeftDays into LeftDays through the setter.
                    License = DataStore.GetInstance().LicenseInfo;
                    IsCommunityEdition = DataStore.GetInstance().Sku == Sku.Community;
                    NextTaskScheduler = DataStore.GetInstance().NextTaskScheduler;
                    // If the record query fails, LoadRecord returns null, so Records starts as
                    // null and HasJobRecord stays false.
                    UpdateRecords(LoadRecord());

                    AttachEvents();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "HomeViewModel error");
            }
        }

        /// <summary>
        /// Every property below uses RaiseAndSetIfChanged, which stores the value and raises change
        /// notification only when it differs from the current one. Statements written after that
        /// call, as in NextTaskScheduler and License, still run on every assignment.
        /// </summary>
        public string RobotName
        {
            get
            {
                return _robotName;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _robotName, value);
            }
        }

        public int LocalPackageCount
        {
            get
            {
                return _localPackageCount;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _localPackageCount, value);
            }
        }

        public bool IsConnectedToConsole
        {
            get
            {
                return _isConnectedToConsole;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _isConnectedToConsole, value);
            }
        }

        public TaskSchedulerModel NextTaskScheduler
        {
            get
            {
                return _nextTaskScheduler;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _nextTaskScheduler, value);
                // HasTaskScheduler follows the assigned value: true for any non-null scheduler,
                // false for null.
                HasTaskScheduler = value != null;
            }
        }

        public bool HasTaskScheduler
        {
            get
            {
                return _hasTaskScheduler;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _hasTaskScheduler, value);
            }
        }

        public List<JobRecordModel> Records
        {
            get
            {
                return _records;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _records, value);
            }
        }

        public bool HasJobRecord
        {
            get
            {
                return _hasJobRecord;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _hasJobRecord, value);
            }
        }

        public bool IsShowLicenseExpireInfo
        {
            get
            {
                return _isShowLicenseExpireInfo;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _isShowLicenseExpireInfo, value);
            }
        }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _isValid, value);
            }
        }

        public int LeftDays
        {
            get
            {
                return _leftDays;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _leftDays, value);
            }
        }

        public bool IsCommunityEdition
        {
            get
            {
                return _isCommunityEdition;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _isCommunityEdition, value);
            }
        }

        public LicenseModel License
        {
            get
            {
                return _license;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _license, value);
                // A null license leaves LeftDays at its previous value instead of resetting it,
                // while a license with LeftDays 12 sets LeftDays to 12.
                if (_license != null)
                {
                    LeftDays = _license.LeftDays;
                }
            }
        }

        public bool IsLocalPackageEmpty
        {
            get
            {
                return _isLocalPackageEmpty;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _isLocalPackageEmpty, value);
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new ReactiveCommand. The three page
        /// commands pass a RobotPage value to RedirectTo.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ToSchedulerPage => ReactiveCommand.Create(delegate
        {
            this.RedirectTo(RobotPage.Scheduler);
        });

        public ReactiveCommand<Unit, Unit> ToRecordPage => ReactiveCommand.Create(delegate
        {
            this.RedirectTo(RobotPage.JobRecord);
        });

        public ReactiveCommand<Unit, Unit> ToLocalPackagePage => ReactiveCommand.Create(delegate
        {
            this.RedirectTo(RobotPage.PackageLocal);
        });

        /// <summary>
        /// Activate opens the activation window on its default page, while UpdateLicense opens it
        /// directly on the local license page.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Activate => ReactiveCommand.Create(delegate
        {
            ActivateWindow.Open();
        });

        public ReactiveCommand<Unit, Unit> UpdateLicense => ReactiveCommand.Create(delegate
        {
            ActivateWindow.Open(ActivatePage.LocalLicense);
        });

        public ReactiveCommand<Unit, Unit> GoToAcademy => ReactiveCommand.Create(delegate
        {
            Urls.SafeOpenUrl(Urls.AcademyCourseUrl);
        });

        /// <summary>
        /// The payload e is ignored and the current value is read back from DataStore, which also
        /// updates HasTaskScheduler through the setter.
        /// </summary>
        private void NextTaskSchedulerUpdated(object sender, TaskSchedulerModel e)
        {
            NextTaskScheduler = DataStore.GetInstance().NextTaskScheduler;
        }

        private void BindConfigUpdated(object sender, RobotBindConfigModel e)
        {
            RefreshConsoleConnectionState();
        }

        private void ConnectionStatusUpdated(object sender, RobotConnectionStatus e)
        {
            RefreshConsoleConnectionState();
        }

        /// <summary>
        /// Re-derives the connection state plus the same name, validity, expiry, edition and
        /// license values the constructor sets, using the same 30-day rule. License is assigned
        /// last, so LeftDays follows it.
        /// </summary>
        private void ActivateTypeUpdated(object sender, EventArgs e)
        {
            RefreshConsoleConnectionState();
            RobotName = DataStore.GetInstance().RobotName;
            IsValid = DataStore.GetInstance().IsActivated;
            IsShowLicenseExpireInfo = DataStore.GetInstance().IsLocalActivated && DataStore.GetInstance().LicenseInfo != null && DataStore.GetInstance().LicenseInfo.LeftDays <= 30;
            IsCommunityEdition = DataStore.GetInstance().Sku == Sku.Community;
            License = DataStore.GetInstance().LicenseInfo;
        }

        private void LocalPackageRefreshed(object sender, EventArgs e)
        {
            RefreshLocalPackageCount();
        }

        private void RobotNameUpdated(object sender, string e)
        {
            RobotName = DataStore.GetInstance().RobotName;
        }

        /// <summary>
        /// The six DataStore events are hooked only when the store exists, but the job-record
        /// handler on MonitorContactorWrapper is added in every case.
        /// </summary>
        private void AttachEvents()
        {
            if (DataStore.GetInstance() != null)
            {
                DataStore.GetInstance().RobotNameUpdated += RobotNameUpdated;

                DataStore.GetInstance().OnLocalPackageRefreshed += LocalPackageRefreshed;

                DataStore.GetInstance().ActivationUpdated += ActivateTypeUpdated;

                DataStore.GetInstance().RobotConnectionStatusUpdated += ConnectionStatusUpdated;

                DataStore.GetInstance().RobotBindConfigUpdated += BindConfigUpdated;

                DataStore.GetInstance().NextTaskSchedulerUpdated += NextTaskSchedulerUpdated;
            }

            MonitorContactorWrapper.Instance.JobRecordUpdateReceivedHandler += JobRecordUpdated;
        }

        private void JobRecordUpdated()
        {
            // The record query runs on whichever thread raises the update, and only the assignment
            // is posted to the Avalonia UI thread. A failed query returns null, and the records
            // already shown are kept.
            var records = LoadRecord();
            if (records != null)
            {
                Dispatcher.UIThread.Post(() =>
                {
                    UpdateRecords(records);
                });
            }
        }

        /// <summary>
        /// Removes the handlers added in AttachEvents; it is called from the finalizer.
        /// </summary>
        private void DetachEvents()
        {
            if (DataStore.GetInstance() != null)
            {
                DataStore.GetInstance().RobotNameUpdated -= RobotNameUpdated;

                DataStore.GetInstance().OnLocalPackageRefreshed -= LocalPackageRefreshed;

                DataStore.GetInstance().ActivationUpdated -= ActivateTypeUpdated;

                DataStore.GetInstance().RobotConnectionStatusUpdated -= ConnectionStatusUpdated;

                DataStore.GetInstance().RobotBindConfigUpdated -= BindConfigUpdated;
                DataStore.GetInstance().NextTaskSchedulerUpdated -= NextTaskSchedulerUpdated;

                MonitorContactorWrapper.Instance.JobRecordUpdateReceivedHandler -= JobRecordUpdated;
            }
        }

        private void UpdateRecords(List<JobRecordModel> records)
        {
            Records = records;

            // HasJobRecord only moves from false to true, so once any record has been seen, a
            // later empty or null list leaves it true. With a null list, Records?.Any() yields
            // null and the ?? turns it into false.
            if (!HasJobRecord)
            {
                HasJobRecord = Records?.Any() ?? false;
            }
        }

        private List<JobRecordModel> LoadRecord()
        {
            // The request asks for the five newest runs by start time, excluding Cancelled and
            // Aborted jobs.
            var ranHistResponse = MonitorContactorWrapper.Instance.GetJobRecords(new GetJobRecordsRequest()
            {
                Count = 5,
                StatusExcluded = ranHistoryStatusExcluded,
                OrderByField = "JobRecordStartTime",
                OrderByDescending = true
            });
            // On success, every returned entry is wrapped in a JobRecordModel in the order
            // received. On failure, null is returned and the caller decides what to keep.
            if (ranHistResponse.Success)
            {
                return ranHistResponse.Data.Select(p => new JobRecordModel(p)).ToList();
            }

            return null;
        }

        private void RefreshLocalPackageCount()
        {
            // The count is fetched through the wrapper with a null argument, and
            // IsLocalPackageEmpty is derived from it: 0 gives true, 3 gives false.
            LocalPackageCount = MonitorContactorWrapper.Instance.GetLocalPackageCount(null);
            IsLocalPackageEmpty = LocalPackageCount == 0;
        }

        private void RefreshConsoleConnectionState()
        {
            // Without a DataStore instance, the flag keeps its last value.
            if (DataStore.GetInstance() != null)
            {
                IsConnectedToConsole = DataStore.GetInstance().IsConnectingToConsole;
            }
        }

        /// <summary>
        /// Called when the page is entered. Only the console connection flag is refreshed here, and
        /// the other values rely on the attached events.
        /// </summary>
        public override void OnEntering()
        {
            RefreshConsoleConnectionState();
        }

        ~HomeViewModel()
        {
            DetachEvents();
        }
    }

    /// <summary>
    /// Maps a bool to the localized connected or disconnected text, and any non-bool value,
    /// including null, becomes an empty string. ConvertBack throws, so the converter supports only
    /// one-way bindings.
    /// </summary>
    class IsBoundToConsoleToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool blValue)
            {
                return blValue ? Resource.HomePage_Text_IsConnected : Resource.HomePage_Text_IsDisconnected;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

    /// <summary>
    /// Same pattern as the connection converter, mapping true or false to the localized valid or
    /// invalid text.
    /// </summary>
    class IsValidToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool blValue)
            {
                return blValue ? Resource.HomePage_Text_IsValid : Resource.HomePage_Text_IsInvalid;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

    /// <summary>
    /// The base constructor runs first and, when a DataStore instance exists, loads live values and
    /// attaches handlers. Every property set here then overwrites those values with fixed samples.
    /// </summary>
    public class HomeDesignViewModel : HomeViewModel
    {
        public HomeDesignViewModel()
        {
            RobotName = "测试机器人test";

            IsValid = true;
            IsShowLicenseExpireInfo = true;
            LeftDays = 10;
            LocalPackageCount = 5;
            IsConnectedToConsole = true;
            IsLocalPackageEmpty = true;

            // HasJobRecord is set directly because assigning Records does not update it; only
            // UpdateRecords does.
            HasJobRecord = true;
            Records = new List<JobRecordModel>
            {
                new JobRecordModel()
                {
                    Source = JobSource.LocalPackage,
                    Name = "测试任务1",
                    Status = JobStatus.Waiting,
                },
                new JobRecordModel()
                {
                    Source = JobSource.Console,
                    Name = "控制台下发的一个任务",
                    Status = JobStatus.Failed
                },
            };

            // The NextTaskScheduler setter below sets HasTaskScheduler to true again, because the
            // sample scheduler is non-null.
            HasTaskScheduler = true;
            NextTaskScheduler = new TaskSchedulerModel()
            {
                Name = "即将执行的定时任务",
                Source = TaskSchedulerSource.Console,
                ConsoleWorkflowName = "流程部署来自控制台",
                PackageName = "一个流程包",
                StartTime = DateTime.Now
            };
        }
    }
}
