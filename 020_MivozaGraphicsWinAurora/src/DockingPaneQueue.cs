/*
 * Holds a handle that AspectDictionary.JoinWindow builds from a MenuDesigner's handle, twelve
 * doubles and an option, and releases it once with ProcessBookmark. AssistantService.ViewForm,
 * StoreLayout.FormatGroup and EditorEventArgs.ViewSelection forward this handle.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	#region

	using System;
	using System.Security;

	#endregion

	[SuppressUnmanagedCodeSecurity]
	internal class DockingPaneQueue : IDisposable
	{
		internal IntPtr namesList;
		private bool disposed;

		internal DockingPaneQueue(MenuDesigner designer, double first, double second, double third, double fourth, double fifth, double sixth, double seventh, double eighth, double ninth, double tenth, double eleventh, double twelfth, int option)
		{
			this.namesList = AspectDictionary.JoinWindow(designer.nextUri, first, second, third, fourth, fifth, sixth, seventh, eighth, ninth, tenth, eleventh, twelfth, option);

			if (this.namesList == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(255));
            }
        }

        protected virtual void SelectConnection(bool disposing)
		{
			// The flag keeps ProcessBookmark from running twice when Dispose repeats or
			// finalization follows.
			if (!disposed)
			{
				if (this.namesList != IntPtr.Zero)
				{
					AspectDictionary.ProcessBookmark(this.namesList);
				}

				disposed = true;
			}
		}

		~DockingPaneQueue()
		{
			SelectConnection(false);
		}

		public void Dispose()
		{
			SelectConnection(true);

			GC.SuppressFinalize(this);
		}
	}
}
