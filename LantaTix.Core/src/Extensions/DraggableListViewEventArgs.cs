/*
 * Carries a dropped item plus the list it left and the list it joined.
 */
using System;
using System.Collections;

namespace LantaTix.Core.Extensions;

public class DraggableListViewEventArgs : EventArgs
{
    public object DroppedItem { get; set; }
    public IList FromColumn { get; set; }
    public IList ToColumn { get; set; }
}
