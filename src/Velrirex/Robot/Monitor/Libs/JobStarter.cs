/*
 * Builds job start requests and sends them to the monitor's contactor service. Static factories
 * capture package, version, arguments, source and optional run options from a local package, a
 * console package, an earlier job record or a marketplace id. Run turns that state into a
 * RunJobRequest through GetRequest, while RunShortcut starts a stored shortcut by id. Both share a
 * static flag behind a lock, so only one start is in flight process-wide and none begins while the
 * DataStore lists running jobs. On success they redirect to the Running page; on failure they show
 * an error window.
 */
using System.Diagnostics.CodeAnalysis;
using SharedResources;
using BotTime.CommonLib;
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.Views;
using Velrirex.Robot.Platform.Factory;
using Velrirex.Robot.Workflow;
using Velrirex.Robot.Workflow.Extensions;
using Velrirex.Robot.Workflow.Interfaces;
using Velrirex.Robot.Workflow.Package;
using Newtonsoft.Json;
using MonitorContactorWrapper = Velrirex.Robot.Monitor.ContactorWrappers.MonitorContactorWrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrirex.Robot.Monitor.Libs
{
    /// <summary>
    /// Start Job From Package
    /// </summary>
    internal class JobStarter
    {
        private static readonly VelrirexLogger Log = VelrirexLogger.GetLogger<JobStarter>();
        /// <summary>
        /// Lock and flag are static, so they gate starts across every JobStarter instance. The flag
        /// is set only inside the lock and cleared only by the call that set it.
        /// </summary>
        private static readonly object _runJobLock = new();
        private static bool _isStartingJob;

        private string _packageId;

        private string _versionId;

        private string _packageName;

        private string _packageVersion;

        private List<ArgumentsItem> _packageArgument;

        private JobSource _source;

        private string _projectPath;

        /// <summary>
        /// When set, GetRequest sends these options unchanged and ignores _packageArgument and
        /// _defaultRunAsAdmin.
        /// </summary>
        private RunJobOptionDto _runOption;

        private bool _defaultRunAsAdmin;

        /// <summary>
        /// 创建一个本地包启动任务
        /// </summary>
        /// <param name="package">LocalPackageModel</param>
        /// <param name="version">PackageVersionModel</param>
        public static JobStarter CreateByLocalPackage(WorkflowLocalPackageModel package,
            WorkflowPackageVersionModel version)
        {
            var arguments = version.InArguments;
            // Each argument goes through ArgumentHelper.ClearArgumentDefauleValue before it is
            // stored. A null list skips this and leaves _packageArgument null, which GetRequest
            // then sends as null Arguments.
            arguments?.ForEach((p) =>
            {
                ArgumentHelper.ClearArgumentDefauleValue(p);
            });

            // No package id is stored for a local package. Run-as-admin comes from the version
            // itself, whereas the console factory below takes the global Config setting.
            return new JobStarter
            {
                _versionId = version.Id,
                _packageName = package.Name,
                _packageArgument = arguments,
                _packageVersion = version.Version,
                _source = JobSource.LocalPackage,
                _defaultRunAsAdmin = version.IsRunAsAdmin
            };
        }

        /// <summary>
        /// 创建一个企业版中的包启动任务
        /// </summary>
        public static JobStarter CreateByConsolePackage(WorkflowPackageModel package,
            WorkflowPackageVersionModel version)
        {
            var arguments = version.InArguments;

            arguments?.ForEach((p) =>
            {
                ArgumentHelper.ClearArgumentDefauleValue(p);
            });

            return new JobStarter
            {
                _packageId = package.Id,
                _versionId = version.Id,
                _packageVersion = version.Version,
                _packageName = package.Name,
                _packageArgument = arguments,
                _source = JobSource.ConsolePackage,
                _defaultRunAsAdmin = Config.DefaultRunAsAdmin
            };
        }

        /// <summary>
        /// 根据任务记录重新创建启动器
        /// </summary>
        public static JobStarter CreateByJobRecord(JobRecordModel job)
        {
            // Marketplace records are rebuilt through CreateByMarketplace, which keeps the
            // record's run options but no version id or arguments.
            if (job.Source == JobSource.Marketplace)
            {
                return CreateByMarketplace(job.PackageId, job.Name, job.PackageVersion, job);
            }

            return new JobStarter
            {
                _packageId = job.PackageId,
                _versionId = job.PackageVersionId,
                _packageVersion = job.PackageVersion,
                _packageName = job.Name,
                _packageArgument = GetArguments(job.Arguments).ToList(),
                _source = job.Source is JobSource.Console ? JobSource.ConsolePackage : job.Source,
                _projectPath = job.WorkflowPath,
                _runOption = job?.ToOption()
            };
        }

        public static JobStarter CreateByMarketplace(string packageId, string name, string version, JobRecordModel record = null)
        {
            // Without a record, _runOption stays null, so GetRequest builds default options with
            // null Arguments and run-as-admin false.
            return new JobStarter
            {
                _packageId = packageId,
                _packageVersion = version,
                _packageName = name,
                _source = JobSource.Marketplace,
                _runOption = record?.ToOption()
            };
        }

        [SuppressMessage("ReSharper", "AccessToModifiedClosure")]
        public async Task RunShortcut(string id)
        {
            // This quick check runs before the lock so the common busy case shows its dialog
            // without contention. It is repeated inside the lock because another start can begin
            // between the two checks.
            if (_isStartingJob || DataStore.GetInstance().RunningJob.Any())
            {
                await MessageWindow.ShowDialog(MessageType.Info, Localization.Properties.Resource.Exception_IsRunningJob);
                return;
            }

            var isStarter = false;
            try
            {
                // isBusy carries the result out of the lock because the dialog must be awaited,
                // and await is not allowed inside a lock statement.
                var isBusy = false;
                lock (_runJobLock)
                {
                    if (_isStartingJob || DataStore.GetInstance().RunningJob.Any())
                    {
                        isBusy = true;
                    }
                    else
                    {
                        _isStartingJob = isStarter = true;
                    }
                }

                if (isBusy)
                {
                    await MessageWindow.ShowDialog(
                        MessageType.Info, Localization.Properties.Resource.Exception_IsRunningJob);
                    return;
                }

                var response = await MonitorContactorWrapper.Instance.GetShortcut(new ProxyGetShortcutRequest { Id = id });
                // A failed lookup shows the typed error window when an error code is present and
                // the raw message otherwise. The execute response below is handled the same way.
                if (!response.Success)
                {
                    if (response.ErrorCode != 0)
                    {
                        await ErrorHelper.ShowErrorCodeWindow((ErrorCodes)response.ErrorCode);
                    }
                    else
                    {
                        await ErrorHelper.ShowErrorMessageWindow(response.Message);
                    }
                    return;
                }

                var data = response.Data;
                // A successful response that carries no data is reported as a bad request.
                if (data is null)
                {
                    await ErrorHelper.ShowErrorCodeWindow(ErrorCodes.BadRequest);
                    return;
                }

                // A missing options object counts as false. When the flag is true, targetSessionId
                // stays null in the execute request; otherwise the DataStore's session id is sent.
                var runInPip = data.RunOptions?.RunInLocalRdpSession ?? false;
                uint? targetSessionId = null;
                if (runInPip)
                {
                    await RunInLocalRdpSessionAsync(runInPip, data.RunOptions?.IsRunAsAdmin ?? false)
                        .ConfigureAwait(false);
                }
                else
                {
                    // 发起监控端执行任务
                    targetSessionId = DataStore.GetInstance().SessionId;
                }

                var requestRun = new ProxyExecuteShortcutRequest
                {
                    Id = id,
                    TargetSessionId = targetSessionId
                };

                // The continuation is itself async; Unwrap makes this await wait for the error
                // windows or redirect inside it to finish.
                await MonitorContactorWrapper.Instance.ExecuteShortcut(requestRun)
                    .ContinueWith(async p =>
                {
                    var res = await p;
                    if (!res.Success)
                    {
                        if (res.ErrorCode != 0)
                        {
                            await ErrorHelper.ShowErrorCodeWindow((ErrorCodes)res.ErrorCode);
                        }
                        else
                        {
                            await ErrorHelper.ShowErrorMessageWindow(res.Message);
                        }
                    }
                    else
                    {
                        // 监控端直接运行的任务。
                        PageRedirectHelper.RedirectTo(RobotPage.Running);
                    }
                }).Unwrap();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. No dialog is shown, and the caller sees a normal
                // completion.
                Log.Error(ex, "JobStarter run job failed");
            }
            finally
            {
                // Cleared on every exit path of the call that set it, including the error returns,
                // so a failure never leaves starting blocked; a busy call leaves the other start's
                // flag alone.
                if (isStarter)
                {
                    _isStartingJob = false;
                }
            }
        }

        [SuppressMessage("ReSharper", "AccessToModifiedClosure")]
        [SuppressMessage("Critical Code Smell", "S2589:Boolean expressions should not be gratuitous", Justification = "<挂起>")]
        public async Task<bool> Run()
        {
            // This is the same two-stage busy check as in RunShortcut, except that a busy state
            // returns false here.
            if (_isStartingJob || DataStore.GetInstance().RunningJob.Any())
            {
                await MessageWindow.ShowDialog(MessageType.Info, Localization.Properties.Resource.Exception_IsRunningJob);
                return false;
            }

            var isStarter = false;
            try
            {
                lock (_runJobLock)
                {
                    if (_isStartingJob || DataStore.GetInstance().RunningJob.Any())
                    {
                        // The dialog is started without being awaited, since await cannot appear
                        // inside a lock, and false is returned at once. isStarter is still false,
                        // so the finally block leaves the other start's flag set.
                        MessageWindow.ShowDialog(
                            MessageType.Info,
                            Localization.Properties.Resource.Exception_IsRunningJob);

                        return false;
                    }

                    _isStartingJob = isStarter = true;
                }

                var baseResponse = false;

                //run in console
                var runInPip = false;
                // runInPip is fixed at false, so this request always targets the DataStore's
                // session id.
                uint? targetSessionId = null;
                if (!runInPip)
                {
                    targetSessionId = DataStore.GetInstance().SessionId;
                }

                var request = GetRequest();
                request.TargetSessionId = targetSessionId;

                // baseResponse is captured by the async continuation and assigned there. Awaiting
                // the unwrapped task ensures it holds res.Success before the return below.
                await MonitorContactorWrapper.Instance.RunJob(request).ContinueWith(async p =>
                {
                    var res = await p;
                    if (!res.Success)
                    {
                        if (res.ErrorCode != 0)
                        {
                            await ErrorHelper.ShowErrorCodeWindow((ErrorCodes)res.ErrorCode);
                        }
                        else
                        {
                            await ErrorHelper.ShowErrorMessageWindow(res.Message);
                        }
                    }
                    else
                    {
                        PageRedirectHelper.RedirectTo(RobotPage.Running);
                    }

                    baseResponse = res.Success;
                }).Unwrap();
                return baseResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "JobStarter run job failed");
                // Any exception thrown during the start is logged and reported as false.
                return false;
            }
            finally
            {
                if (isStarter)
                {
                    _isStartingJob = false;
                }
            }
        }

        private async Task RunInLocalRdpSessionAsync(bool runInPip, bool runAsAdmin)
        {
        }

        private RunJobRequest GetRequest()
        {
            return new RunJobRequest
            {
                PackageId = _packageId,
                VersionId = _versionId,
                PackageVersion = _packageVersion,
                PackageName = _packageName,
                UserName = PlatformFactory.UserManager.GetCurrentUserName(),
                Source = _source,
                ProjectPath = _projectPath,
                Option = _runOption ?? new RunJobOptionDto
                {
                    Arguments = _packageArgument?.Select(p => new BotTime.DataContract.Robot.ArgumentItem
                    {
                        Name = p.Name,
                        Type = p.Type,
                        Value = p.Default?.ToString(),
                        DefaultValue = p.DefaultValue,
                        IgnoreValueSupportCheck = p.IgnoreValueSupportCheck
                    }).ToList(),
                    IsRunAsAdmin = _defaultRunAsAdmin
                }
            };
        }

        /// <summary>
        /// Converts job-record arguments back into ArgumentsItem form. For example, Name "count",
        /// Type "" and Value "3" becomes Name "count", Type "System.string" and Default "3". Null
        /// or empty input gives a new empty list, never null.
        /// </summary>
        private static IEnumerable<ArgumentsItem> GetArguments(IEnumerable<BotTime.DataContract.Robot.ArgumentItem> arguments)
        {
            if (arguments is null || !arguments.Any())
            {
                return new List<ArgumentsItem>();
            }

            // Count() sizes the list up front, which may enumerate the sequence once more in
            // addition to the Select below.
            var result = new List<ArgumentsItem>(arguments.Count());
            result.AddRange(arguments.Select(item => new ArgumentsItem
            {
                Name = item.Name,
                Type = string.IsNullOrEmpty(item.Type) ? "System.string" : item.Type,
                Default = item.Value,
                DefaultValue = item.DefaultValue,
                IgnoreValueSupportCheck = item.IgnoreValueSupportCheck
            }));
            return result;
        }
    }
}
