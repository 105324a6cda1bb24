namespace MivaFen.Inspector
{
	internal class ConnectionSettings
	{
		internal ConnectionSettings()
		{
			this.ReplaceComponent();
		}

		/// <summary>
		/// Hands out the next list node after the cursor, reusing an existing node when one is
		/// there. Reset links are cleared so stale chains from an earlier use cannot leak into the
		/// new one.
		/// </summary>
		internal DomainSet SaveLine(int A_0, int A_1, int A_2, int A_3)
		{
			DomainSet domainSet = this.managerInitialized.messageCollection;
			if (domainSet == null)
			{
				domainSet = new DomainSet(A_0, A_1, A_2, A_3);
				this.managerInitialized.messageCollection = domainSet;
			}
			else
			{
				domainSet.lineAvailable = A_0;
				domainSet.managerInitialized = A_1;
				domainSet.activeMessage = A_2;
				domainSet.lastPropStore = A_3;
				domainSet.childVariable = null;
				domainSet.activeManager = null;
			}
			// The cursor always moves onto the returned node, so repeated calls build the list in
			// order.
			this.managerInitialized = this.managerInitialized.messageCollection;
			return domainSet;
		}

		/// <summary>
		/// Rewinds to the head so later SaveLine calls overwrite the nodes already allocated
		/// instead of allocating new ones.
		/// </summary>
		internal void RebuildAddin()
		{
			this.managerInitialized = this.lineAvailable;
		}

		/// <summary>
		/// Discards the whole chain by creating a new head, unlike RebuildAddin, which keeps the
		/// nodes for reuse.
		/// </summary>
		internal void ReplaceComponent()
		{
			DomainSet domainSet = new DomainSet(PaneManagerContextEditor.SaveLine(50325), PaneManagerContextEditor.SaveLine(50329), PaneManagerContextEditor.SaveLine(50333), PaneManagerContextEditor.SaveLine(50337));
			this.managerInitialized = domainSet;
			this.lineAvailable = domainSet;
		}

		private DomainSet lineAvailable;

		private DomainSet managerInitialized;
	}
}
