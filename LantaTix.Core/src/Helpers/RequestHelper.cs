/*
 * Awaits a view model's pending request with its loading flag raised, then alerts the user through
 * the view model's dialogs when the response is not successful. NoInternetConnectionException
 * carries the localized no-connection text as its message.
 */
using System;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Common;

namespace LantaTix.Core.Helpers;

public class NoInternetConnectionException : Exception
{
    public NoInternetConnectionException() : base(BaseStringResources.NoInternetConnection)
    {
    }
}

public class RequestHelper
{
    public static async Task<IResponseData<T>> MakeRequest<T>(BaseViewModel viewModel, Task<IResponseData<T>> taskMethod, bool showLoading = true)
    {
        // The task is already running and is only awaited here; if it throws, the flag is not
        // reset and no alert is shown.
        viewModel.IsLoading = showLoading;
        var response = await taskMethod;
        viewModel.IsLoading = false;
        CheckResponse(viewModel, response);
        return response;
    }

    static void CheckResponse<T>(BaseViewModel viewModel, IResponseData<T> response)
    {
        if (!response.Success)
        {
            // A non-empty message from the response takes priority over the generic text picked
            // from Code.
            if (response.Message != null && response.Message != string.Empty)
            {
                viewModel.UserDialogs.Alert(response.Message);
                return;
            }

            switch (response.Code)
            {
                case ResponseCode.NoInternetConnection:
                    viewModel.UserDialogs.Alert(BaseStringResources.NoInternetConnection);
                    break;
                case ResponseCode.BadRequest:
                    viewModel.UserDialogs.Alert(BaseStringResources.RequestError);
                    break;
                case ResponseCode.Failed:
                    viewModel.UserDialogs.Alert(BaseStringResources.ServerError);
                    break;
                // Codes without their own case, such as Unauthorized or Forbidden, share the
                // BadRequest text.
                default:
                    viewModel.UserDialogs.Alert(BaseStringResources.RequestError);
                    break;
            }
        }
    }
}
