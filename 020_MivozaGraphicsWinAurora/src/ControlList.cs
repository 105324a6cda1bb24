/*
 * Wraps a handle that AspectDictionary.AttachPath builds from two integers. It forwards point
 * calls, six-value calls and byte/value-array calls to that handle. RebuildAction frees the handle
 * once, on Dispose or on finalization.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	#region

	using System;
	using System.Security;

	#endregion

	[SuppressUnmanagedCodeSecurity]
	internal class ControlList : IDisposable
	{
		internal IntPtr namesList;
		private bool disposed;

		internal ControlList(int first, int second)
		{
			this.namesList = AspectDictionary.AttachPath(first, second);

			// Zero means AttachPath failed; throwing here ensures every constructed instance
			// carries a nonzero handle.
			if (this.namesList == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(194));
			}
		}

		protected virtual void SelectConnection(bool disposing)
		{
			// The flag keeps RebuildAction from running twice when Dispose is called again or the
			// finalizer follows.
			if (!disposed)
			{
				if (this.namesList != IntPtr.Zero)
				{
					AspectDictionary.RebuildAction(this.namesList);
				}

				disposed = true;
			}
		}

		~ControlList()
		{
			SelectConnection(false);
		}

		public void Dispose()
		{
			SelectConnection(true);

			GC.SuppressFinalize(this);
		}

		internal void JoinIcon(double x, double y)
		{
			AspectDictionary.JoinPane(this.namesList, x, y);
		}

		internal void FormatGroup(double x, double y)
		{
			AspectDictionary.UnregisterMenuItem(this.namesList, x, y);
		}

		internal void ViewForm(double first, double second, double third, double fourth, double fifth, double sixth)
		{
			AspectDictionary.DetachDeployment(this.namesList, first, second, third, fourth, fifth, sixth);
		}

		internal void SearchContext()
		{
			AspectDictionary.AllocatePane(namesList);
		}

		/// <summary>
		/// Neither array may be null, since each Length is read directly to supply the counts.
		/// </summary>
		internal void Allocate(byte[] bytes, double[] values)
		{
			AspectDictionary.ToggleServer(this.namesList, bytes, bytes.Length, values, values.Length);
		}
	}
}
