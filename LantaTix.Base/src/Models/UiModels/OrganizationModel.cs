/*
 * Plain pair of organization id and name, with no change notification.
 */
namespace LantaTix.Base.Models.UiModels
{
    public class OrganizationModel
    {
        public string OrganizationId { get; set; }
        public string OrganizationName { get; set; }
    }
}
