/*
 * Turns a path of command codes and coordinates into a flat list of flagged points and serves
 * those points back one at a time. DisableAssistant and AddAssembly walk the path's commands and
 * add points through HidePartition, which takes each node from the shared ActionStream. Curve
 * commands go through the reused CurveFlattener and ProcessMenu. AttachNetwork reads the list in
 * order from readIndex, and EditSymbol repositions it. List entries are pool nodes, so calling
 * RebuildAddin on the pool while the list is still being read lets later SaveLine calls overwrite
 * its points in place.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class AssistantInvoker : ViewInfo
	{
		/// <summary>
		/// Curve subdivider that is reused for every curve segment; Init reloads it with
		/// fresh control points each time.
		/// </summary>
		private CurveFlattener flattener;

		/// <summary>
		/// Shared node source; each added point is the node that SaveLine returns, not a copy of
		/// it.
		/// </summary>
		private ActionStream pointPool;

		private double tolerance;

		/// <summary>
		/// Points in insertion order, read by AttachNetwork through readIndex.
		/// </summary>
		internal List<SelectionResolver> rootUri;

		/// <summary>
		/// Next list position that AttachNetwork returns; ReplaceTextFile leaves it unchanged, and
		/// EditSymbol sets it directly.
		/// </summary>
		private int readIndex;

		internal AssistantInvoker(double tolerance, ActionStream pool)
		{
			rootUri = new List<SelectionResolver>();
			this.tolerance = tolerance;
			pointPool = pool;
			// Init replaces these constant control points and the null pool before each curve is
			// flattened, so here only the instance matters.
			flattener = new CurveFlattener(PaneManagerContextEditor.AttachDrive(52889), PaneManagerContextEditor.AttachDrive(52897), PaneManagerContextEditor.AttachDrive(52905), PaneManagerContextEditor.AttachDrive(52913), PaneManagerContextEditor.AttachDrive(52921), PaneManagerContextEditor.AttachDrive(52929), PaneManagerContextEditor.AttachDrive(52937), PaneManagerContextEditor.AttachDrive(52945), tolerance, null);
		}

		/// <summary>
		/// Copies the point at index into x and y and returns its flags; an out-of-range index
		/// throws from the List indexer.
		/// </summary>
		private int JoinEmulator(int index, ref double x, ref double y)
		{
			x = rootUri[index].managerInitialized;
			y = rootUri[index].activeMessage;
			return rootUri[index].lineAvailable;
		}

		private int CopyLine(int index)
		{
			return rootUri[index].lineAvailable;
		}

		/// <summary>
		/// Empties the point list and sets the tolerance used by later Init calls; the nodes remain
		/// in the pool chain.
		/// </summary>
		internal void ReplaceTextFile(double newTolerance)
		{
			rootUri.Clear();
			tolerance = newTolerance;
		}

		/// <summary>
		/// Returns the next point's flags through x and y and advances readIndex by a constant.
		/// When the bounds test matches a constant, a constant is returned instead, and x, y and
		/// readIndex are left untouched.
		/// </summary>
		internal override int AttachNetwork(ref double x, ref double y)
		{
			if ((readIndex < rootUri.Count ? 1 : 0) == PaneManagerContextEditor.SaveLine(52573))
			{
				return PaneManagerContextEditor.SaveLine(52577);
			}
			int index = readIndex;
			readIndex = index + PaneManagerContextEditor.SaveLine(52581);
			return JoinEmulator(index, ref x, ref y);
		}

		/// <summary>
		/// Every point enters the list here.
		/// </summary>
		internal void HidePartition(double x, double y, int flags)
		{
			rootUri.Add(pointPool.SaveLine(x, y, flags));
		}

		/// <summary>
		/// DetachStore and PublishReference differ only in the constant flags word they attach.
		/// </summary>
		internal void DetachStore(double x, double y)
		{
			HidePartition(x, y, PaneManagerContextEditor.SaveLine(52585));
		}

		internal void PublishReference(double x, double y)
		{
			HidePartition(x, y, PaneManagerContextEditor.SaveLine(52589));
		}

		internal override void EditSymbol(int index)
		{
			readIndex = index;
		}

		/// <summary>
		/// Drains the subdivider's output into the point list; extra is updated by each
		/// Vertex call and ORed into every emitted flags word.
		/// </summary>
		private void ProcessMenu(CurveFlattener stack, int capacity = 0, bool mark = true)
		{
			double x = PaneManagerContextEditor.AttachDrive(52593);
			double y = PaneManagerContextEditor.AttachDrive(52601);
			int extra = PaneManagerContextEditor.SaveLine(52609);
			// Rewind runs before the first Vertex call for the segment that Init has just loaded.
			stack.Rewind();
			int flags;
			// Each Vertex call yields a point and its flags. The loop runs while
			// WindowHelper.CopyLine on those flags matches a constant, so the flags that end the
			// loop are never added.
			while ((WindowHelper.CopyLine(flags = stack.Vertex(ref x, ref y, ref extra)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(52625))
			{
				// When the flags pass ReplaceTextFile and mark is true, the result depends on
				// whether the list already holds more points than a constant; otherwise a constant
				// decides.
				bool replace = !(WindowHelper.ReplaceTextFile(flags) & mark) ? (byte)PaneManagerContextEditor.SaveLine(52617) != 0 : rootUri.Count > PaneManagerContextEditor.SaveLine(52613);
				if (replace)
				{
					// A replaced flags word keeps only a constant plus extra and drops the bits
					// that Vertex returned.
					flags = PaneManagerContextEditor.SaveLine(52621) | extra;
				}
				HidePartition(x, y, flags | extra);
			}
		}

		/// <summary>
		/// Adds one constant point only when the list holds more than a constant number of points
		/// and the point a constant distance from the end passes WindowHelper.ReduceDialog.
		/// </summary>
		internal void SelectMenuItem()
		{
			if (rootUri.Count > PaneManagerContextEditor.SaveLine(52629))
			{
				if (WindowHelper.ReduceDialog(CopyLine(rootUri.Count - PaneManagerContextEditor.SaveLine(52633))))
				{
					HidePartition(PaneManagerContextEditor.AttachDrive(52637), PaneManagerContextEditor.AttachDrive(52645), PaneManagerContextEditor.SaveLine(52653));
				}
			}
		}

		/// <summary>
		/// Walks ViewVector from LoadReference over QuoteComponent entries and reads coordinates
		/// from ChangeDomain starting at CleanComponent. Each point read passes through
		/// transform.CopyMethod before it is stored or used as a control point. x and y carry the
		/// current end point between commands, so each curve starts where the previous command
		/// ended.
		/// </summary>
		internal void DisableAssistant(FormOptions path, ActionEventArgs transform, bool close, PointNodePool pool)
		{
			double x = PaneManagerContextEditor.AttachDrive(52657);
			double y = PaneManagerContextEditor.AttachDrive(52665);
			// The coordinate cursor moves separately from i, by constants after each read, so
			// commands with no coordinates, such as 5, consume none.
			int index = path.CleanComponent;
			for (int i = path.LoadReference; i < path.LoadReference + path.QuoteComponent; i += PaneManagerContextEditor.SaveLine(52769))
			{
				switch (path.ViewVector[i])
				{
				case 0:
					x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52673);
					y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52677);
					// x and y keep the transformed values, so a following curve starts from
					// transformed coordinates.
					transform.CopyMethod(ref x, ref y);
					DetachStore(x, y);
					break;
				case 1:
					x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52681);
					y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52685);
					transform.CopyMethod(ref x, ref y);
					PublishReference(x, y);
					break;
				// Reads two control points and an end point; the segment starts at the current x,
				// y.
				case 2:
				{
					double c1x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52689);
					double c1y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52693);
					double c2x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52697);
					double c2y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52701);
					double endX = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52705);
					double endY = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52709);
					transform.CopyMethod(ref c1x, ref c1y);
					transform.CopyMethod(ref c2x, ref c2y);
					transform.CopyMethod(ref endX, ref endY);
					// The shared flattener is reloaded and fully drained before any later command
					// reloads it.
					flattener.Init(x, y, c1x, c1y, c2x, c2y, endX, endY, tolerance, pool);
					ProcessMenu(flattener, PaneManagerContextEditor.SaveLine(52713), PaneManagerContextEditor.SaveLine(52717) != 0);
					// The end point becomes the start of the next command.
					x = endX;
					y = endY;
					break;
				}
				case 3:
				{
					double c2x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52721);
					double c2y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52725);
					double endX = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52729);
					double endY = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52733);
					transform.CopyMethod(ref c2x, ref c2y);
					transform.CopyMethod(ref endX, ref endY);
					// Only the second control point is read; the current point fills the first
					// control slot.
					flattener.Init(x, y, x, y, c2x, c2y, endX, endY, tolerance, pool);
					ProcessMenu(flattener, PaneManagerContextEditor.SaveLine(52737), PaneManagerContextEditor.SaveLine(52741) != 0);
					x = endX;
					y = endY;
					break;
				}
				case 4:
				{
					double c1x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52745);
					double c1y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52749);
					double endX = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52753);
					double endY = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52757);
					transform.CopyMethod(ref c1x, ref c1y);
					transform.CopyMethod(ref endX, ref endY);
					// The end point also fills the second control slot, so this command reads only
					// four numbers.
					flattener.Init(x, y, c1x, c1y, endX, endY, endX, endY, tolerance, pool);
					ProcessMenu(flattener, PaneManagerContextEditor.SaveLine(52761), PaneManagerContextEditor.SaveLine(52765) != 0);
					x = endX;
					y = endY;
					break;
				}
				// Reads no coordinates and leaves x and y unchanged; SelectMenuItem may add a
				// constant point.
				case 5:
					SelectMenuItem();
					break;
				}
			}
			// close repeats the SelectMenuItem step once after the last command.
			if (close)
			{
				SelectMenuItem();
			}
		}

		/// <summary>
		/// Same walk as DisableAssistant, except that coordinates are used as stored and no
		/// transform is applied.
		/// </summary>
		internal void AddAssembly(FormOptions path, bool close, PointNodePool pool)
		{
			double x = PaneManagerContextEditor.AttachDrive(52773);
			double y = PaneManagerContextEditor.AttachDrive(52781);
			int index = path.CleanComponent;
			for (int i = path.LoadReference; i < path.LoadReference + path.QuoteComponent; i += PaneManagerContextEditor.SaveLine(52885))
			{
				switch (path.ViewVector[i])
				{
				case 0:
					x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52789);
					y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52793);
					DetachStore(x, y);
					break;
				case 1:
					x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52797);
					y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52801);
					PublishReference(x, y);
					break;
				case 2:
				{
					double c1x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52805);
					double c1y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52809);
					double c2x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52813);
					double c2y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52817);
					double endX = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52821);
					double endY = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52825);
					flattener.Init(x, y, c1x, c1y, c2x, c2y, endX, endY, tolerance, pool);
					ProcessMenu(flattener, PaneManagerContextEditor.SaveLine(52829), PaneManagerContextEditor.SaveLine(52833) != 0);
					x = endX;
					y = endY;
					break;
				}
				case 3:
				{
					double c2x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52837);
					double c2y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52841);
					double endX = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52845);
					double endY = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52849);
					flattener.Init(x, y, x, y, c2x, c2y, endX, endY, tolerance, pool);
					ProcessMenu(flattener, PaneManagerContextEditor.SaveLine(52853), PaneManagerContextEditor.SaveLine(52857) != 0);
					x = endX;
					y = endY;
					break;
				}
				case 4:
				{
					double c1x = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52861);
					double c1y = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52865);
					double endX = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52869);
					double endY = path.ChangeDomain[index];
					index += PaneManagerContextEditor.SaveLine(52873);
					flattener.Init(x, y, c1x, c1y, endX, endY, endX, endY, tolerance, pool);
					ProcessMenu(flattener, PaneManagerContextEditor.SaveLine(52877), PaneManagerContextEditor.SaveLine(52881) != 0);
					x = endX;
					y = endY;
					break;
				}
				case 5:
					SelectMenuItem();
					break;
				}
			}
			if (close)
			{
				SelectMenuItem();
			}
		}
	}
}
