/*
 * Wraps another TeltanexContext: each run of entries read from source is fed into a SymbolInvoker,
 * and the entries that invoker produces are what RemoveTreeNode returns. CheckBookmark must set
 * source and clipper before any read. RemoveTreeNode cycles through three states. Start reads the
 * first entry, Collect feeds one run to the clipper beginning with the saved point as type 1, and
 * Emit drains AttachSymbol until CommandProvider.FormatBuilder accepts its result.
 */
using System.Windows;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class OutlineLayout : TeltanexContext
	{
        private TeltanexContext source;
        private SymbolInvoker clipper;
        private ReadState state = ReadState.Start;

        private int nextId;
		private double lastPointX;
		private double lastPointY;

        private enum ReadState { Start, Collect, Emit };

		internal OutlineLayout()
		{
		}

		internal void CheckBookmark(TeltanexContext source, SymbolInvoker clipper)
		{
			this.source = source;
			this.clipper = clipper;
		}

		/// <summary>
		/// Resetting the state makes the next read start a fresh run from the new position.
		/// </summary>
		internal override void GenerateRegistry(int index)
		{
			source.GenerateRegistry(index);
			state = ReadState.Start;
		}

		internal override int RemoveTreeNode(ref double x, ref double y)
		{
			int operation = 0;
			bool finished = false;
			while (!finished)
			{
				switch (state)
				{
					case ReadState.Start:
						nextId = source.RemoveTreeNode(ref lastPointX, ref lastPointY);
						state = ReadState.Collect;
						break;

					case ReadState.Collect:
						if (CommandProvider.FormatBuilder(nextId))
						{
							return 0;
						}
						clipper.ToggleGroup();
						clipper.SearchDisk(lastPointX, lastPointY, 1);

						bool addLastPoint = true;
						while (true)
						{
							operation = source.RemoveTreeNode(ref x, ref y);
							if (CommandProvider.CheckBookmark(operation))
							{
								nextId = operation;
								// This entry ends the run without being added, and its point is
								// kept as the first point of the next run.
								if (CommandProvider.RemoveTemplate(operation))
								{
									lastPointX = x;
									lastPointY = y;
									addLastPoint = false;
									break;
								}
								clipper.SearchDisk(x, y, operation);
							}
							else
							{
								if (CommandProvider.FormatBuilder(operation))
								{
									nextId = 0;
									addLastPoint = false;
									break;
								}
								if (CommandProvider.CopyReference(operation))
								{
									break;
								}
							}
						}
						if (addLastPoint)
						{
							clipper.SearchDisk(x, y, operation);
						}
						clipper.TestRegistry(0);
						state = ReadState.Emit;
						break;

					case ReadState.Emit:
						operation = clipper.AttachSymbol(ref x, ref y);
						if (CommandProvider.FormatBuilder(operation))
						{
							state = ReadState.Collect;
						}
						else
						{
							finished = true;
						}
						break;
				}
			}
			return operation;
		}
	}
}
