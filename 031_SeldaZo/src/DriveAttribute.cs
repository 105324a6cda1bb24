/*
 * Wraps another vertex source, passes each of its figures through builder and hands out builder's
 * output in its place. A Stage machine keeps state between ToggleDrive calls. Start reads the
 * first vertex, Segment feeds one figure into builder, and Output drains builder, going back to
 * Segment when builder reports its end. UnregisterDirectory must run first, because the default
 * constructor leaves source and builder null; InsertResource rewinds source and restarts at Start.
 */
namespace SeldaZo {
	internal class DriveAttribute : TextFileInfo {
		private TextFileInfo source;
		private ServerManager builder;
		private Stage stage;
		private int lastCommand;
		private double lastX;
		private double lastY;

		internal DriveAttribute () { }

		internal void UnregisterDirectory (TextFileInfo source, ServerManager builder) {
			this.source = source;
			this.builder = builder;
		}

		internal override void InsertResource (int index) {
			this.source.InsertResource (index);
			stage = Stage.Start;
		}

		enum Stage : int {
			Start,
			Segment,
			Output,
		}

		internal override int ToggleDrive (ref double x, ref double y) {
			int command = 0;

			bool done = false;

			while (!done) {
				switch (stage) {
					case Stage.Start:
						lastCommand = source.ToggleDrive (ref lastX, ref lastY);
						stage = Stage.Segment;
						break;
					case Stage.Segment:
						if (AssemblySet.LoadPackage (lastCommand))
							return 0;

						builder.EnableImage ();
						builder.AddXmlFile (lastX, lastY, 1);

						bool closing = false;

						do {
							command = source.ToggleDrive (ref x, ref y);

							if (AssemblySet.UnregisterPackage (command)) {
								lastCommand = command;

								if (AssemblySet.ListAssembly (command)) {
									lastX = x;
									lastY = y;

									// The vertex that opens the next figure is kept in lastX,
									// lastY and lastCommand. It is added to builder on the
									// following Segment pass.
									break;
								}

								builder.AddXmlFile (x, y, command);
							} else {
								if (AssemblySet.LoadPackage (command)) {
									lastCommand = 0;

									break;
								}

								if (AssemblySet.ReduceSymbol (command)) {
									closing = true;

									break;
								}
							}
						} while (true);

						if (closing)
							builder.AddXmlFile (x, y, command);

						builder.ReduceActivator (0);
						stage = Stage.Output;
						break;
					case Stage.Output:
						command = builder.FormatControl (ref x, ref y);

						if (AssemblySet.LoadPackage (command))
							stage = Stage.Segment;
						else
							done = true;

						break;
				}
			}

			return command;
		}
	}
}
