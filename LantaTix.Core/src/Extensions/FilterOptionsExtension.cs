/*
 * Turns work-item-revision and comment filter objects into query-string dictionaries keyed by API
 * parameter names, the shape WebExtension.SetParameters accepts. Each option adds its key only
 * when it is set: a non-empty list, a true flag, a positive number or a recognised enum value.
 * Comment expand values are spelled through ExpandParameterEnumToString.
 */
using System.Collections.Generic;
using LantaTix.Base.Helpers.Costants;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.FilterModels;

namespace LantaTix.Core.Extensions;

public static class FilterOptionsExtension
{
    public static Dictionary<string, string> ToDictionary(this WorkItemRevisionsFilterOptions filterOptions)
    {
        var parameters = new Dictionary<string, string>();

        // A null filter yields an empty dictionary rather than an exception.
        if (filterOptions == null) return parameters;
        if (filterOptions.Fields?.Count > 0)
        {
            // Values are comma joined, e.g. Fields a and b give fields = "a,b".
            parameters.Add("fields", string.Join(",", filterOptions.Fields));
        }

        // Links maps to the API word relations; any value outside these three cases adds no
        // $expand key.
        switch (filterOptions.Expand)
        {
            case WorkItemExpandParameterEnum.Fields:
                parameters.Add("$expand", "fields");
                break;
            case WorkItemExpandParameterEnum.Links:
                parameters.Add("$expand", "relations");
                break;
            case WorkItemExpandParameterEnum.All:
                parameters.Add("$expand", "all");
                break;
        }

        if (filterOptions.Types?.Count > 0)
        {
            parameters.Add("types", string.Join(",", filterOptions.Types));
        }

        if (filterOptions.IncludeDeleted)
        {
            parameters.Add("includeDeleted", "true");
        }

        if (filterOptions.IncludeLatestOnly)
        {
            parameters.Add("includeLatestOnly", "true");
        }

        if (filterOptions.IncludeDiscussionChabnesOnly)
        {
            parameters.Add("includeDiscussionChangesOnly", "true");
        }


        //numeric parameters
        if (filterOptions.MaxPageSize > 0)
        {
            // Zero or negative sizes add nothing; a size of 50 adds $maxPageSize = "50".
            parameters.Add("$maxPageSize", filterOptions.MaxPageSize.ToString());
        }

        return parameters;
    }

    public static Dictionary<string, string> ToDictionary(this CommentFilterOptions filterOptions)
    {
        var parameters = new Dictionary<string, string>();
        // MaxNumber becomes $top, e.g. 20 gives $top = "20"; zero adds nothing.
        if (filterOptions.MaxNumber > 0)
        {
            parameters.Add("$top", $"{filterOptions.MaxNumber}");
        }

        if (filterOptions.IncludeDeleted)
        {
            parameters.Add("includeDeleted", "true");
        }

        // None is skipped here; any other value is spelled by ExpandParameterEnumToString.
        if (filterOptions.Expand != CommentExpandParameterEnum.None)
        {
            parameters.Add("$expand", filterOptions.Expand.ExpandParameterEnumToString());
        }

        // Orders other than Asc and Desc add no order key.
        switch (filterOptions.Order)
        {
            case OrderParameterrEnum.Asc:
                parameters.Add("order", "asc");
                break;
            case OrderParameterrEnum.Desc:
                parameters.Add("order", "desc");
                break;
        }

        return parameters;
    }

    public static string ExpandParameterEnumToString(this CommentExpandParameterEnum commentExpandParameterEnum)
    {
        // Maps each expand flag to its constant in ApiStringConstants; unlisted values, None among
        // them, give an empty string.
        return commentExpandParameterEnum switch
        {
            CommentExpandParameterEnum.All => ApiStringConstants.CommentExpandParameterAll,
            CommentExpandParameterEnum.Mentions => ApiStringConstants.CommentExpandParameterMentions,
            CommentExpandParameterEnum.Reactions => ApiStringConstants.CommentExpandParameterReactions,
            CommentExpandParameterEnum.RenderedText => ApiStringConstants.CommentExpandParameterRenderedText,
            CommentExpandParameterEnum.RenderedTextOnly => ApiStringConstants.CommentExpandParameterRenderedTextOnly,
            _ => string.Empty
        };
    }
}
