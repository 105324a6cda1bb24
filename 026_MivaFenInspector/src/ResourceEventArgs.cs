/*
 * Static helpers over ProjectLayout, a six-number record. HideSolution reads six numbers from a
 * QueueOptions to build one. AddProcess and BuildDomain test its first four numbers. OrderPackage
 * rewrites a caller's double array in place, either by reordering entries and running two
 * ClearDomain calls, or by replacing four entries with the extremes of four OutlineStack points.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
	internal class ResourceEventArgs
	{
		#region Constructors
		public ResourceEventArgs()
		{
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Square root of |SplitBookmark·ReplaceConnection − Join·ToggleResource|, the absolute 2×2
		/// determinant. For example, 2, 3, 1 and 0 give √|6−0| ≈ 2.449, and 4, 4, 0 and 0 give 4.
		/// </summary>
		internal static double AddProcess(ProjectLayout firstContainer)
		{
			return System.Math.Sqrt(System.Math.Abs(firstContainer.SplitBookmark * firstContainer.ReplaceConnection - firstContainer.Join * firstContainer.ToggleResource));
		}

		/// <summary>
		/// When |Join| and |ToggleResource| are both below their thresholds, the result is a fixed
		/// flag. Otherwise, if |SplitBookmark| is small, the result is whether |ReplaceConnection|
		/// is small too; if not, a second fixed flag is returned.
		/// </summary>
		internal static bool BuildDomain(ProjectLayout firstContainer)
		{
			return (System.Math.Abs(firstContainer.Join) < PaneScopeAspectDesigner.ReduceAspect(1398181) && System.Math.Abs(firstContainer.ToggleResource) < PaneScopeAspectDesigner.ReduceAspect(1398189)) ? PaneScopeAspectDesigner.HideSolution(1398217) != 0 : (System.Math.Abs(firstContainer.SplitBookmark) < PaneScopeAspectDesigner.ReduceAspect(1398197) ? System.Math.Abs(firstContainer.ReplaceConnection) < PaneScopeAspectDesigner.ReduceAspect(1398205) : PaneScopeAspectDesigner.HideSolution(1398213) != 0);
		}

		/// <summary>
		/// The six numbers are passed to the ProjectLayout constructor in the order they are read.
		/// </summary>
		internal static ProjectLayout HideSolution(QueueOptions firstContainer)
		{
			double launchCanvas = firstContainer.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1398221));
			double checkProcess = firstContainer.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1398225));
			double updateCaption = firstContainer.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1398229));
			double displayIssue = firstContainer.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1398233));
			double dataDisposed = firstContainer.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1398237));
			double uriAvailable = firstContainer.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1398241));

			return new ProjectLayout(launchCanvas, checkProcess, updateCaption, displayIssue, dataDisposed, uriAvailable);
		}

		/// <summary>
		/// Works on activeAddress in place, so the caller sees the results in its own array, which
		/// must be long enough for every index used here.
		/// </summary>
		internal static void OrderPackage(ProjectLayout firstContainer, double[] activeAddress)
		{
			// If |Join| is small, the test is whether |ToggleResource| is also small; otherwise a
			// fixed flag decides.
			if ((System.Math.Abs(firstContainer.Join) < PaneScopeAspectDesigner.ReduceAspect(1398245)) ? System.Math.Abs(firstContainer.ToggleResource) < PaneScopeAspectDesigner.ReduceAspect(1398253) : PaneScopeAspectDesigner.HideSolution(1398261) != 0)
			{
				// A negative-side test on SplitBookmark moves entries through a temporary, in the
				// pattern of a swap; ReplaceConnection gets the same treatment below.
				if (firstContainer.SplitBookmark < PaneScopeAspectDesigner.ReduceAspect(1398265))
				{
					double webHandler = activeAddress[PaneScopeAspectDesigner.HideSolution(1398273)];
					activeAddress[PaneScopeAspectDesigner.HideSolution(1398277)] = activeAddress[PaneScopeAspectDesigner.HideSolution(1398281)];
					activeAddress[PaneScopeAspectDesigner.HideSolution(1398285)] = webHandler;
				}

				if (firstContainer.ReplaceConnection < PaneScopeAspectDesigner.ReduceAspect(1398289))
				{
					double launchModeService = activeAddress[PaneScopeAspectDesigner.HideSolution(1398297)];
					activeAddress[PaneScopeAspectDesigner.HideSolution(1398301)] = activeAddress[PaneScopeAspectDesigner.HideSolution(1398305)];
					activeAddress[PaneScopeAspectDesigner.HideSolution(1398309)] = launchModeService;
				}

				// Each ClearDomain call takes two entries and writes its two out results straight
				// back into the array.
				firstContainer.ClearDomain(activeAddress[PaneScopeAspectDesigner.HideSolution(1398313)], activeAddress[PaneScopeAspectDesigner.HideSolution(1398317)], out activeAddress[PaneScopeAspectDesigner.HideSolution(1398321)], out activeAddress[PaneScopeAspectDesigner.HideSolution(1398325)]);
				firstContainer.ClearDomain(activeAddress[PaneScopeAspectDesigner.HideSolution(1398329)], activeAddress[PaneScopeAspectDesigner.HideSolution(1398333)], out activeAddress[PaneScopeAspectDesigner.HideSolution(1398337)], out activeAddress[PaneScopeAspectDesigner.HideSolution(1398341)]);
			}
			else
			{
				// Four OutlineStack points are built from pairs of entries and handed to
				// CopyConfig before their fields are read.
				OutlineStack[] formatProvider = new OutlineStack[PaneScopeAspectDesigner.HideSolution(1398345)];
				formatProvider[PaneScopeAspectDesigner.HideSolution(1398349)] = new OutlineStack(activeAddress[PaneScopeAspectDesigner.HideSolution(1398353)], activeAddress[PaneScopeAspectDesigner.HideSolution(1398357)]);
				formatProvider[PaneScopeAspectDesigner.HideSolution(1398361)] = new OutlineStack(activeAddress[PaneScopeAspectDesigner.HideSolution(1398365)], activeAddress[PaneScopeAspectDesigner.HideSolution(1398369)]);
				formatProvider[PaneScopeAspectDesigner.HideSolution(1398373)] = new OutlineStack(activeAddress[PaneScopeAspectDesigner.HideSolution(1398377)], activeAddress[PaneScopeAspectDesigner.HideSolution(1398381)]);
				formatProvider[PaneScopeAspectDesigner.HideSolution(1398385)] = new OutlineStack(activeAddress[PaneScopeAspectDesigner.HideSolution(1398389)], activeAddress[PaneScopeAspectDesigner.HideSolution(1398393)]);

				firstContainer.CopyConfig(formatProvider);

				// The four entries get the minimum and maximum of the points' HideSolution and
				// OrderPackage fields. For example, points (1,5), (3,2), (0,4) and (2,6) give 0,
				// 2, 3 and 6.
				activeAddress[PaneScopeAspectDesigner.HideSolution(1398397)] = System.Math.Min(System.Math.Min(formatProvider[PaneScopeAspectDesigner.HideSolution(1398401)].HideSolution, formatProvider[PaneScopeAspectDesigner.HideSolution(1398405)].HideSolution), System.Math.Min(formatProvider[PaneScopeAspectDesigner.HideSolution(1398409)].HideSolution, formatProvider[PaneScopeAspectDesigner.HideSolution(1398413)].HideSolution));
				activeAddress[PaneScopeAspectDesigner.HideSolution(1398417)] = System.Math.Min(System.Math.Min(formatProvider[PaneScopeAspectDesigner.HideSolution(1398421)].OrderPackage, formatProvider[PaneScopeAspectDesigner.HideSolution(1398425)].OrderPackage), System.Math.Min(formatProvider[PaneScopeAspectDesigner.HideSolution(1398429)].OrderPackage, formatProvider[PaneScopeAspectDesigner.HideSolution(1398433)].OrderPackage));
				activeAddress[PaneScopeAspectDesigner.HideSolution(1398437)] = System.Math.Max(System.Math.Max(formatProvider[PaneScopeAspectDesigner.HideSolution(1398441)].HideSolution, formatProvider[PaneScopeAspectDesigner.HideSolution(1398445)].HideSolution), System.Math.Max(formatProvider[PaneScopeAspectDesigner.HideSolution(1398449)].HideSolution, formatProvider[PaneScopeAspectDesigner.HideSolution(1398453)].HideSolution));
				activeAddress[PaneScopeAspectDesigner.HideSolution(1398457)] = System.Math.Max(System.Math.Max(formatProvider[PaneScopeAspectDesigner.HideSolution(1398461)].OrderPackage, formatProvider[PaneScopeAspectDesigner.HideSolution(1398465)].OrderPackage), System.Math.Max(formatProvider[PaneScopeAspectDesigner.HideSolution(1398469)].OrderPackage, formatProvider[PaneScopeAspectDesigner.HideSolution(1398473)].OrderPackage));
			}


		}
		#endregion Methods
	}
}
