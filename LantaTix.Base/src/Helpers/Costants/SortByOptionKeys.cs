/*
 * Sort option keys in which each value equals its constant name, so nameof yields the same string.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class SortByOptionKeys
    {
        public const string AssignedTo = "AssignedTo";
        public const string Id = "Id";
        public const string Status = "Status";
        public const string Title = "Title";
        public const string Type = "Type";
    }
}
