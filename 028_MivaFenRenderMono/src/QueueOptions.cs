/*
 * Sits between a path source and a vertex generator such as the dasher. It reads source commands
 * one subpath at a time and hands them to the generator. It then passes on the generator's output
 * points until the generator finishes, and reads the next subpath. OrderPane must be called before
 * PublishPlugin or AllocateToolbar, which use source and generator.
 */
namespace MivaFen.Render.Mono
{
    internal class QueueOptions : ConnectionTable
	{
		#region Fields

		private ConnectionTable source;
		private ActivatorToken generator;
		private enum AdaptorStatus
		{
			Initial,
			Accumulate,
			Generate
		}
		private AdaptorStatus status;
		/// <summary>
		/// Command that stopped the last subpath; it is held for the next Accumulate pass.
		/// </summary>
		private int lastCommand;

		/// <summary>
		/// Start point of the next subpath; the MoveTo that ended the previous one sets it.
		/// </summary>
		private double startX;
		private double startY;

        #endregion

		#region Constructors

		internal QueueOptions()
		{
		}

        #endregion

		#region Methods

		internal void OrderPane(ConnectionTable source, ActivatorToken generator)
		{
			this.source = source;
			this.generator = generator;
		}

		/// <summary>
		/// Rewinds the source and forgets any partly generated subpath.
		/// </summary>
		internal override void PublishPlugin(int pathId)
		{
			this.source.PublishPlugin(pathId);
			status = AdaptorStatus.Initial;
		}

		internal override int AllocateToolbar(ref double x, ref double y)
		{
			bool b = false;
			int i = 0;
			while (!b)
			{
				switch (status)
				{
					case AdaptorStatus.Initial:
						lastCommand = this.source.AllocateToolbar(ref startX, ref startY);
						status = AdaptorStatus.Accumulate;
						break;

					case AdaptorStatus.Accumulate:
						if (VectorInfo.DeployAspect(lastCommand))
							return 0;

						// The generator is reset and given the start point with command 1 before
						// any further vertices.
						this.generator.DetachSymbol();
						this.generator.RegisterNode(startX, startY, 1);

						while (true)
						{
							i = this.source.AllocateToolbar(ref x, ref y);

							if (VectorInfo.SaveAssistant(i))
							{
								lastCommand = i;
								// A MoveTo ends this subpath. Its point is kept as the next start
								// and is not passed to the generator.
								if (VectorInfo.ResolveTextFile(i))
								{
									// MoveTo command has been received, update move to coordinates
									startX = x;
									startY = y;
									break;
								}

								this.generator.RegisterNode(x, y, i);
							}
							else if (VectorInfo.DeployAspect(i))
							{
								//end of path
								lastCommand = 0;
								// lastCommand is set to 0, so the next Accumulate pass tests 0 as
								// the last command.
								break;
							}
							else if (VectorInfo.GenerateDirectory(i))
							{
								this.generator.RegisterNode(x, y, i);
								break;
							}
						}

						this.generator.RegisterEmulator(0);
						status = AdaptorStatus.Generate;
						break;

					case AdaptorStatus.Generate:
						i = this.generator.FindSymbol(ref x, ref y);
						// When the generator finishes, the loop goes back to Accumulate for the
						// next subpath instead of returning.
						if (VectorInfo.DeployAspect(i))
						{
							status = AdaptorStatus.Accumulate;
							break;
						}
						else
						{
							b = true;
						}
						break;
				}
			}
			return i;
		}

        #endregion
	}
}
