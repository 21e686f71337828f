/*
 * Sends user feedback. SendFeedback fills a FeedbackApiModel from the message, the rating and the
 * current profile's email and display name in Settings, then posts it with the inherited
 * PostAsync. It returns the raw HttpResponse rather than an IResponseData wrapper.
 */
using System;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;

using LantaTix.Base.Models.ApiModels;

using LantaTix.Core.Services.Common;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Core.Services
{
    public class FeedbackApiService : ApiServiceBase, IFeedbackApiService
    {
        public async Task<HttpResponse> SendFeedback(string message, int rating)
        {
            // Settings.CurrentProfile is read directly, so it must be set before this is called;
            // the rating is passed through without a range check.
            var feedback = new FeedbackApiModel { Email = Settings.CurrentProfile.EmailAddress, Message = message, Rating = rating, Username = Settings.CurrentProfile.DisplayName };

            return await PostAsync("https://feedback-api.example/api/FeedBack/createfeedback", feedback);
        }

        public FeedbackApiService(ITokenService tokenService) : base(tokenService) { }
    }
}
