/*
 * Owns a handle to a rectangular region created by AspectDictionary. The region is either fresh at
 * 4 or 1 bytes per pixel, built over caller-supplied memory, or a sub-region of another
 * MenuDesigner. EditorEventArgs and DockingPaneQueue read nextUri when they are created or called.
 * The width and height kept here let SearchContext cover the whole region.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	#region

	using System;
	using System.Security;

	#endregion

	[SuppressUnmanagedCodeSecurity]
	internal class MenuDesigner : IDisposable
	{
		private int bytesPerPixel;
		internal IntPtr nextUri;
		/// <summary>
		/// Width of the region, right minus left; for example, left 10 and right 110 give 100.
		/// </summary>
		internal int nameInstance;
		/// <summary>
		/// Height of the region, bottom minus top.
		/// </summary>
		internal int lineHeader;
		private bool disposed;

		/// <summary>
		/// Defaults to full colour, which takes the 4-bytes-per-pixel path through ExitDisk.
		/// </summary>
		internal MenuDesigner(int left, int top, int right, int bottom)
			: this(left, top, right, bottom, true)
		{
		}

		internal MenuDesigner(int left, int top, int right, int bottom, bool fullColor)
		{
			this.nameInstance = right - left;
			this.lineHeader = bottom - top;

			if (fullColor)
			{
				this.bytesPerPixel = 4;
				this.nextUri = AspectDictionary.ExitDisk(left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.nextUri = AspectDictionary.EditCondition(left, top, right, bottom);
			}

			if (this.nextUri == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(381));
			}
		}

		internal MenuDesigner(IntPtr data, int left, int top, int right, int bottom, bool fullColor)
		{
			this.nameInstance = right - left;
			this.lineHeader = bottom - top;

			if (fullColor)
			{
				// Only the full-colour branch passes data, to CheckReference; the other branch
				// creates the region through EditCondition from the bounds alone.
				this.bytesPerPixel = 4;
				this.nextUri = AspectDictionary.CheckReference(data, left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.nextUri = AspectDictionary.EditCondition(left, top, right, bottom);
			}

			if (this.nextUri == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(381));
			}
		}

		/// <summary>
		/// The new instance takes the source's pixel size and passes the source handle to AddWindow
		/// with the new bounds. Its width and height come from these bounds, not from the source.
		/// </summary>
		internal MenuDesigner(MenuDesigner source, int left, int top, int right, int bottom)
		{
			this.bytesPerPixel = source.bytesPerPixel;
			this.nameInstance = right - left;
			this.lineHeader = bottom - top;
			this.nextUri = AspectDictionary.AddWindow(source.nextUri, left, top, right, bottom);

			if (this.nextUri == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(381));
			}
		}

		protected virtual void ViewForm(bool disposing)
		{
			// The flag makes LoadBuilder run at most once across Dispose and the finalizer.
			if (!disposed)
			{
				if (nextUri != IntPtr.Zero)
				{
					AspectDictionary.LoadBuilder(nextUri);
				}

				disposed = true;
			}
		}

		~MenuDesigner()
		{
			ViewForm(false);
        }

        public void Dispose()
		{
			ViewForm(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Uses the width and height stored at construction, whereas Allocate takes them
		/// explicitly; both end in ConnectDockingPane.
		/// </summary>
		internal void SearchContext(int x, int y)
		{
			AspectDictionary.ConnectDockingPane(this.nextUri, x, y, nameInstance, lineHeader);
        }

		internal void Allocate(int x, int y, int width, int height)
		{
            AspectDictionary.ConnectDockingPane(this.nextUri, x, y, width, height);
		}

		internal void EnableEmulator(byte[] data)
		{
			AspectDictionary.GenerateOutline(nextUri, data);
		}

		internal void CloseTextFile(byte[] data)
		{
			AspectDictionary.AddTeltanex(nextUri, data);
		}
	}
}
