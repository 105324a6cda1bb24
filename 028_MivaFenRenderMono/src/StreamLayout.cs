/*
 * Records a flattened path as a list of GroupSet points, each holding an x,y pair and a flag word:
 * 1 from Move operators, 2 from Line operators, and other values from curve flattening or closing.
 * GenerateMenu and CloseDevice walk the operators of a GraphicPath. They add straight points
 * directly and expand each Bézier into a TreeNodeSet, which UnregisterPlugin drains into the list.
 * Readers pull points in order through the DeployPane cursor, which DetachActivity repositions, or
 * peek at the last two entries.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
   internal class StreamLayout : DiskQueue
	{
		/// <summary>
		/// Points are stored in path order; CopyDomain empties the list for reuse.
		/// </summary>
		internal List<GroupSet> addressInstance = new List<GroupSet>();

		/// <summary>
		/// Read cursor for DeployPane, holding the index of the next entry to hand out.
		/// </summary>
		int rootQuery;

		/// <summary>
		/// Returns 0 once every entry has been read. Otherwise it writes the next entry's
		/// coordinates, advances the cursor and returns that entry's flags.
		/// </summary>
		internal override int DeployPane(ref double propStoreAvailable, ref double handlerEnabled)
		{
			if (rootQuery >= addressInstance.Count)
				return 0;

			return DeployPane(rootQuery++, ref propStoreAvailable, ref handlerEnabled);
		}

		internal override void DetachActivity(int propStoreAvailable)
		{
			rootQuery = propStoreAvailable;
		}

		private int DeployPane(int propStoreAvailable, ref double handlerEnabled, ref double logDisposed)
		{
			handlerEnabled = addressInstance[propStoreAvailable].handlerEnabled;
			logDisposed = addressInstance[propStoreAvailable].logDisposed;
			return addressInstance[propStoreAvailable].propStoreAvailable;
		}

		internal StreamLayout(double propStoreAvailable, TeltanexSet handlerEnabled)
		{
			// lastReason is passed to every TreeNodeSet built from a curve, and timerInitialized
			// supplies the GroupSet instances stored in the list.
			this.lastReason = propStoreAvailable;
			this.timerInitialized = handlerEnabled;
		}


		private int RegisterWindow(int propStoreAvailable)
		{
			return addressInstance[propStoreAvailable].propStoreAvailable;
		}

		private int ExitTemplate(int propStoreAvailable)
		{
			return addressInstance[propStoreAvailable].propStoreAvailable & 0x80;
		}

		/// <summary>
		/// Clears the points and sets the value later handed to each TreeNodeSet. The read cursor
		/// is left where it was, so reading again from the start needs DetachActivity.
		/// </summary>
		internal void CopyDomain(double propStoreAvailable)
		{
			addressInstance.Clear();
			this.lastReason = propStoreAvailable;
		}

		/// <summary>
		/// Copies the second-to-last point into the refs and returns its flags. With fewer than two
		/// points it returns 0 and leaves the refs untouched.
		/// </summary>
		internal int AttachResource(ref double propStoreAvailable, ref double handlerEnabled)
		{
			if (addressInstance.Count > 1)
				return DeployPane((int)addressInstance.Count - 2, ref propStoreAvailable, ref handlerEnabled);
			return 0;
		}
		/// <summary>
		/// Same as above for the last point, needing at least one entry.
		/// </summary>
		internal int RegisterXmlFile(ref double propStoreAvailable, ref double handlerEnabled)
		{
			if (addressInstance.Count > 0)
				return DeployPane(addressInstance.Count - 1, ref propStoreAvailable, ref handlerEnabled);
			return 0;
		}

		private TeltanexSet timerInitialized;
		private double lastReason;

		internal void TestXmlFile(double propStoreAvailable, double handlerEnabled, int logDisposed)
		{
			// Every new point is created through timerInitialized.TestPartition rather than a
			// direct GroupSet constructor.
			addressInstance.Add(timerInitialized.TestPartition(propStoreAvailable, handlerEnabled, logDisposed));
		}

		internal void CloseProject(double propStoreAvailable, double handlerEnabled)
		{
			this.TestXmlFile(propStoreAvailable, handlerEnabled, 1);
		}

		internal void ReduceSelection(double propStoreAvailable, double handlerEnabled)
		{
			this.TestXmlFile(propStoreAvailable, handlerEnabled, 2);
		}

		/// <summary>
		/// Resets the curve set with DetachAction, then takes points from it until
		/// LineAttribute.CopyDomain accepts the returned flags; that ending point is not added.
		/// depth comes back with each point and is ORed into its flags.
		/// </summary>
		private void UnregisterPlugin(TreeNodeSet propStoreAvailable,int handlerEnabled=0, bool logDisposed=true)
		{
			double x = 0;
			double y = 0;

			int flags;
            int depth = 0;

			propStoreAvailable.DetachAction();
			while (!LineAttribute.CopyDomain(flags = propStoreAvailable.DetachActivity(ref x, ref y, ref depth)))
			{
				// If the list already holds points and LineAttribute.AttachResource accepts the
				// flags, the point is stored with flag 2, the value ReduceSelection uses. On an
				// empty list the original flags stay.
				if (LineAttribute.AttachResource(flags) && logDisposed)
				{
					if (addressInstance.Count > 0)
						flags = 2 | depth;
				}
				TestXmlFile(x, y, flags|depth);
			}
		}

		internal void ChangeIcon()
		{
			// Appends an entry at (0,0) with flags 79, but only when the last point's flags pass
			// LineAttribute.RegisterWindow. On an empty list nothing is added.
			if (addressInstance.Count > 0)
			{
				if (LineAttribute.RegisterWindow(RegisterWindow(addressInstance.Count - 1)))
					TestXmlFile(0, 0, 79);
			}
		}

		/// <summary>
		/// Each operator consumes its own number of doubles from Points: 2 for Move and Line, 6 for
		/// Bezier, and 4 for BezierV and BezierY. Every point is mapped through the handlerEnabled
		/// matrix before it is stored.
		/// </summary>
		internal void GenerateMenu(MivaFen.Rendering.Core.GraphicPath propStoreAvailable, MivaFen.Graphics.PdfMatrix handlerEnabled, bool logDisposed, PackageFactory colorHandle)
		{
			double firstX = 0;
			double firstY = 0;

			double x, y;
			double x2, y2;
			double x3, y3;

			// firstX and firstY hold the current point in device space. Each curve starts from it
			// and leaves it at the curve's end point.
			var pointsIndex = propStoreAvailable.PointsStart;
			var ops = propStoreAvailable.OperatorsStart;

			while (ops < propStoreAvailable.OperatorsStart + propStoreAvailable.OperatorsCount)
			{
				switch (propStoreAvailable.Operators[ops])
				{
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Move):
						{
							firstX = propStoreAvailable.Points[pointsIndex++];
							firstY = propStoreAvailable.Points[pointsIndex++];

							handlerEnabled.TransformPoint(ref firstX, ref firstY);

							this.CloseProject(firstX, firstY);

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Line):
						{
							firstX = propStoreAvailable.Points[pointsIndex++];
							firstY = propStoreAvailable.Points[pointsIndex++];

							handlerEnabled.TransformPoint(ref firstX, ref firstY);

							this.ReduceSelection(firstX, firstY);

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Bezier):
						{
							x = propStoreAvailable.Points[pointsIndex++];
							y = propStoreAvailable.Points[pointsIndex++];
							x2 = propStoreAvailable.Points[pointsIndex++];
							y2 = propStoreAvailable.Points[pointsIndex++];
							x3 = propStoreAvailable.Points[pointsIndex++];
							y3 = propStoreAvailable.Points[pointsIndex++];

							handlerEnabled.TransformPoint(ref x, ref y);
							handlerEnabled.TransformPoint(ref x2, ref y2);
							handlerEnabled.TransformPoint(ref x3, ref y3);

							var set = new TreeNodeSet(firstX, firstY, x, y, x2, y2, x3, y3, lastReason, colorHandle);

							this.UnregisterPlugin(set);

							firstX = x3;
							firstY = y3;

						} break;
					// BezierV reuses the current point as the first control point.
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.BezierV):
						{
							x2 = propStoreAvailable.Points[pointsIndex++];
							y2 = propStoreAvailable.Points[pointsIndex++];
							x3 = propStoreAvailable.Points[pointsIndex++];
							y3 = propStoreAvailable.Points[pointsIndex++];

							handlerEnabled.TransformPoint(ref x2, ref y2);
							handlerEnabled.TransformPoint(ref x3, ref y3);

							var tset = new TreeNodeSet(firstX, firstY, firstX, firstY, x2, y2, x3, y3, lastReason, colorHandle);

							this.UnregisterPlugin(tset);

							firstX = x3;
							firstY = y3;

						} break;
					// BezierY repeats the end point as the second control point.
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.BezierY):
						{
							x = propStoreAvailable.Points[pointsIndex++];
							y = propStoreAvailable.Points[pointsIndex++];
							x3 = propStoreAvailable.Points[pointsIndex++];
							y3 = propStoreAvailable.Points[pointsIndex++];

							handlerEnabled.TransformPoint(ref x, ref y);
							handlerEnabled.TransformPoint(ref x3, ref y3);

							var tset = new TreeNodeSet(firstX, firstY, x, y, x3, y3, x3, y3, lastReason, colorHandle);

							this.UnregisterPlugin(tset);

							firstX = x3;
							firstY = y3;

						} break;
					// Close adds the closing entry through ChangeIcon, which may skip it depending
					// on the flag test there.
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Close):
						{
							this.ChangeIcon();

						} break;
				}

				ops++;
			}

			// When logDisposed is set, the path gets a final ChangeIcon after the last operator
			// even without a Close.
			if (logDisposed)
				this.ChangeIcon();
		}

		/// <summary>
		/// Same walk as GenerateMenu, except points are used as given with no matrix transform, and
		/// the bool is the second parameter.
		/// </summary>
		internal void CloseDevice(MivaFen.Rendering.Core.GraphicPath propStoreAvailable, bool handlerEnabled, PackageFactory logDisposed)
		{
			double firstX = 0;
			double firstY = 0;

			double x, y;
			double x2, y2;
			double x3, y3;

			var pointsIndex = propStoreAvailable.PointsStart;
			var ops = propStoreAvailable.OperatorsStart;

			while (ops < propStoreAvailable.OperatorsStart + propStoreAvailable.OperatorsCount)
			{
				switch (propStoreAvailable.Operators[ops])
				{
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Move):
						{
							firstX = propStoreAvailable.Points[pointsIndex++];
							firstY = propStoreAvailable.Points[pointsIndex++];

							this.CloseProject(firstX, firstY);

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Line):
						{
							firstX = propStoreAvailable.Points[pointsIndex++];
							firstY = propStoreAvailable.Points[pointsIndex++];

							this.ReduceSelection(firstX, firstY);

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Bezier):
						{
							x = propStoreAvailable.Points[pointsIndex++];
							y = propStoreAvailable.Points[pointsIndex++];
							x2 = propStoreAvailable.Points[pointsIndex++];
							y2 = propStoreAvailable.Points[pointsIndex++];
							x3 = propStoreAvailable.Points[pointsIndex++];
							y3 = propStoreAvailable.Points[pointsIndex++];

							var set = new TreeNodeSet(firstX, firstY, x, y, x2, y2, x3, y3, lastReason, logDisposed);

							this.UnregisterPlugin(set);

							firstX = x3;
							firstY = y3;

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.BezierV):
						{
							x2 = propStoreAvailable.Points[pointsIndex++];
							y2 = propStoreAvailable.Points[pointsIndex++];
							x3 = propStoreAvailable.Points[pointsIndex++];
							y3 = propStoreAvailable.Points[pointsIndex++];

							var tset = new TreeNodeSet(firstX, firstY, firstX, firstY, x2, y2, x3, y3, lastReason, logDisposed);

							this.UnregisterPlugin(tset);

							firstX = x3;
							firstY = y3;

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.BezierY):
						{
							x = propStoreAvailable.Points[pointsIndex++];
							y = propStoreAvailable.Points[pointsIndex++];
							x3 = propStoreAvailable.Points[pointsIndex++];
							y3 = propStoreAvailable.Points[pointsIndex++];
							var tset = new TreeNodeSet(firstX, firstY, x, y, x3, y3, x3, y3, lastReason, logDisposed);

							this.UnregisterPlugin(tset);

							firstX = x3;
							firstY = y3;

						} break;
					case ((byte)MivaFen.Rendering.Core.GraphicPath.PathOp.Close):
						{
							this.ChangeIcon();
						} break;
				}

				ops++;
			}

			if (handlerEnabled)
				this.ChangeIcon();
		}
	}
}
