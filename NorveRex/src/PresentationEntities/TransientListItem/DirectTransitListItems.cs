using System;

namespace NorveRex.PresentationEntities.TransientListItem
{
    /// <summary>
    /// One row of the Direct Transient Controller's list. It has the columns of a transient list
    /// row.
    /// </summary>
    [Serializable]
    public class DirectTransitListItems : TransientListItem
    {
    }
}
