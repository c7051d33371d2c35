using System.Collections.Generic;
using NorveRex.Views;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// When the fault monitor raises faults, the handler gets notified 
    /// </summary>
    /// <param name="faultItems"></param>
    public delegate void OnFaultMonitorRaisedFault(List<FaultItem> faultItems);

    /// <summary>
    /// When the fault monitor has stopped for some reason, the handler is notified
    /// </summary>
    public delegate void OnFaultMonitorStopped();
}
