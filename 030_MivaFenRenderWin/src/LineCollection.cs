/*
 * Keeps a reusable singly linked list of DiskConverter nodes behind a head node. ReplaceReference
 * fills the node after the cursor and allocates only when none exists. CopyEmulator rewinds the
 * cursor so later calls overwrite earlier nodes, and FormatReference starts a new list.
 */
namespace MivaFen.Render.Win
{
	class LineCollection
	{
		private DiskConverter m_transitionData;
		private DiskConverter m_lastTransitionData;

		internal LineCollection()
		{
			FormatReference();
		}

		internal DiskConverter ReplaceReference(int originY, int targetY, int width, int targetOffset)
		{
			var lastNode = m_lastTransitionData.uriLength;

			if (lastNode == null)
			{
				lastNode = new DiskConverter(originY, targetY, width, targetOffset);

				m_lastTransitionData.uriLength = lastNode;
			}
			else
			{
				lastNode.previousMessage = originY;
				lastNode.wrapperInitialized = targetY;
				lastNode.fontCollection = width;
				lastNode.handlerDisposed = targetOffset;
				lastNode.windowCollection = null;
				lastNode.captionEnabled = null;
			}

			// Advance the cursor so the next call fills the following node.
			m_lastTransitionData = m_lastTransitionData.uriLength;

			return lastNode;
		}

		internal void CopyEmulator()
		{
			this.m_lastTransitionData = this.m_transitionData;
		}

		internal void FormatReference()
		{
			this.m_transitionData = m_lastTransitionData = new DiskConverter(short.MaxValue, short.MaxValue, 0, 0);
		}
	}
}
