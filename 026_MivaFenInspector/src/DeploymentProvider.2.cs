/*
 * Keeps three ServerManager references and two SolutionAttribute values in step as inputs arrive.
 * ClearFile and CopyDeployment record a new primary or secondary ServerManager, and when their
 * local flag is set they call RegisterResource, which rebuilds firstContainer and logID from
 * nodeInstance and windowList. idCache holds the flag from the previous ClearFile call, and it
 * decides whether the next call goes through DisableAction.
 */
namespace MivaFen.Inspector
{
    internal class DeploymentProvider
  {
    internal SolutionAttribute logID;
    internal ServerManager firstContainer;
    internal ServerManager nodeInstance;
    internal SolutionAttribute valuesID;
    internal ServerManager windowList;
    internal bool idCache;

    internal DeploymentProvider()
    {
    }

    /// <summary>
    /// Copies every field by plain assignment, so the ServerManager references are shared with the
    /// source and not cloned.
    /// </summary>
    internal DeploymentProvider(DeploymentProvider logID)
    {
      this.logID = logID.logID;
      this.firstContainer = logID.firstContainer;
      this.nodeInstance = logID.nodeInstance;
      this.valuesID = logID.valuesID;
      this.windowList = logID.windowList;
      this.idCache = logID.idCache;
    }

    internal void ClearFile(ServerManager logID, SolutionAttribute firstContainer, bool nodeInstance)
    {
      bool flag = ConfigSetDomainLoader.ReplaceFile(59425) != 0;
      // Two calls in a row with the flag true send the second one to DisableAction instead of
      // recomputing valuesID.
      if (this.idCache && nodeInstance)
      {
        this.DisableAction(logID);
      }
      else
      {
        this.valuesID = SolutionAttribute.UnregisterComponent(this.valuesID, firstContainer);
        if ((this.valuesID.nodeInstance <= this.valuesID.logID ? ConfigSetDomainLoader.ReplaceFile(59429) : this.valuesID.valuesID > this.valuesID.firstContainer ? 1 : 0) != 0)
          this.nodeInstance = logID;
        else
          this.nodeInstance = (ServerManager) null;
        // firstContainer is trimmed and logID synced only when this test passes; when nodeInstance
        // is null, the test depends on whether firstContainer exists.
        if ((this.nodeInstance != null ? ConfigSetDomainLoader.ReplaceFile(59433) : this.firstContainer != null ? 1 : 0) != 0)
        {
          this.firstContainer = this.firstContainer.RemoveAspect(this.valuesID);
          this.logID = this.valuesID;
          flag = ConfigSetDomainLoader.ReplaceFile(59437) != 0;
        }
      }
      this.idCache = nodeInstance;
      if (!flag)
        return;
      this.RegisterResource();
    }

    internal void CopyDeployment(ServerManager logID)
    {
      // The recompute flag is decided before windowList is overwritten: when windowList was
      // already set the flag comes from ReplaceFile, and otherwise it is whether the new value is
      // non-null.
      bool flag = (this.windowList != null ? ConfigSetDomainLoader.ReplaceFile(59441) : logID != null ? 1 : 0) != 0;
      this.windowList = logID;
      if (!flag)
        return;
      this.RegisterResource();
    }

    internal void DisableAction(ServerManager logID)
    {
      // Without a primary ServerManager there is nothing to merge into, so the call does nothing
      // and valuesID stays unchanged.
      if (this.nodeInstance == null)
        return;
      this.nodeInstance = this.nodeInstance.UncheckServer(this.nodeInstance, logID);
      this.valuesID = ((OptionsTable) this.nodeInstance).rootAddress;
    }

    private void RegisterResource()
    {
      // Every branch ends with logID equal to valuesID. They differ only in how firstContainer is
      // built: from both references, from nodeInstance alone, from windowList through
      // GenerateEmulator, or set to null.
      if ((this.nodeInstance == null ? ConfigSetDomainLoader.ReplaceFile(59445) : this.windowList != null ? 1 : 0) != 0)
      {
        SolutionAttribute solutionAttribute = SolutionAttribute.UnregisterComponent(this.valuesID, ((OptionsTable) this.windowList).rootAddress);
        if ((solutionAttribute.JoinControl <= ConfigSetDomainLoader.ReplaceFile(59449) ? ConfigSetDomainLoader.ReplaceFile(59457) : solutionAttribute.DetachDirectory > ConfigSetDomainLoader.ReplaceFile(59453) ? 1 : 0) != 0)
          this.firstContainer = this.nodeInstance.DetachWindow(this.windowList, solutionAttribute);
        else
          this.firstContainer = this.nodeInstance;
        this.logID = this.valuesID;
      }
      else if (this.nodeInstance != null)
      {
        this.firstContainer = this.nodeInstance;
        this.logID = this.valuesID;
      }
      else if (this.windowList != null)
      {
        this.logID = this.valuesID;
        this.firstContainer = this.windowList.GenerateEmulator(this.logID);
      }
      else
      {
        this.logID = this.valuesID;
        this.firstContainer = (ServerManager) null;
      }
    }
  }
}
