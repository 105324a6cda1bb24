/*
 * Wraps a handle that AspectDictionary.ViewStream builds from an ActivatorScope's four values and
 * one number. Its methods forward that handle with their arguments. CloseStub releases the handle
 * once, either on Dispose or from the finalizer.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	#region

	using System;
	using System.Security;

	#endregion

	[SuppressUnmanagedCodeSecurity]
	internal class AssistantService : IDisposable
	{
		internal IntPtr namesList;
		private bool disposed;

		internal AssistantService(ActivatorScope color, double value)
		{
			this.namesList = AspectDictionary.ViewStream(color.namesList, value);

			// A zero handle means ViewStream could not create the object, so the constructor
			// throws rather than leave an instance with nothing to forward.
			if (this.namesList == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(322));
			}
		}

		protected virtual void SelectConnection(bool disposing)
		{
			// The disposed flag makes a second Dispose or a later finalizer run harmless, because
			// CloseStub is reached only the first time and only for a nonzero handle.
			if (!disposed)
			{
				if (this.namesList != IntPtr.Zero)
				{
					AspectDictionary.CloseStub(this.namesList);
				}

				disposed = true;
			}
		}

		~AssistantService()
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
			AspectDictionary.EnableResource(this.namesList, first, second, third, fourth);
		}

		internal void FormatGroup(double first, double second, double third, double fourth, double fifth, double sixth, double[] values, int firstOption, int secondOption, double value)
		{
			// A null array is forwarded with a count of zero instead of reading its Length.
			int count = values != null ? values.Length : 0;

			AspectDictionary.LoadFile(this.namesList, first, second, third, fourth, fifth, sixth, values, count, firstOption, secondOption, value);
		}

		internal void ViewForm(DockingPaneQueue queue)
		{
			AspectDictionary.ResolveRegistry(this.namesList, queue.namesList);
		}
	}
}
