/*
 * A line of text made from a list of ProcessTable items. It measures its width by summing each
 * item's ConnectPage. Trailing items whose UpdatePartition flag is set are left out of some
 * measurements and out of output. FreePane writes the items in range to a stream and spreads any
 * spare width evenly over the flagged items.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	/// <exclude/>
	internal class LineManager : PdfTextLine
	{
		protected List<ProcessTable> containerCache;

		protected ProcessTable filterInitialized;

		protected int nextVersion;
		
		internal LineManager() : base(null)
		{
			// The line starts empty, with nextVersion at -1.
			this.containerCache = new List<ProcessTable>();
            this.filterInitialized = null;
            this.nextVersion = -1;
		}

		internal override double OpenStream
		{
			get
			{
				double width = 0;
				int index = 0;

				while (index < this.containerCache.Count)
				{
					width += this.containerCache[index].ConnectPage(false);
					++index;
				}

				return width;
			}
		}

		internal override bool CloneActivator
		{
			get
			{
				// Only the range that FreePane writes is checked, so trailing flagged items are
				// never counted.
				int last = this.RemoveReference;
				for (int index = this.NavigateCommand; index <= last; ++index)
				{
					if (this.containerCache[index].UpdatePartition)
					{
						return true;
					}
				}

				return false;
			}
		}

		internal virtual int NavigateCommand
		{
			get
			{
				return 0;
			}
		}

		internal virtual int RemoveReference
		{
			get
			{
				// The result is the index of the last unflagged item; it is -1 when the list is
				// empty or every item is flagged.
				int last = this.containerCache.Count - 1;
				while (last >= 0 && this.containerCache[last].UpdatePartition)
				{
					--last;
				}

				return last;
			}
		}

		internal override double NavigateAssembly
		{
			get
			{
				int last = this.RemoveReference;
				while (last >= 0 && this.containerCache[last].UpdatePartition)
				{
					--last;
				}

				double width = 0;
				for (int index = 0; index <= last; ++index)
				{
					width += this.containerCache[index].ConnectPage(false);
				}

				return width;
			}
		}


		internal virtual LineManager ConnectPage()
		{
			return null;
		}

		internal virtual void RemovePlugin(ProcessTable item)
		{
			this.containerCache.Add(item);
		}

		internal override void FreePane(System.IO.Stream stream, byte[] firstBuffer, byte[] secondBuffer, double width)
		{
			double positionFactor = 0;

			int first = this.NavigateCommand;
			int last = this.RemoveReference;

			// The item measurement passes true here, while the width properties pass false.
			if (width > 0)
			{
				int stretchCount = 0;
				double usedWidth = 0;

				for (int index = first; index <= last; ++index)
				{
					// Items whose DisconnectFunction equals MethodProvider.containerCache are
					// excluded from both measuring and writing.
					if (this.containerCache[index].DisconnectFunction != MethodProvider.containerCache)
					{
						if (this.containerCache[index].UpdatePartition)
						{
							++stretchCount;
						}
						usedWidth += this.containerCache[index].ConnectPage(true);
					}
				}

				if (stretchCount > 0)
				{
					// For example, width 100, used width 80 and 4 flagged items give 5 extra per
					// flagged item. Width becomes 0 so items are not given the target width as
					// well. With no flagged items, width passes through unchanged.
					positionFactor = (width - usedWidth) / stretchCount;
					width = 0;
				}
			}

			double advance = 0;

			for (int index = first; index <= last; ++index)
			{
				if (this.containerCache[index].DisconnectFunction != MethodProvider.containerCache)
				{
					this.containerCache[index].NavigateCommand(stream, firstBuffer, secondBuffer, width);
					advance += this.containerCache[index].ConnectPage(true);

					// A negative factor, where items exceed the target width, is never applied.
					if (this.containerCache[index].UpdatePartition && positionFactor > 0)
					{
						DockingPaneCollection.JoinOptions(stream, positionFactor, 0);
						advance += positionFactor;
					}
				}
			}

			// The negated total advance is passed after all items are written.
			DockingPaneCollection.JoinOptions(stream, -advance, 0);
		}
	}
}
