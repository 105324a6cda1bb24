/*
 * Keeps a reusable singly linked chain of ToolbarOptions behind a head node. ReduceTeltanex fills
 * the node after the cursor, reusing one if present, and advances the cursor. ProcessToolbar
 * rewinds the cursor to the head, and FreeToolbar starts a new chain.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ResourceProvider
	{
		ToolbarOptions disposeToolbar;
		ToolbarOptions itemRenderingInfo;
		internal ResourceProvider()
		{
			// The head must exist before ReduceTeltanex reads itemRenderingInfo.
			this.FreeToolbar();
		}

		internal ToolbarOptions ReduceTeltanex(int lockHeader, int lastVariable, int activeSession, int session)
		{
			// A reused node has containerDisposed and activeReason cleared, but its nodeDisposed
			// link is kept, so later nodes stay available after a rewind.
			ToolbarOptions renderingInfo = this.itemRenderingInfo.nodeDisposed;
			if (renderingInfo == null)
			{
				renderingInfo = new ToolbarOptions(lockHeader, lastVariable, activeSession, session);
				this.itemRenderingInfo.nodeDisposed = renderingInfo;
			}
			else
			{
				renderingInfo.lockHeader = lockHeader;
				renderingInfo.lastVariable = lastVariable;
				renderingInfo.activeSession = activeSession;
				renderingInfo.session = session;
				renderingInfo.containerDisposed = null;
				renderingInfo.activeReason = null;
			}
			this.itemRenderingInfo = this.itemRenderingInfo.nodeDisposed;
			return renderingInfo;
		}

		internal void ProcessToolbar()
		{
			this.itemRenderingInfo = this.disposeToolbar;
		}

		internal void FreeToolbar()
		{
			this.disposeToolbar = this.itemRenderingInfo = new ToolbarOptions(
				0x7fff,
				0x7fff,
				0,
				0
				);
		}
	}
}
