/*
 * Moves a work item between board columns by setting its BoardColumn to the target column's name.
 * Neither column list is changed here. The columns are the ItemsSource entries, read as
 * BoardColumnModel.
 */
using LantaTix.Base.Models.UiModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    public class BoardCarouselView : CarouselView
    {
        public bool MoveItemToColumn(WorkItemUiModel item, IList fromColumn, IList toColumn)
        {
            var columns = ItemsSource.Cast<BoardColumnModel>()?.ToList();
            // Each column is found by comparing its FilteredWorkItems with the given list. A list
            // that matches no column gives null.
            var toBoardColumn = columns?.FirstOrDefault(x => x.FilteredWorkItems == toColumn);
            var fromBoardColumn = columns?.FirstOrDefault(x => x.FilteredWorkItems == fromColumn);

            if (toBoardColumn != null && fromBoardColumn != null)
            {
                // Returns true only when the item is in the source list and not yet in the target.
                // Otherwise it returns false, also when either column was not found.
                if (!toBoardColumn.FilteredWorkItems.Contains(item) && fromBoardColumn.FilteredWorkItems.Contains(item))
                {
                    item.BoardColumn = toBoardColumn.Name;

                    return true;
                }
            }

            return false;
        }
    }
}
