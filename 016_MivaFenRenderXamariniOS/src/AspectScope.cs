using System;
using System.Collections.Generic;

using MivaFen.Rendering.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.iOS
{
	// Purpose: extract the path points to a queue giving them in proper sequence and representation

	internal class AspectScope : ConnectionAttribute
	{
        /// <summary>
        /// Units come from this pool and are reused after its CloseBookmark, so entries of
        /// sessionEnabled change value once the pool is rewound and refilled.
        /// </summary>
        private ToolbarResolver sinkCount;

        /// <summary>
        /// Passed unchanged to every XmlFileCollection built for a curve; reset by
        /// BatchBuildBitmap.
        /// </summary>
        private double ignoreCount;

        internal List<StubSerializer> sessionEnabled;    // extracted points

        /// <summary>
        /// Read cursor. BatchBuildBitmap empties the list but leaves this unchanged, so
        /// UpdateConfig has to set it again before reading.
        /// </summary>
        private int versionCount;                    // counts pixels extracted from the queue


        internal AspectScope(double initialX, ToolbarResolver sink)
        {
            sessionEnabled = new List<StubSerializer>();
            ignoreCount = initialX;
            sinkCount = sink;
        }


        /// <summary>
        /// Copies the coordinates of the entry and returns its command; position must be within the
        /// list.
        /// </summary>
        private int DeleteMenu(int position, ref double x, ref double y)
		{
			x = sessionEnabled[position].variableHandle;
			y = sessionEnabled[position].nodeSet;

			return sessionEnabled[position].optionsToken;
		}


		private int ExitDatabase(int position)
		{
			return sessionEnabled[position].optionsToken;
		}


        private int PublishDockingPane(int position)
        {
            return sessionEnabled[position].optionsToken & 0x80;
        }


        internal void BatchBuildBitmap(double initialX)
        {
            sessionEnabled.Clear();
            ignoreCount = initialX;
        }


        /// <summary>
        /// Returns 0 once every stored point has been read, leaving srcX and srcY unchanged.
        /// </summary>
        internal override int DeleteMenu(ref double srcX, ref double srcY)
		{
			if (versionCount >= sessionEnabled.Count)   // after extracting all the points
				return 0;

			return DeleteMenu(versionCount++, ref srcX, ref srcY);
		}


		// Purpose: get the point before the last one

		internal int AllocatePath(ref double srcX, ref double srcY)
		{
			// With fewer than two points it returns 0 and leaves the coordinates unchanged.
			if (sessionEnabled.Count > 1)
				return DeleteMenu(sessionEnabled.Count - 2, ref srcX, ref srcY);
			else
				return 0;
		}


		// Purpose: get the last point

		internal int ChangeVector(ref double srcX, ref double srcY)
		{
			if (sessionEnabled.Count > 0)
				return DeleteMenu(sessionEnabled.Count - 1, ref srcX, ref srcY);
			else
				return 0;
		}


		// Purpose: put a pixel to the queue

		internal void UnregisterDatabase(double x, double y, int command)
		{
			sessionEnabled.Add(sinkCount.GenerateRegistry(x, y, command));
		}


		// Purpose: states that the path move command

		internal void Reduce(double x, double y)
		{
			// Command 1 marks a move and 2 a line; curve points carry whatever ReplaceTreeNode
			// combines.
			this.UnregisterDatabase(x, y, 1);
		}


		// Purpose: states that the path line command

		internal void FindFile(double x, double y)
		{
			this.UnregisterDatabase(x, y, 2);
		}


		#region AbstractPixelSource members

		internal override void UpdateConfig(int preferedWidth)
        {
            versionCount = preferedWidth;
        }

		#endregion


		// Purpose: appends the points produced by the provided curve.

		private void ReplaceTreeNode(XmlFileCollection state, int preferedWidth = 0, bool bFlush = true)
		{
			// Stores each point yielded by the curve until BatchBuildBitmap reports the end. When
			// a point passes AllocatePath, bFlush is set and the queue is not empty, its value
			// becomes 0x02 | command, so the stored command is command with bit 0x02 set.
			double x = 0;
			double y = 0;

			int retVal;

			int command = 0;
            state.PrintWindow();

			while (!NetworkDictionary.BatchBuildBitmap(retVal = state.UpdateConfig(ref x, ref y, ref command)))     // get the next point
			{
				if (NetworkDictionary.AllocatePath(retVal) && bFlush && sessionEnabled.Count > 0)   // at the end of a line
					retVal = 0x02 | command;                // finish the segment

                UnregisterDatabase(x, y, retVal | command);    // put the point to the queue
            }
        }


		// Purpose: closes all unclosed figures

		internal void DeployMenu()
		{
			if (sessionEnabled.Count > 0)
			{
				// The 0x4F close marker is added only when the last stored command passes
				// ExitDatabase; an empty queue gets nothing.
				if (NetworkDictionary.ExitDatabase(ExitDatabase(sessionEnabled.Count - 1)))      // close all the pending subpaths at the end of path
                    UnregisterDatabase(0, 0, 0x4F);
			}
		}


		// Purpose: appends the points of the provided path to the queue using the specified parameters.
		// Params: path - a list of points that describes the outline of the path;
        //     matrix - a transformation matrix of the points;
		//     closed - a boolean value indicating whether the last figure should be closed;
        //     interpolator - a pixel processor used for the curves of the path.

		internal void CloseSolution(GraphicPath path, PdfMatrix matrix, bool closed, ImageLoader interpolator)
		{
			double x1 = 0, y1 = 0,
			   x2, y2, x3, y3, x4, y4;

			// Both cursors start at the path's offsets, so path may describe a slice of larger
			// arrays. Each operator consumes coordinate pairs: move and line one, curve three, the
			// two shortened curves two.
			int iCount = path.PointsStart;     // position within the points array
			int iCommand = path.OperatorsStart;   // position within the commands array

			while (iCommand < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[iCommand])
				{
					case PathOperator.move:
						x1 = path.Points[iCount++];
						y1 = path.Points[iCount++];

						// x1, y1 is kept in device space, because curves start from the current
						// point and do not transform it again.
						matrix.TransformPoint(ref x1, ref y1);
						this.Reduce(x1, y1);

						break;

					case PathOperator.line:
						x1 = path.Points[iCount++];
						y1 = path.Points[iCount++];

						matrix.TransformPoint(ref x1, ref y1);
						FindFile(x1, y1);

						break;

					case PathOperator.curve:
						x2 = path.Points[iCount++];
						y2 = path.Points[iCount++];
						x3 = path.Points[iCount++];
						y3 = path.Points[iCount++];

						x4 = path.Points[iCount++];
						y4 = path.Points[iCount++];

						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						matrix.TransformPoint(ref x4, ref y4);

						XmlFileCollection sa = new XmlFileCollection(x1, y1, x2, y2, x3, y3, x4, y4, this.ignoreCount, interpolator);

						ReplaceTreeNode(sa);

						x1 = x4;
						y1 = y4;

						break;

					// The first control point is the current point: four values are read and (x1,
					// y1) is passed twice.
					case PathOperator.reCurveInitial:
						x3 = path.Points[iCount++];
						y3 = path.Points[iCount++];

						x4 = path.Points[iCount++];
						y4 = path.Points[iCount++];

						matrix.TransformPoint(ref x3, ref y3);
						matrix.TransformPoint(ref x4, ref y4);

						XmlFileCollection sbrp = new XmlFileCollection(x1, y1, x1, y1, x3, y3, x4, y4, this.ignoreCount, interpolator);

						ReplaceTreeNode(sbrp);

						x1 = x4;
						y1 = y4;

						break;

					// The second control point is taken equal to the end point.
					case PathOperator.reCurveFull:
						x2 = path.Points[iCount++];
						y2 = path.Points[iCount++];

						x4 = path.Points[iCount++];
						y4 = path.Points[iCount++];

						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x4, ref y4);

						XmlFileCollection sbg = new XmlFileCollection(x1, y1, x2, y2, x4, y4, x4, y4, this.ignoreCount, interpolator);

						ReplaceTreeNode(sbg);

						x1 = x4;
						y1 = y4;

						break;

					// Closing does not move x1, y1, so a curve right after a close starts from the
					// last point reached.
					case PathOperator.close:
						DeployMenu();

						break;
				}

				iCommand++;
			}

			if (closed)   // subpath is connected: close it
				DeployMenu();
		}


        /// <summary>
        /// Same walk as CloseSolution, but the coordinates are used as given, without a matrix.
        /// </summary>
        internal void QuoteStream(GraphicPath path, bool closed, ImageLoader interpolator)
        {
            double x1 = 0, y1 = 0,
               x2, y2, x3, y3, x4, y4;

            int iCount = path.PointsStart;     // position within the points array
            int iCommand = path.OperatorsStart;   // position within the commands array

            while (iCommand < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[iCommand])
                {
                    case PathOperator.move:
                        x1 = path.Points[iCount++];
                        y1 = path.Points[iCount++];

                        Reduce(x1, y1);

                        break;

                    case PathOperator.line:
                        x1 = path.Points[iCount++];
                        y1 = path.Points[iCount++];

                        FindFile(x1, y1);

                        break;

                    case PathOperator.curve:
                        x2 = path.Points[iCount++];
                        y2 = path.Points[iCount++];
                        x3 = path.Points[iCount++];
                        y3 = path.Points[iCount++];

                        x4 = path.Points[iCount++];
                        y4 = path.Points[iCount++];

                        XmlFileCollection sa = new XmlFileCollection(x1, y1, x2, y2, x3, y3, x4, y4, this.ignoreCount, interpolator);

                        ReplaceTreeNode(sa);

                        x1 = x4;
                        y1 = y4;

                        break;

                    case PathOperator.reCurveInitial:
                        x3 = path.Points[iCount++];
                        y3 = path.Points[iCount++];

                        x4 = path.Points[iCount++];
                        y4 = path.Points[iCount++];

                        XmlFileCollection sbrp = new XmlFileCollection(x1, y1, x1, y1, x3, y3, x4, y4, this.ignoreCount, interpolator);

                        ReplaceTreeNode(sbrp);

                        x1 = x4;
                        y1 = y4;

                        break;

                    case PathOperator.reCurveFull:
                        x2 = path.Points[iCount++];
                        y2 = path.Points[iCount++];

                        x4 = path.Points[iCount++];
                        y4 = path.Points[iCount++];

                        XmlFileCollection sbg = new XmlFileCollection(x1, y1, x2, y2, x4, y4, x4, y4, this.ignoreCount, interpolator);

                        ReplaceTreeNode(sbg);

                        x1 = x4;
                        y1 = y4;

                        break;

                    case PathOperator.close:
                        DeployMenu();

                        break;
                }

                iCommand++;
            }

            if (closed)   // subpath is connected: close it
                DeployMenu();
        }
    }
}
