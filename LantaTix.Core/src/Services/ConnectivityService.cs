/*
 * Tracks whether the app can actually reach a server, not just whether the device reports network
 * access, and publishes the result as ConnectionStatus and the ConnectionStatusChanged event.
 * StartTracking subscribes to Xamarin.Essentials connectivity changes and runs a first check. When
 * Internet access is reported, PingServer requests the ping URL and sets Connected or
 * Disconnected. Each ping schedules a one-shot Device timer whose callback pings again, so checks
 * continue as a chain while tracking is active and the device reports Internet.
 * _isTimerDeactivated records whether a timer is pending, so startup and connectivity events do
 * not start a second chain.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Helpers;
using Prism.Mvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LantaTix.Core.Services
{
    public class ConnectivityService : BindableBase, IConnectivityService
    {
        /// <summary>
        /// Cleared by StopTracking; the timer callback and the connectivity handler both check it,
        /// so a pending timer ends the chain after tracking stops.
        /// </summary>
        private bool _isTrackingActive;
        private bool _isTimerDeactivated = true;
        private ConnectionStatusEnum _connectionStatus;
        public event EventHandler<ConnectionStatusEnum> ConnectionStatusChanged;

        public ConnectionStatusEnum ConnectionStatus
        {
            get { return _connectionStatus; }
            private set
            {
                // The check reads the field before the main-thread update runs, so two quick sets
                // of the same new value can both pass and queue two updates; the second one then
                // changes nothing and raises no event.
                if (_connectionStatus != value)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (SetProperty(ref _connectionStatus, value))
                            OnStatusChanged();
                    });
                }
            }
        }

        public void StartTracking()
        {
            // A second call while tracking is active returns early, so subscriptions and the
            // startup ping are not duplicated.
            if (_isTrackingActive)
            {
                return;
            }

            _isTrackingActive = true;

            //Xamarin Essentials needs more time to have the network access settings initialised.
            Task.Run(async () =>
            {
                Subscribe();

                await Task.Delay(2000);

                // Init network status
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (_isTimerDeactivated)
                    {
                        PingServer();
                    }
                }
                else
                {
                    // -1 means no timer, because UpdateStatus only schedules one for a positive
                    // delay; the next ping then has to come from a connectivity change event.
                    UpdateStatus(ConnectionStatusEnum.Disconnected, -1);
                }
            });
        }

        public void StopTracking()
        {
            _isTrackingActive = false;
            Unsubscribe();
        }

        private void Subscribe()
        {
            Unsubscribe();
            Connectivity.ConnectivityChanged += OnSystemConnectivityChanged;
        }

        private void Unsubscribe()
        {
            Connectivity.ConnectivityChanged -= OnSystemConnectivityChanged;
        }

        private void OnSystemConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                if (ConnectionStatus != ConnectionStatusEnum.Connected && _isTrackingActive)
                {
                    // Passing _isTimerDeactivated starts a new timer only when none is pending. If
                    // one is already scheduled, this ping updates the status but leaves the
                    // existing chain in place.
                    PingServer(_isTimerDeactivated);
                }
            }
            else
            {
                UpdateStatus(ConnectionStatusEnum.Disconnected, -1);
            }
        }

        private void OnStatusChanged()
        {
            ConnectionStatusChanged?.Invoke(this, ConnectionStatus);
        }

        private void UpdateStatus(ConnectionStatusEnum newStatus, int timerDelayInSeconds, bool startTimer = true)
        {
            ConnectionStatus = newStatus;

            // Example: after a successful ping with startTimer true, a positive
            // PingDelayIfInternet schedules TimerElapsed after that many seconds and marks a timer
            // as pending. A call with -1 only sets the status.
            if (timerDelayInSeconds > 0 & startTimer)
            {
                // Restarting the timer with a new interval
                Device.StartTimer(TimeSpan.FromSeconds(timerDelayInSeconds), TimerElapsed);
                _isTimerDeactivated = false;
            }
        }

        private async void PingServer(bool startTimer = true)
        {
            if (await Ping())
            {
                UpdateStatus(ConnectionStatusEnum.Connected, ConstantHelper.PingDelayIfInternet, startTimer);
            }
            else
            {
                UpdateStatus(ConnectionStatusEnum.Disconnected, ConstantHelper.PingDelayIfNoInternet, startTimer);
            }
        }

        // Timer callback
        private bool TimerElapsed()
        {
            // Both branches return false, which makes the timer one-shot. When a ping runs,
            // PingServer schedules the next timer itself; otherwise the chain ends and is marked
            // as not pending.
            if (_isTrackingActive && Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                PingServer();
                return false;
            }
            _isTimerDeactivated = true;
            return false;
        }

        private async Task<bool> Ping()
        {
            // Android uses the force-cancelled request below. Other platforms use MakeRequestAsync
            // with one retry, so a failing check can take two timeouts plus the one-second pause.
            if (Device.RuntimePlatform == Device.Android)
            {
                return await PingAndroid();
            }

            bool result = await MakeRequestAsync();
            if (!result)
            {
                //Retries the ping once more if the first one is not successful.
                await Task.Delay(1000);
                result = await MakeRequestAsync();
            }

            return result;
        }

        private async Task<bool> MakeRequestAsync()
        {
            using (HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(ConstantHelper.PingTimeout) })
            {
                HttpResponseMessage response = null;

                try
                {
                    response = await client.GetAsync(Base.Services.HttpClientService.MapUrl(ConstantHelper.PingUrl));
                }
                catch (Exception)
                {
                    response = null;
                    client.CancelPendingRequests();
                }

                // Timeouts and network errors land in the catch, so any failure, as well as a
                // non-success status code, gives false.
                return response != null && response.IsSuccessStatusCode;
            }
        }


        /*
         * The try-catch block below is not working. Ping Async method has internal exceptions, which are not possible to be caught. 5 seconds internally is not respected. 
         * Future versions could fix this issue, but platform-specific code should be looked into and reviewed.
         * Forced cancel for ping in Android ensures that the method honors the timeout frame;
         */

        private async Task<bool> PingAndroid()
        {
            var client = new HttpClient() { Timeout = TimeSpan.FromSeconds(ConstantHelper.PingTimeout) };
            var tokenSource = new CancellationTokenSource();

            tokenSource.CancelAfter(TimeSpan.FromSeconds(ConstantHelper.PingTimeout));
            var completionSource = new TaskCompletionSource<object>();
            tokenSource.Token.Register(() => completionSource.TrySetCanceled());

            // The blocking request runs on a pool thread. The token only stops it from starting if
            // it is already cancelled, so the time limit comes from racing the request against
            // completionSource.
            Task<bool> task = Task<bool>.Factory.StartNew(() => MakeRequest(client), tokenSource.Token);
            await Task.WhenAny(task, completionSource.Task);
            client.Dispose();

            // If the cancellation won the race, task.IsCompleted is false and the method returns
            // false without waiting on task.Result.
            return task.IsCompleted && task.Result;
        }

        private bool MakeRequest(HttpClient client)
        {
            try
            {
                // Blocking on Result wraps any failure in an AggregateException, which the catch
                // turns into false.
                var response = client.GetAsync(Base.Services.HttpClientService.MapUrl(ConstantHelper.PingUrl)).Result;
                if (response != null && response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }
    }
}
