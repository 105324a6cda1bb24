/*
 * Collects path vertices made by pointFactory.ShowPage into userDataDisposed and serves them back
 * one at a time. DeleteActivator and UncheckEditor walk a GraphicPathItem chain; the first of the
 * two transforms every point by a matrix. Single-point items are appended directly, while
 * multi-point items go to a PluginLoader whose output EditTemplate appends. ToggleDrive replays
 * the list from the index set by InsertResource, and LoadPackage and ListAssembly peek at the last
 * two entries.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo {
	internal class DeploymentLoader : TextFileInfo {
		private SymbolFactory pointFactory;
		private double flatness;
		internal System.Collections.Generic.List<WindowTable> userDataDisposed;
		private int readIndex;

		internal DeploymentLoader (double flatness, SymbolFactory pointFactory) {
			userDataDisposed = new System.Collections.Generic.List<WindowTable> ();
			this.flatness = flatness;
			this.pointFactory = pointFactory;
		}

		private int ReadPoint (int index, ref double x, ref double y) {
			x = userDataDisposed [index].childAddress;
			y = userDataDisposed [index].nodeList;

			return userDataDisposed [index].windowToken;
		}

		private int CommandAt (int index) => userDataDisposed [index].windowToken;

		internal void JoinClient (double flatness) {
			userDataDisposed.Clear ();
			this.flatness = flatness;
		}

		internal override int ToggleDrive (ref double x, ref double y) {
			if (readIndex >= userDataDisposed.Count)
				return 0;

			return ReadPoint (readIndex++, ref x, ref y);
		}

		internal int LoadPackage (ref double x, ref double y) {
			// Needs at least two entries. With one or none it returns 0 and leaves x and y
			// untouched.
			if (userDataDisposed.Count > 1) {
				return ReadPoint (userDataDisposed.Count - 2, ref x, ref y);
			} else {
				return 0;
			}
		}

		internal int ListAssembly (ref double x, ref double y) {
			if (userDataDisposed.Count > 0) {
				return ReadPoint (userDataDisposed.Count - 1, ref x, ref y);
			} else {
				return 0;
			}
		}

		internal void ExitIcon (double x, double y, int command) => userDataDisposed.Add (pointFactory.ShowPage (x, y, command));
		internal void CheckDevice (double x, double y) => ExitIcon (x, y, 1);
		internal void OrderMenuItem (double x, double y) => ExitIcon (x, y, 2);
		internal override void InsertResource (int index) => readIndex = index;

		void EditTemplate (PluginLoader curve, int level = 0, bool joinStart = true) {
			double x = 0, y = 0;
			int command;
			int flags = 0;

			curve.ShowPane ();

			// Pulls vertices until AssemblySet.LoadPackage accepts the command. A vertex is
			// rewritten when its command passes AssemblySet.ListAssembly, joinStart is set and
			// points already exist. In that case its command becomes 2 | flags, so it is stored
			// like an OrderMenuItem vertex instead of with its own command.
			while (!AssemblySet.LoadPackage (command = curve.InsertResource (ref x, ref y, ref flags))) {
				if ((AssemblySet.ListAssembly (command)) & joinStart) {
					if (userDataDisposed.Count > 0) {
						command = 2 | flags;
					}
				}

				ExitIcon (x, y, command | flags);
			}
		}

		/// <summary>
		/// Appends the vertex (0, 0, 79) only when the last stored command passes
		/// AssemblySet.UnregisterPackage. An empty list gets nothing.
		/// </summary>
		internal void ReduceSymbol () {
			if (userDataDisposed.Count > 0) {
				if (AssemblySet.UnregisterPackage (CommandAt (userDataDisposed.Count - 1))) {
					ExitIcon (0, 0, 79);
				}
			}
		}

		internal void DeleteActivator (GraphicPathItem item, PdfMatrix matrix, bool close, ConnectionInvoker invoker) {
			double x = 0, y = 0;
			GraphicPathItem next;

			// x and y carry the end of the previous item, already transformed, because cases 3 to
			// 5 pass it as PluginLoader's first point. Case 6 leaves it unchanged.
			for (; item != null; item = next) {
				double x1, y1, x2, y2, x3, y3;

				switch (item.ItemCommand) {
					case 1:
						x = item.Points [0];
						y = item.Points [1];
						matrix.TransformPoint (ref x, ref y);
						CheckDevice (x, y);
						break;
					case 2:
						x = item.Points [0];
						y = item.Points [1];
						matrix.TransformPoint (ref x, ref y);
						OrderMenuItem (x, y);
						break;
					case 3:
						x1 = item.Points [0];
						y1 = item.Points [1];
						x2 = item.Points [2];
						y2 = item.Points [3];
						x3 = item.Points [4];
						y3 = item.Points [5];
						matrix.TransformPoint (ref x1, ref y1);
						matrix.TransformPoint (ref x2, ref y2);
						matrix.TransformPoint (ref x3, ref y3);
						EditTemplate (new PluginLoader (x, y, x1, y1, x2, y2, x3, y3, flatness, invoker));
						x = x3;
						y = y3;
						break;
					case 4:
						x2 = item.Points [0];
						y2 = item.Points [1];
						x3 = item.Points [2];
						y3 = item.Points [3];
						matrix.TransformPoint (ref x2, ref y2);
						matrix.TransformPoint (ref x3, ref y3);
						// The current point is passed twice, filling the slot that case 3 takes
						// from Points[0] and Points[1].
						EditTemplate (new PluginLoader (x, y, x, y, x2, y2, x3, y3, flatness, invoker));
						x = x3;
						y = y3;
						break;
					case 5:
						x1 = item.Points [0];
						y1 = item.Points [1];
						x3 = item.Points [2];
						y3 = item.Points [3];
						matrix.TransformPoint (ref x1, ref y1);
						matrix.TransformPoint (ref x3, ref y3);
						// The end point is passed twice, filling the slot that case 3 takes from
						// Points[2] and Points[3].
						EditTemplate (new PluginLoader (x, y, x1, y1, x3, y3, x3, y3, flatness, invoker));
						x = x3;
						y = y3;
						break;
					case 6:
						ReduceSymbol ();
						break;
				}
				next = item.Next;
			}

			// With close set, ReduceSymbol runs once more after the whole chain, under the same
			// check on the last command.
			if (close)
				ReduceSymbol ();
		}

		/// <summary>
		/// Performs the same walk as DeleteActivator, but the points are used as given, with no
		/// matrix.
		/// </summary>
		internal void UncheckEditor (GraphicPathItem item, bool close, ConnectionInvoker invoker) {
			double x = 0, y = 0;
			GraphicPathItem next;

			for (; item != null; item = next) {
				double x1, y1, x2, y2, x3, y3;

				switch (item.ItemCommand) {
					case 1:
						x = item.Points [0];
						y = item.Points [1];
						CheckDevice (x, y);
						break;
					case 2:
						x = item.Points [0];
						y = item.Points [1];
						OrderMenuItem (x, y);
						break;
					case 3:
						x1 = item.Points [0];
						y1 = item.Points [1];
						x2 = item.Points [2];
						y2 = item.Points [3];
						x3 = item.Points [4];
						y3 = item.Points [5];
						EditTemplate (new PluginLoader (x, y, x1, y1, x2, y2, x3, y3, flatness, invoker));
						x = x3;
						y = y3;
						break;
					case 4:
						x2 = item.Points [0];
						y2 = item.Points [1];
						x3 = item.Points [2];
						y3 = item.Points [3];
						EditTemplate (new PluginLoader (x, y, x, y, x2, y2, x3, y3, flatness, invoker));
						x = x3;
						y = y3;
						break;
					case 5:
						x1 = item.Points [0];
						y1 = item.Points [1];
						x3 = item.Points [2];
						y3 = item.Points [3];
						EditTemplate (new PluginLoader (x, y, x1, y1, x3, y3, x3, y3, flatness, invoker));
						x = x3;
						y = y3;
						break;
					case 6:
						ReduceSymbol ();
						break;
				}
				next = item.Next;
			}

			if (close)
				ReduceSymbol ();
		}
	}
}
