/*
 * Feeds a source path to a ToolbarQueue one subpath at a time and returns the generator's output.
 * ExitDomain must set source and generator before BatchBuildTemplate or SelectComponent is called.
 * Each subpath is pushed from its start vertex up to the next command 1, a 0 or an end-poly
 * command. The generator is then rewound and drained until it returns 0, after which the next
 * subpath is read.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class MemoryCollection : SymbolCollection
	{
		private enum Status
		{
			Initial,
			Accumulate,
			Generate
		}

		private SymbolCollection source;

		private ToolbarQueue generator;

		private Status status;

		/// <summary>
		/// lastCommand, together with startX and startY, holds the first vertex of the next
		/// subpath, read ahead while the previous subpath was being collected.
		/// </summary>
		private int lastCommand;

		private double startX;

		private double startY;

		internal MemoryCollection()
		{
		}

		internal void ExitDomain(SymbolCollection source, ToolbarQueue generator)
		{
			this.source = source;
			this.generator = generator;
		}

		internal override void BatchBuildTemplate(int pathId)
		{
			this.source.BatchBuildTemplate(pathId);
			this.status = Status.Initial;
		}

		internal override int SelectComponent(ref double x, ref double y)
		{
			int command = 0;
			bool done = false;
			while (!done)
			{
				switch (this.status)
				{
				case Status.Initial:
					this.lastCommand = this.source.SelectComponent(ref this.startX, ref this.startY);
					this.status = Status.Accumulate;
					continue;

				case Status.Accumulate:
					if (BitmapStream.ViewTreeNode(this.lastCommand))
					{
						return 0;
					}
					this.generator.UpdateContext();
					this.generator.ExtractStore(this.startX, this.startY, 1);
					// Commands that are neither vertices, 0 nor end-poly are skipped.
					while (true)
					{
						command = this.source.SelectComponent(ref x, ref y);
						if (BitmapStream.ExitDomain(command))
						{
							this.lastCommand = command;
							if (BitmapStream.OpenDisk(command))
							{
								this.startX = x;
								this.startY = y;
								break;
							}
							this.generator.ExtractStore(x, y, command);
							continue;
						}
						if (BitmapStream.ViewTreeNode(command))
						{
							this.lastCommand = 0;
							break;
						}
						if (BitmapStream.TestPath(command))
						{
							this.generator.ExtractStore(x, y, command);
							break;
						}
					}
					this.generator.SearchMenu(0);
					this.status = Status.Generate;
					continue;

				case Status.Generate:
					command = this.generator.ProcessImage(ref x, ref y);
					if (BitmapStream.ViewTreeNode(command))
					{
						this.status = Status.Accumulate;
						continue;
					}
					done = true;
					continue;
				}
				break;
			}
			return command;
		}
	}

}
