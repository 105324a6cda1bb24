/*
 * Matches input against candidate NodeStream lists held by a BuilderQueue. Each check picks one
 * candidate list through PrintEmulator.DeployComponent and tries the candidates in order until one
 * fits. QuoteTemplate goes on to rewrite the matched elements of the FormResolver buffer through
 * SaveProject.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	using MivaFen;
	using MivaFen.Descriptors;
	using MivaFen.Rendering;
	using MivaFen.Graphics;
	using Mivoza.ImageProcessing;

	internal class ViewTree : ToolboxEventArgs
	{
		private BuilderQueue filterInitialized;

		internal ViewTree (BuilderQueue uriCollection)
		{
			this.filterInitialized = uriCollection;
		}

		public override bool OpenStream (DomainConverter uriCollection)
		{
			// The key is the CloneActivator entry at NavigateAssembly; -1 means no candidate list
			// exists for it.
			int lookupIndex = this.filterInitialized.PrintEmulator.DeployComponent (uriCollection.CloneActivator [uriCollection.NavigateAssembly]);

			if (lookupIndex == -1)
				return false;

			NodeStream [] candidates = this.filterInitialized.UnregisterSolution [lookupIndex];

			for (int i = 0; i < candidates.Length; i++) {
				if (this.JoinTemplate (uriCollection, candidates [i]))
					return true;
			}

			return false;
		}

		private bool JoinTemplate (DomainConverter uriCollection, NodeStream containerCache)
		{
			// Only a candidate one shorter than SearchTreeNode can match, because entry 0 of
			// CloneActivator is never compared; with SearchTreeNode 3, entries 1 and 2 are
			// compared with FreeEmulator 0 and 1.
			if (uriCollection.SearchTreeNode != (containerCache.FreeEmulator.Length + 1))
				return false;

			int index = 1;

			while (index < uriCollection.SearchTreeNode) {
				if (uriCollection.CloneActivator [index] != containerCache.FreeEmulator [index - 1])
					return false;

				index++;
			}
			return true;
		}

		public override bool QuoteTemplate (BookmarkOptions uriCollection)
		{
			MenuItemCollection current = uriCollection.ListAssistant.CloneQueue ();

			int lookupIndex = this.filterInitialized.PrintEmulator.DeployComponent (current.DisconnectFunction);

			if (lookupIndex == -1)
				return false;

			NodeStream [] candidates = this.filterInitialized.UnregisterSolution [lookupIndex];

			for (int i = 0; i < candidates.Length; i++) {
				if (this.IncreaseFunction (uriCollection, candidates [i]))
					return true;
			}

			return false;
		}

		private bool IncreaseFunction (BookmarkOptions uriCollection, NodeStream containerCache)
		{
			// A candidate with no FreeEmulator entries matches at once and only hands its
			// SelectStream to EditLine.
			if (containerCache.FreeEmulator.Length == 0) {
				uriCollection.EditLine (containerCache.SelectStream);
				return true;
			}

			int matchLength = 0;

			int [] extraResult = new int [1];

			// SaveProject reads up to containerCache + 1 of these positions, so the capacity
			// limits candidates to 63 FreeEmulator entries.
			int [] matchPositions = new int [64];

			if (!DockingPaneConverter.ListAssistant (uriCollection, containerCache.FreeEmulator.Length, containerCache.FreeEmulator, 0, new DockingPaneConverter.OptionsSite (), null, ref matchLength, matchPositions, extraResult)) {
				// On failure the buffer receives its current NavigateNode and the length reached
				// before false is returned.
				uriCollection.ListAssistant.RebuildControl (uriCollection.ListAssistant.NavigateNode, matchLength);
				return false;
			}

			this.SaveProject (uriCollection, containerCache.FreeEmulator.Length, matchPositions, matchLength, containerCache.SelectStream, extraResult [0]);
			return true;
		}

		private bool SaveProject (BookmarkOptions uriCollection, int containerCache, int [] filterInitialized, int nextVersion, int addressMap, int filterID)
		{
			FormResolver buffer = uriCollection.ListAssistant;

			buffer.BatchBuildAspect (buffer.NavigateNode, nextVersion);

			// Both flags start from the element at the first match position; any later position
			// failing ReduceDirectory clears both, which makes assignComponents true.
			bool firstCheck = buffer.JoinTemplate [filterInitialized [0]].IncreaseClient ();

			bool allCheck = buffer.JoinTemplate [filterInitialized [0]].ReduceDirectory ();

			for (int i = 0; i < containerCache; i++) {
				if (!buffer.JoinTemplate [filterInitialized [i + 1]].ReduceDirectory ()) {
					firstCheck = false;
					allCheck = false;
					break;
				}
			}

			bool assignComponents = !firstCheck && !allCheck;
			MenuItemCollection item = buffer.CloneQueue ();

			int flags = (assignComponents) ? 4 : 0;
			// The mask keeps groupId within 0 to 7, and a zero result is retried once.
			int groupId = (assignComponents) ? buffer.CloseDockingPane () & 0x7 : 0;
			if (assignComponents && groupId == 0)
				groupId = buffer.CloseDockingPane () & 0x7;

			int lastId = item.JoinOptions ();
			int lastCount = item.PrintLine ();
			int totalCount = lastCount;

			if (assignComponents) {
				item.RegisterXmlFile (groupId, filterID);

				if (item.DisableActivator () == 12)
					item.UnregisterEmulator (7);
			}

			uriCollection.SortOptions (addressMap, flags);

			for (int i = 0; i < containerCache; i++) {
				item = buffer.CloneQueue ();

				// Each step advances the buffer until it reaches the next match position. A
				// component of 0 counts as lastCount and is capped at lastCount, then offset by
				// the counts of earlier positions: totalCount 5, lastCount 2 and component 3 give
				// 3 + 2 = 5.
				while (buffer.NavigateNode < filterInitialized [i + 1]) {

					if (assignComponents) {
						int component = item.PrintQueue ();

						if (component == 0)
							component = lastCount;

						int newComponent = (totalCount - lastCount) + Math.Min (component, lastCount);

						item.CloseDockingPane (groupId, newComponent);
					}

					buffer.PrintQueue ();
					item = buffer.CloneQueue ();
				}

				lastId = item.JoinOptions ();
				lastCount = item.PrintLine ();
				totalCount += lastCount;

				// Steps past the match position whose counts were just added.
				buffer.NavigateNode++;
			}

			// Trailing elements with the same lastId are renumbered until one has component 0 or
			// IncreaseFunction is reached.
			if (!allCheck && lastId != 0) {
				int position = buffer.NavigateNode;

				while (position < buffer.IncreaseFunction) {
					if (lastId != buffer.JoinTemplate [position].JoinOptions ())
						break;

					int component = buffer.JoinTemplate [position].PrintQueue ();

					if (component == 0)
						break;

					int newComponent = (totalCount - lastCount) + Math.Min (component, lastCount);
					buffer.JoinTemplate [position].CloseDockingPane (groupId, newComponent);
					position++;
				}
			}

			return true;
		}
	}
}
