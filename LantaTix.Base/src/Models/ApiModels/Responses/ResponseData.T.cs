/*
 * Adds a typed Data payload to the base response. The second constructor passes an existing
 * response to the base and leaves Data at its default.
 */
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Models.ApiModels.Responses
{
    #region using

    #endregion

    public class ResponseData<T> : ResponseData, IResponseData<T>
    {
        public ResponseData()
        {
        }

        public ResponseData(IResponseData response)
            : base(response)
        {
        }

        #region Properties

        public T Data { get; set; }

        #endregion
    }
}
