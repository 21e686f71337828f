/*
 * Turns an iteration timeframe string into a SprintStatusEnum by exact comparison with the
 * SprintStatusTypeKeys constants, returning None for null, empty or unmatched text.
 */
using LantaTix.Base.Helpers.Costants;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Base.Extensions
{
    public static class IterationsExtension
    {
        public static SprintStatusEnum ToSprintStatusEnum(this string sprintStatusStirng)
        {
            // Null and empty input both return None here instead of failing, so a missing
            // timeframe cannot throw.
            if (string.IsNullOrEmpty(sprintStatusStirng))
            {
                return SprintStatusEnum.None;
            }

            // The match is case-sensitive, so "Past" or "CURRENT" fall to None.
            switch (sprintStatusStirng)
            {
                // Case labels must be compile-time constants, which is why the
                // SprintStatusTypeKeys members are const.
                case SprintStatusTypeKeys.Past:
                    return SprintStatusEnum.Past;
                case SprintStatusTypeKeys.Current:
                    return SprintStatusEnum.Current;
                case SprintStatusTypeKeys.Future:
                    return SprintStatusEnum.Future;
                default:
                    return SprintStatusEnum.None;
            }
        }
    }
}
