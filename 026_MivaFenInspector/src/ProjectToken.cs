/*
 * Keeps a set of trees and line ranges together and rebuilds activeAddress from them when the
 * inputs change. SplitBookmark and Join change userDataDisposed, currentNode and addressSet, then
 * call ReplaceConnection only if the change matters. ReplaceConnection chooses activeAddress based
 * on which trees are present and resets firstContainer to currentNode. ToggleResource changes
 * userDataDisposed and currentNode without a rebuild.
 */
namespace MivaFen.Inspector
{
	internal class ProjectToken
	{
		internal LineList firstContainer;
		internal DeploymentTree activeAddress;
		internal DeploymentTree userDataDisposed;
		internal LineList currentNode;
		internal DeploymentTree addressSet;
		internal bool queryHeader;

        internal ProjectToken()
        { 
        
        }

		/// <summary>
		/// Copies every field, so the new token starts in the same state as the given one.
		/// </summary>
		internal ProjectToken(ProjectToken firstContainer)
		{
			this.firstContainer = firstContainer.firstContainer;
			activeAddress = firstContainer.activeAddress;
			userDataDisposed = firstContainer.userDataDisposed;
			currentNode = firstContainer.currentNode;
			addressSet = firstContainer.addressSet;
			queryHeader = firstContainer.queryHeader;
		}

		internal void SplitBookmark(DeploymentTree firstContainer, LineList activeAddress, bool userDataDisposed)
		{
			// True when the incoming flag differs from queryHeader, e.g. stored false and passed
			// true, so a change of the flag alone forces a rebuild.
			bool flag = (this.queryHeader ? 1 : 0) != (userDataDisposed ? 1 : 0);
			// When the flag is already set and stays set, only ToggleResource runs and flag stays
			// false, so no rebuild follows.
			if(this.queryHeader && userDataDisposed)
			{
				this.ToggleResource(firstContainer);
			}
            else
			{
				this.currentNode = LineList.UncheckEmulator(this.currentNode, activeAddress);
				// The passed tree is kept only when this comparison of the combined range's fields
				// holds; otherwise userDataDisposed is cleared.
				if (this.currentNode.userDataDisposed <= this.currentNode.firstContainer || this.currentNode.currentNode > this.currentNode.activeAddress)
				{
					this.userDataDisposed = firstContainer;
				}
				else
				{
					this.userDataDisposed = null;
				}
				if(this.userDataDisposed != null || this.activeAddress != null)
				{
					this.activeAddress = this.activeAddress != null ? this.activeAddress.ClearDomain(this.currentNode) : null;
					this.firstContainer = this.currentNode;
					flag = true;
				}
			}
            // Stored only after the comparison at the top, which needed the old value.
            this.queryHeader = userDataDisposed;
			if(flag)
			{
				this.ReplaceConnection();
			}
		}

		internal void Join(DeploymentTree firstContainer)
		{
			// Rebuild only when addressSet switches between null and non-null; replacing tree X
			// with tree Y does not trigger one.
			bool flag = this.addressSet != null != (firstContainer != null);
			this.addressSet = firstContainer;
			if(flag)
			{
				this.ReplaceConnection();
			}
		}

		internal void ToggleResource(DeploymentTree firstContainer)
		{
			if(this.userDataDisposed != null)
			{
				this.userDataDisposed = this.userDataDisposed.SearchConnection(this.userDataDisposed, firstContainer);
				// The tree returned by SearchConnection must be a ConfigFactory, or the cast
				// throws InvalidCastException.
				this.currentNode = ((ConfigFactory)this.userDataDisposed).generatorCache;
			}
		}
 
		private void ReplaceConnection()
		{
			if(this.userDataDisposed != null && this.addressSet != null)
			{
				LineList lineList = LineList.UncheckEmulator(this.currentNode, ((ConfigFactory)this.addressSet).generatorCache);
				// The tree is navigated only when Publish and ReduceAspect are both positive;
				// otherwise userDataDisposed is used unchanged.
				if(lineList.Publish > 0 && lineList.ReduceAspect > 0)
				{
					this.activeAddress = this.userDataDisposed.NavigateDevice(this.addressSet, lineList);
				}
				else
				{
					this.activeAddress = this.userDataDisposed;
				}
				firstContainer = currentNode;
			}
			else if(this.userDataDisposed != null)
			{
				this.activeAddress = this.userDataDisposed;
				firstContainer = currentNode;
			}
			else if(this.addressSet != null)
			{
				// Set first because Allocate takes firstContainer as its argument.
				firstContainer = currentNode;
				this.activeAddress = this.addressSet.Allocate(firstContainer);
			}
			else
			{
				firstContainer = currentNode;
				this.activeAddress = null;
			}
		}
    }
}
