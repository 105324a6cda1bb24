/*
 * Collects one scanline's coverage and groups covered cells into runs of adjacent pixels.
 * QuoteBuilder sizes and resets the buffers for an x range, and AllocateComponent starts a new
 * row. UnregisterProcess records a single cell and ExtractIcon records a run. DeleteFile
 * multiplies the recorded coverage by an optional clip mask. Coverage goes into the mask surface
 * passed to QuoteBuilder when there is one, otherwise into parentFilter. Painters then read the
 * runs from propStoreHandle, numbered 1 to OpenStore(), using PublishFunction as the row.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	class StreamHelper
	{
		/// <summary>
		/// X of the first cell in the range; incoming x values are made relative to it.
		/// </summary>
		int cellTopRow;
		/// <summary>
		/// Number of run slots and coverage bytes currently allocated; these buffers only ever
		/// grow.
		/// </summary>
		int discardedCChars;
		/// <summary>
		/// Relative x of the last recorded cell. The sentinel int.MaxValue - 15 keeps the first
		/// cell from matching last + 1, and adding 1 to it cannot overflow.
		/// </summary>
		int indexInFileBuffer;
		int currentRow;
		/// <summary>
		/// Count of recorded runs. Run 0 is never used, so the valid runs are 1 to childrenLength.
		/// </summary>
		int childrenLength;
		int bufferOffset;
		IMaskRenderingSurface renderingContext;
        /// <summary>
        /// When set, every recorded cell gets coverage 255.
        /// </summary>
        internal bool uriInstance;
		/// <summary>
		/// Optional clip layout that DeleteFile applies.
		/// </summary>
		internal PackageLayout lineLength;
		internal byte[] parentFilter;
		internal OptionsProvider[] propStoreHandle;
		internal int childUserData;

		internal StreamHelper()
		{
			cellTopRow = 0;
			discardedCChars = 0;
			indexInFileBuffer = int.MaxValue - 15;
			parentFilter = null;
			propStoreHandle = null;
			childrenLength = 0;
			bufferOffset = 0;
		}

        internal void QuoteBuilder(int startX, int endX, IMaskRenderingSurface mask)
		{
            renderingContext = mask;
			bufferOffset = 0;

			// Cells take relative slots 0 to endX - startX, and run slots start at 1, so two extra
			// entries are reserved. For example, startX 10 and endX 19 give 11.
			int width = endX - startX + 2;

			if (width > this.discardedCChars)
			{
				// A fresh coverage buffer is made only when there is no mask surface. With a mask,
				// coverage is written to the mask instead.
				this.parentFilter = mask == null ? new byte[width] : null;

                OptionsProvider[] spans = new OptionsProvider[width];
                if (propStoreHandle == null)
                {
                    propStoreHandle = spans;
                }
                else
                {
                    // Existing run objects are carried over and only the new slots get fresh
                    // OptionsProvider instances, so every slot up to capacity is non-null.
                    Array.Copy(propStoreHandle, spans, propStoreHandle.Length);
                    propStoreHandle = spans;
                }

				for (int span = this.discardedCChars; span < width; span++)
					propStoreHandle[span] = new OptionsProvider();

				this.discardedCChars = width;
			}
			else if (this.parentFilter == null && mask == null)
			{
				// Handles an earlier call that grew the buffers with a mask and left parentFilter
				// null.
				this.parentFilter = new byte[this.discardedCChars];
			}

			this.indexInFileBuffer = int.MaxValue - 15;
			this.cellTopRow = startX;
			childrenLength= 0;
		}

        internal void UnregisterProcess(int x, int coverage)
		{
            if (uriInstance)
				coverage = 255;

			x -= this.cellTopRow;

			if (renderingContext != null)
			{
                int maskOffset = renderingContext.GetIndexForPixel(x, currentRow, renderingContext.MaskBounds.X1 - this.cellTopRow, renderingContext.MaskBounds.Y1, renderingContext.MaskBounds.Width);
                renderingContext.GetMaskLine(x, currentRow)[maskOffset] = (byte)coverage;
			}
			else
				parentFilter[bufferOffset + x] = (byte)coverage;

            // A cell directly to the right of the last one extends the current run. Otherwise a
            // new run starts, with its absolute x in activeCancel, length 1, and its relative x
            // (the offset of its coverage) in handlerToken. For example, cells 5, 6 and 9 with
            // startX 0 give runs (5, 2) and (9, 1).
            if (x == indexInFileBuffer + 1)
			{
                propStoreHandle[childrenLength].optionsHandle++;
			}
			else
			{
                ++childrenLength;
                propStoreHandle[childrenLength].activeCancel = x + this.cellTopRow;
                propStoreHandle[childrenLength].optionsHandle = 1;
                propStoreHandle[childrenLength].handlerToken = x;
			}

            indexInFileBuffer = x;
		}

        internal void ExtractIcon(int x, int length, int coverage)
		{
            if (uriInstance)
				coverage = 255;
			
			x -= this.cellTopRow;

			if (renderingContext != null)
			{
                int maskOffset = renderingContext.GetIndexForPixel(x, currentRow, renderingContext.MaskBounds.X1 - this.cellTopRow, renderingContext.MaskBounds.Y1, renderingContext.MaskBounds.Width);
                DeviceCollection.EditStore(renderingContext.GetMaskLine(x, currentRow), maskOffset, (byte)coverage, length);
			}
			else
				DeviceCollection.EditStore(parentFilter, bufferOffset + x, (byte)coverage, length);

            if (x == indexInFileBuffer + 1)
			{
                propStoreHandle[childrenLength].optionsHandle += length;
			}
			else
			{
                ++childrenLength;
                propStoreHandle[childrenLength].activeCancel = x + this.cellTopRow;
                propStoreHandle[childrenLength].optionsHandle = length;
                propStoreHandle[childrenLength].handlerToken = x;
			}

            // The run's end is remembered so that a following cell or run starting at x + length
            // joins it. For example, x 3 with length 4 records 6.
            indexInFileBuffer = x + length - 1;
		}

        internal void DeleteFile(int y)
		{
            currentRow = y;

			// Without a clip layout, the coverage is left as recorded.
			if (lineLength != null)
			{
				if (renderingContext != null)
				{
                    for (int z = 1; z <= OpenStore(); z++)
					{
                        int maskIndex = renderingContext.GetIndexForPixel(propStoreHandle[z].activeCancel, y, renderingContext.MaskBounds.X1, renderingContext.MaskBounds.Y1, renderingContext.MaskBounds.Width);
						byte[] mask = renderingContext.GetMaskLine(propStoreHandle[z].activeCancel, y);

                        int clipIndex = lineLength.OrderAssistant(propStoreHandle[z].activeCancel, y);
						byte[] clip = lineLength.PrintResource(y);
                        for (int r = 0; r < propStoreHandle[z].optionsHandle; r++)
							mask[maskIndex + r] = (byte)((255 + mask[maskIndex + r] * clip[clipIndex + r]) >> 8);
					}
				}
				else
				{
					for (int z = 1; z <= this.OpenStore(); z++)
					{
                        int clipIndex = lineLength.OrderAssistant(propStoreHandle[z].activeCancel, y);
						byte[] clip = lineLength.PrintResource(y);
                        for (int r = 0; r < propStoreHandle[z].optionsHandle; r++)
                            parentFilter[bufferOffset + propStoreHandle[z].handlerToken + r] = (byte)((255 + parentFilter[bufferOffset + propStoreHandle[z].handlerToken + r] * clip[clipIndex + r]) >> 8);
					}
				}
			}
		}

        internal void AllocateComponent(int y)
        {
            // Clears the runs for a new row without resizing or clearing the buffers.
            indexInFileBuffer = int.MaxValue - 15;
            childrenLength = 0;
            currentRow = y;
        }

        internal int PublishFunction
        {
            get
            {
                return currentRow;
            }
        }

        /// <summary>
        /// Runs are read from propStoreHandle[1] through propStoreHandle[OpenStore()].
        /// </summary>
        internal int OpenStore()
        {
            return childrenLength;
        }
	}
}
