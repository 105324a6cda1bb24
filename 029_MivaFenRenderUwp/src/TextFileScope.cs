/*
 * Keeps a singly linked chain of DomainEventArgs nodes, joined through pathInstance, with a fixed
 * head and a moving cursor. EnableClient either reuses the node after the cursor or appends a new
 * one, then advances the cursor. ToggleView moves the cursor back to the head so later calls
 * overwrite existing nodes in order, and CloseConnection replaces the whole chain with a new head.
 * The constructor calls CloseConnection, so the cursor is never null.
 */
namespace MivaFen.Render.Uwp
{
	internal class TextFileScope
	{
		DomainEventArgs versionID;
		DomainEventArgs lastData;

		internal TextFileScope()
		{
			this.CloseConnection();
		}

		internal DomainEventArgs EnableClient(int versionID, int lastData, int colorInitialized, int reasonHeader)
		{
			DomainEventArgs index = this.lastData.pathInstance;
			
			if (index == null)
			{
				index = new DomainEventArgs(versionID, lastData, colorInitialized, reasonHeader);
				this.lastData.pathInstance = index;
			}
			else
			{
				index.versionID = versionID;
				index.lastData = lastData;
				index.colorInitialized = colorInitialized;
				index.reasonHeader = reasonHeader;

				// Clearing these links makes a reused node match a freshly built one, whose
				// reference fields start null.
				index.currentData = null;
				index.firstOptions = null;
			}

			this.lastData = this.lastData.pathInstance;
			
			return index;
		}

		internal void ToggleView()
		{
			this.lastData = this.versionID;
		}

		internal void CloseConnection()
		{
			this.versionID = this.lastData = new DomainEventArgs(short.MaxValue, short.MaxValue, 0, 0);
		}
	}

	internal class DomainEventArgs
	{
		internal int versionID;
		internal int lastData;
		internal int colorInitialized;
		internal int reasonHeader;

		internal DomainEventArgs currentData;
		internal DomainEventArgs pathInstance;
		internal DomainEventArgs firstOptions;

		internal DomainEventArgs(int versionID, int lastData, int colorInitialized, int reasonHeader)
		{
			this.versionID = versionID;
			this.lastData = lastData;
			this.reasonHeader = reasonHeader;
			this.colorInitialized = colorInitialized;
		}

		internal void ExtractResource(int versionID, int lastData, int colorInitialized, int reasonHeader)
		{
			this.versionID = versionID;
			this.lastData = lastData;
			this.reasonHeader = reasonHeader;
			this.colorInitialized = colorInitialized;
		}

		internal void Allocate(int versionID, int lastData)
		{
			this.versionID = versionID;
			this.lastData = lastData;
		}

		internal void RemoveProject(int versionID, int lastData)
		{
			// The second argument goes to reasonHeader and the first to colorInitialized.
			this.reasonHeader = lastData;
			this.colorInitialized = versionID;
		}

		internal void ClearStub(int versionID, int lastData)
		{
			// This adds rather than sets, so (2, 3) on colorInitialized 5 and reasonHeader 1 gives
			// 7 and 4.
			this.reasonHeader += lastData;
			this.colorInitialized += versionID;
		}
	}
}
