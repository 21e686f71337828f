/*
 * Maps WorkItemRelationTypeEnum values to relation names and back through one static dictionary of
 * 15 pairs, so both directions read the same table. GetTypename looks the enum up directly by key,
 * while ToTypeEnum scans the values for a matching name.
 */
using System.Collections.Generic;
using System.Linq;
using LantaTix.Base.Helpers.Costants;
using LantaTix.Base.Models.ApiModels.Enums;

namespace LantaTix.Base.Extensions
{
    /// <summary>
    /// Converts between link type reference names and WorkItemRelationTypeEnum.
    /// </summary>
    public static class WorkItemRelationTypeExtension
    {
        /// <summary>
        /// Each enum value appears here as a key at most once. An enum member missing from this
        /// table gives null from GetTypename and can never be returned by ToTypeEnum.
        /// </summary>
        private static readonly Dictionary<WorkItemRelationTypeEnum, string> Names = new Dictionary<WorkItemRelationTypeEnum, string>
        {
            { WorkItemRelationTypeEnum.Affects, WorkItemRelationNameConstants.Affects },
            { WorkItemRelationTypeEnum.AffectedBy, WorkItemRelationNameConstants.AffectedBy },
            { WorkItemRelationTypeEnum.ReferencedBy, WorkItemRelationNameConstants.ReferencedBy },
            { WorkItemRelationTypeEnum.References, WorkItemRelationNameConstants.References },
            { WorkItemRelationTypeEnum.TestedBy, WorkItemRelationNameConstants.TestedBy },
            { WorkItemRelationTypeEnum.Tests, WorkItemRelationNameConstants.Tests },
            { WorkItemRelationTypeEnum.TestCase, WorkItemRelationNameConstants.TestCase },
            { WorkItemRelationTypeEnum.SharedSteps, WorkItemRelationNameConstants.SharedSteps },
            { WorkItemRelationTypeEnum.Duplicate, WorkItemRelationNameConstants.Duplicate },
            { WorkItemRelationTypeEnum.DuplicateOf, WorkItemRelationNameConstants.DuplicateOf },
            { WorkItemRelationTypeEnum.Successor, WorkItemRelationNameConstants.Successor },
            { WorkItemRelationTypeEnum.Predecessor, WorkItemRelationNameConstants.Predecessor },
            { WorkItemRelationTypeEnum.Child, WorkItemRelationNameConstants.Child },
            { WorkItemRelationTypeEnum.Parent, WorkItemRelationNameConstants.Parent },
            { WorkItemRelationTypeEnum.Related, WorkItemRelationNameConstants.Related }
        };

        /// <summary>
        /// An unknown or null name gives None.
        /// </summary>
        public static WorkItemRelationTypeEnum ToTypeEnum(this string typeName)
        {
            // This is a linear scan comparing names with case-sensitive ==. With no match,
            // FirstOrDefault yields a default pair whose Key is the enum's default value. For
            // example, passing WorkItemRelationNameConstants.Child returns Child.
            return Names.FirstOrDefault(pair => pair.Value == typeName).Key;
        }

        /// <summary>
        /// None gives null.
        /// </summary>
        public static string GetTypename(this WorkItemRelationTypeEnum type)
        {
            // TryGetValue keeps unmapped values from throwing, and a round trip such as
            // GetTypename(Child).ToTypeEnum() gives Child back.
            return Names.TryGetValue(type, out var name) ? name : null;
        }
    }
}
