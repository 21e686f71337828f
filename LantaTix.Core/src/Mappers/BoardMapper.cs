/*
 * Extension method turning an API board into a UI board, copying only its Id and Name.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.Mappers
{
    public static class BoardMapper
    {
        public static BoardModel ToBoardModel(this BoardApiModel apiModel)
        {
            // Null input returns null instead of throwing.
            if (apiModel == null)
            {
                return null;
            }

            return new BoardModel
            {
                Id = apiModel.Id,
                Name = apiModel.Name
            };
        }
    }
}
