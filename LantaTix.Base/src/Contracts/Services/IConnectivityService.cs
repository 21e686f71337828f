using System;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Tracks whether the server can be reached.
    /// </summary>
    public interface IConnectivityService
    {
        ConnectionStatusEnum ConnectionStatus { get; }

        event EventHandler<ConnectionStatusEnum> ConnectionStatusChanged;

        void StartTracking();

        void StopTracking();
    }
}
