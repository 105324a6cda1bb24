/*
 * Wraps a handle that AspectDictionary.SortCommand makes from an ActivatorScope's four values. It
 * forwards four doubles or a DockingPaneQueue handle to that handle. DisablePage frees it once, on
 * Dispose or finalization, and EditorEventArgs.EnableWindow forwards this handle.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	#region

	using System;
	using System.Security;

	#endregion

	[SuppressUnmanagedCodeSecurity]
	internal class StoreLayout : IDisposable
	{
		internal IntPtr namesList;
		private bool disposed;

		internal StoreLayout(ActivatorScope color)
		{
			this.namesList = AspectDictionary.SortCommand(color.namesList);

			// A zero handle means SortCommand failed, so construction throws.
			if (this.namesList == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(1));
			}
		}

		protected virtual void SelectConnection(bool disposing)
		{
			if (!disposed)
			{
				if (this.namesList != IntPtr.Zero)
				{
					AspectDictionary.DisablePage(this.namesList);
				}

				disposed = true;
			}
		}

		~StoreLayout()
		{
			SelectConnection(false);
		}

		public void Dispose()
		{
			SelectConnection(true);

			GC.SuppressFinalize(this);
		}

		internal void JoinIcon(double first, double second, double third, double fourth)
		{
			AspectDictionary.UpdateConfig(this.namesList, first, second, third, fourth);
		}

		internal void FormatGroup(DockingPaneQueue queue)
		{
			AspectDictionary.ProcessTreeNode(this.namesList, queue.namesList);
		}
	}
}
