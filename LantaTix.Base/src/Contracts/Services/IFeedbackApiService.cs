using System.Threading.Tasks;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Sends the user's feedback.
    /// </summary>
    public interface IFeedbackApiService
    {
        Task<HttpResponse> SendFeedback(string message, int rating);
    }
}
