/*
 * Writes drawing instructions to a caller's Stream and computes the plane geometry behind them:
 * rotating a point about a pivot, clipping a polygon to an axis-aligned box, and splitting
 * elliptical arcs into cubic Bézier segments. Most writers pass numbers through
 * LineCollection.UpdateSelection, then pass text looked up by number in
 * TreeNodeService.ClearVector through LineCollection.ClearVector. Shape writers compute outline
 * and control points on the unrotated box and rotate each one about the box corner with
 * OrderNetwork. They then emit the points through JoinFile, FindRegistry, UncheckStore and
 * ConnectDomain. Nothing is stored between calls; the stream is the only shared state, so call
 * order fixes output order.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// The class has no fields, so every call depends only on its arguments and on the stream it is
	/// given.
	/// </summary>
	class DockingPaneEditor
	{
        
        /// <summary>
        /// Rotates the point (messageCount, cancelID) about the pivot (activeOptions, parentFilter)
        /// by versionPosition degrees and returns the result in pathSet and namesInstance. It turns
        /// the offset into polar form, taking the Y difference as pivot minus point, adds the
        /// angle, and converts back by subtracting the sine term, so angles run opposite to the
        /// usual Y-up direction. Example: pivot (0,0), point (1,0) and 90 degrees give (0,-1). A
        /// point on the pivot has radius 0 and comes back unchanged.
        /// </summary>
        internal static void OrderNetwork(double activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, out double pathSet, out double namesInstance)
        {
            pathSet = messageCount;
            namesInstance = cancelID;
            // Distance of the point from the pivot; the rotation keeps this radius.
            double vectorLevel = Math.Sqrt((messageCount - activeOptions) * (messageCount - activeOptions) +
                (cancelID - parentFilter) * (cancelID - parentFilter));
            // Angle of the offset in degrees, with the Y difference reversed to match the
            // subtraction of the sine term when converting back.
            double externalGravity = Math.Atan2(parentFilter - cancelID, messageCount - activeOptions) * 180 / Math.PI;
            externalGravity += versionPosition;
            // The angle is kept in degrees up to here so the caller's rotation can be added
            // directly, then it is turned back into radians for Cos and Sin.
            pathSet = activeOptions + vectorLevel * Math.Cos(externalGravity * Math.PI / 180);
            namesInstance = parentFilter - vectorLevel * Math.Sin(externalGravity * Math.PI / 180);
        }
        
        /// <summary>
        /// Hands the six values to the Graphics.PdfMatrix constructor and returns what that
        /// matrix's FindPane yields.
        /// </summary>
        internal static double ClearVector(double[] activeOptions)
        {
            Graphics.PdfMatrix vectorLevel = new Graphics.PdfMatrix(activeOptions);
            return vectorLevel.FindPane();
        }
        
        /// <summary>
        /// Builds a six-value array for a quarter-turn case. The first four values are the 2×2 part
        /// (identity, or a quarter, half or three-quarter turn), and the last two are a translation
        /// taken from activeOptions. Any parentFilter other than 0, 90, 180 or 270 returns null.
        /// Cases 90, 180 and 270 read activeOptions[2] or [3], so the array needs four entries;
        /// case 0 reads only the first two.
        /// </summary>
        internal static double[] UpdateSelection(double[] activeOptions, int parentFilter)
        {
            double[] rawSelection = null;
            switch (parentFilter)
            {
                case 0:
                    // Example: activeOptions {10, 20, 110, 220} gives {1, 0, 0, 1, -10, -20}, a
                    // pure shift by minus the first two values.
                    rawSelection = new double[] { 1, 0, 0, 1, -activeOptions[0], -activeOptions[1] };
                    break;
                case 90:
                    rawSelection = new double[] { 0, 1, -1, 0, activeOptions[3], -activeOptions[0] };
                    break;
                case 180:
                    rawSelection = new double[] { -1, 0, 0, -1, activeOptions[2], activeOptions[3] };
                    break;
                case 270:
                    rawSelection = new double[] { 0, -1, 1, 0, -activeOptions[1], activeOptions[2] };
                    break;
            }

            return rawSelection;
        }

        /// <summary>
        /// Returns true when every point passes activeOptions.IsPointInRectangle, and true for an
        /// empty array. After the first failing point, the &amp;&amp; short-circuit skips further
        /// IsPointInRectangle calls, although the loop still runs to the end.
        /// </summary>
        internal static bool IncreaseDevice(Graphics.PdfStandardRectangle activeOptions, Graphics.PdfPoint[] parentFilter)
        {
            bool bound = true;

            for (int i = 0; i < parentFilter.Length; i++)
            {
                bound = bound && activeOptions.IsPointInRectangle(parentFilter[i]);
            }

            return bound;
        }
        
        /// <summary>
        /// Returns true when the rectangle's own CheckNode returns a non-empty array for these
        /// points.
        /// </summary>
        internal static bool CheckNode(Graphics.PdfStandardRectangle activeOptions, Graphics.PdfPoint[] parentFilter)
        {
            return activeOptions.CheckNode(parentFilter).Length != 0;
        }

        /// <summary>
        /// Clips the closed polygon parentFilter to the axis-aligned box spanned by
        /// activeOptions[0] (lower X and Y bounds) and activeOptions[1] (upper bounds), one box
        /// side per pass, in the Sutherland–Hodgman manner. Each pass builds a new list, so the
        /// input array is left as it is. An empty polygon yields an empty result, and activeOptions
        /// needs at least two points.
        /// </summary>
        internal static Graphics.PdfPoint[] OrderMenuItem(Graphics.PdfPoint[] activeOptions, Graphics.PdfPoint[] parentFilter)
        {
            // The passes run upper Y, upper X, lower Y, then lower X, and each pass works on the
            // previous pass's output.
            var result = BuildAspect(activeOptions[1].Y, new System.Collections.Generic.List<Graphics.PdfPoint>(parentFilter));
            result = CheckVector(activeOptions[1].X, result);
            result = NavigateGroup(activeOptions[0].Y, result);
            result = FindPane(activeOptions[0].X, result);

            return result.ToArray();
        }

        /// <summary>
        /// Keeps the part of the closed polygon with Y at or below activeOptions. A vertex on or
        /// below the limit is kept. An edge that strictly crosses the limit adds its crossing point
        /// right after the current vertex, so the output keeps the polygon's vertex order.
        /// </summary>
        static System.Collections.Generic.List<Graphics.PdfPoint> BuildAspect(double activeOptions, System.Collections.Generic.List<Graphics.PdfPoint> parentFilter)
        {
            var result = new System.Collections.Generic.List<Graphics.PdfPoint>();

            for (int i = 0; i < parentFilter.Count; i++)
            {
                var current = parentFilter[i];
                // The last vertex pairs with the first, so the closing edge is tested too.
                var next = (i == parentFilter.Count - 1) ? parentFilter[0] : parentFilter[i + 1];
                if (current.Y <= activeOptions) result.Add(current);
                // Both comparisons are strict, so an edge that only touches the limit adds no
                // crossing; its endpoint on the limit is kept when it becomes the current vertex.
                if ((current.Y < activeOptions && next.Y > activeOptions) || (current.Y > activeOptions && next.Y < activeOptions))
                {
                    // A vertical edge has no finite slope, so its crossing is built directly
                    // instead of through InsertXmlFile, which would divide by zero.
                    if (current.X == next.X)
                    {
                        result.Add(new Graphics.PdfPoint(current.X, activeOptions));
                    }
                    else
                    {
                        // Example: limit 5 and edge (0,0)→(10,10) give slope 1 and intercept 0, so
                        // the crossing X is (5 − 0) / 1 = 5 and (5,5) is added. The slope cannot
                        // be zero here because the two endpoints' Y values differ.
                        var point = DisableComponent(activeOptions, current, next);
                        result.Add(point);
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// Same clip as BuildAspect but on X: keeps vertices with X at or below activeOptions and
        /// adds the crossings of the line X = activeOptions.
        /// </summary>
        static System.Collections.Generic.List<Graphics.PdfPoint> CheckVector(double activeOptions, System.Collections.Generic.List<Graphics.PdfPoint> parentFilter)
        {
            var result = new System.Collections.Generic.List<Graphics.PdfPoint>();

            for (int i = 0; i < parentFilter.Count; i++)
            {
                var current = parentFilter[i];
                var next = (i == parentFilter.Count - 1) ? parentFilter[0] : parentFilter[i + 1];
                if (current.X <= activeOptions) result.Add(current);
                if ((current.X < activeOptions && next.X > activeOptions) || (current.X > activeOptions && next.X < activeOptions))
                {
                    // A horizontal edge crosses at its own Y, so the point is built directly.
                    if (current.Y == next.Y)
                    {
                        result.Add(new Graphics.PdfPoint(activeOptions, current.Y));
                    }
                    else
                    {
                        // A strict crossing in X means the endpoints' X values differ, so the
                        // slope from InsertXmlFile is finite.
                        var point = RebuildSolution(activeOptions, current, next);
                        result.Add(point);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counterpart of BuildAspect for the lower bound: keeps vertices with Y at or above
        /// activeOptions and adds the crossings of Y = activeOptions.
        /// </summary>
        static System.Collections.Generic.List<Graphics.PdfPoint> NavigateGroup(double activeOptions, System.Collections.Generic.List<Graphics.PdfPoint> parentFilter)
        {
            var result = new System.Collections.Generic.List<Graphics.PdfPoint>();

            for (int i = 0; i < parentFilter.Count; i++)
            {
                var current = parentFilter[i];
                var next = (i == parentFilter.Count - 1) ? parentFilter[0] : parentFilter[i + 1];
                if (current.Y >= activeOptions) result.Add(current);
                if ((current.Y > activeOptions && next.Y < activeOptions) || (current.Y < activeOptions && next.Y > activeOptions))
                {
                    if (current.X == next.X)
                    {
                        result.Add(new Graphics.PdfPoint(current.X, activeOptions));
                    }
                    else
                    {
                        var point = DisableComponent(activeOptions, current, next);
                        result.Add(point);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counterpart of CheckVector for the lower bound: keeps vertices with X at or above
        /// activeOptions and adds the crossings of X = activeOptions.
        /// </summary>
        static System.Collections.Generic.List<Graphics.PdfPoint> FindPane(double activeOptions, System.Collections.Generic.List<Graphics.PdfPoint> parentFilter)
        {
            var result = new System.Collections.Generic.List<Graphics.PdfPoint>();

            for (int i = 0; i < parentFilter.Count; i++)
            {
                var current = parentFilter[i];
                var next = (i == parentFilter.Count - 1) ? parentFilter[0] : parentFilter[i + 1];
                if (current.X >= activeOptions) result.Add(current);
                if ((current.X < activeOptions && next.X > activeOptions) || (current.X > activeOptions && next.X < activeOptions))
                {
                    if (current.Y == next.Y)
                    {
                        result.Add(new Graphics.PdfPoint(activeOptions, current.Y));
                    }
                    else
                    {
                        var point = RebuildSolution(activeOptions, current, next);
                        result.Add(point);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Finds the point on the line through parentFilter and messageCount at X = activeOptions,
        /// using y = m·x + b from InsertXmlFile. Example: the line through (1,3) and (3,7) has m 2
        /// and b 1, so X 2 gives (2,5).
        /// </summary>
        static Graphics.PdfPoint RebuildSolution(double activeOptions, Graphics.PdfPoint parentFilter, Graphics.PdfPoint messageCount)
        {
            double eventConnection, deadlockProtection;
            InsertXmlFile(parentFilter, messageCount, out eventConnection, out deadlockProtection);

            return new Graphics.PdfPoint()
            {
                X = activeOptions,
                Y = eventConnection * activeOptions + deadlockProtection
            };
        }

        /// <summary>
        /// Finds the point on the line through the two points at Y = activeOptions by solving x =
        /// (y − b) / m. Callers reach it only for edges that cross the limit and are not vertical,
        /// so m is finite and non-zero.
        /// </summary>
        static Graphics.PdfPoint DisableComponent(double activeOptions, Graphics.PdfPoint parentFilter, Graphics.PdfPoint messageCount)
        {
            double eventConnection, deadlockProtection;
            InsertXmlFile(parentFilter, messageCount, out eventConnection, out deadlockProtection);

            return new Graphics.PdfPoint()
            {
                X = (activeOptions - deadlockProtection) / eventConnection,
                Y = activeOptions
            };
        }

        /// <summary>
        /// Returns the slope and Y-intercept of the line through the two points in messageCount and
        /// cancelID. The intercept uses the cross-multiplied form (y1·x2 − y2·x1) / (x2 − x1); for
        /// (1,3) and (3,7) that is (9 − 7) / 2 = 1. Equal X values make both divisions divide by
        /// zero.
        /// </summary>
        static void InsertXmlFile(Graphics.PdfPoint activeOptions, Graphics.PdfPoint parentFilter, out double messageCount, out double cancelID)
        {
            messageCount = (parentFilter.Y - activeOptions.Y) / (parentFilter.X - activeOptions.X);
            cancelID = (activeOptions.Y * parentFilter.X - parentFilter.Y * activeOptions.X) / (parentFilter.X - activeOptions.X);
        }
        
        /// <summary>
        /// Splits an elliptical arc into cubic Bézier segments and returns their points as one flat
        /// array. The ellipse fills the box at (activeOptions, parentFilter) with width
        /// messageCount and height cancelID. The arc starts at versionPosition degrees and sweeps
        /// pathSet degrees. Each segment takes eight values (start point, two control points, end
        /// point), and each start equals the previous segment's end.
        /// </summary>
        internal static double[] PrintXmlFile(double activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet)
        {
            double updateItemAdvancedAlignment;
            int dynamicRailHeight;

            // A sweep of up to 90 degrees stays one segment. Larger sweeps are cut into equal
            // parts of at most 90 degrees; for example, 200 gives Ceiling(200/90) = 3 segments of
            // about 66.67 degrees each.
            if (Math.Abs(pathSet) <= 90)
            {
                updateItemAdvancedAlignment = pathSet;
                dynamicRailHeight = 1;
            }
            else
            {
                dynamicRailHeight = (int)(Math.Ceiling(Math.Abs(pathSet) / 90));
                updateItemAdvancedAlignment = pathSet / dynamicRailHeight;
            }

            // Eight values per segment, so 3 segments give 24 values.
            double[] points = new double[dynamicRailHeight * 8];
            // Semi-axes of the ellipse: half the box width and half the box height.
            double mergeCell = messageCount / 2;
            double hideVertical = cancelID / 2;

            double measureProtocol = (updateItemAdvancedAlignment * Math.PI) / 360;
            // Control-arm length as a fraction of the radius: 4/3·(1 − cos φ)/sin φ, where φ is
            // half the segment angle, which equals 4/3·tan of a quarter of that angle. For 90
            // degrees it is about 0.5523. Abs keeps it positive, and the sign of the sweep is
            // handled by the branch below.
            double buildMarker = Math.Abs(1.3333333333333333 * (1 - Math.Cos(measureProtocol)) / Math.Sin(measureProtocol));

            for (int i = 0; i < dynamicRailHeight; ++i)
            {
                // Ellipse centre; it does not depend on i.
                double urlEnabled = activeOptions + messageCount / 2;
                double userDataHeader = parentFilter + cancelID / 2;
                // Start and end angles of segment i, in radians.
                double quickLaunchBar = (versionPosition + i * updateItemAdvancedAlignment) * Math.PI / 180;
                double timeEvent = (versionPosition + (i + 1) * updateItemAdvancedAlignment) * Math.PI / 180;
                double expectedMemory = Math.Cos(quickLaunchBar);
                double networkSelectMessage = Math.Cos(timeEvent);
                double optionalParameters = Math.Sin(quickLaunchBar);
                double queuedEvent = Math.Sin(timeEvent);

                // A positive sweep places the control points along increasing angle. Example: box
                // (0,0) of size 2×2, start 0 and sweep 90 give start (2,1), controls (2, 0.4477)
                // and (1.5523, 0), and end (1,0). Y uses minus the sine, so increasing angles move
                // toward smaller Y.
                if (updateItemAdvancedAlignment > 0)
                {
                    points[8 * i] = urlEnabled + mergeCell * expectedMemory;
                    points[8 * i + 1] = userDataHeader - hideVertical * optionalParameters;
                    points[8 * i + 2] = urlEnabled + mergeCell * (expectedMemory - buildMarker * optionalParameters);
                    points[8 * i + 3] = userDataHeader - hideVertical * (optionalParameters + buildMarker * expectedMemory);
                    points[8 * i + 4] = urlEnabled + mergeCell * (networkSelectMessage + buildMarker * queuedEvent);
                    points[8 * i + 5] = userDataHeader - hideVertical * (queuedEvent - buildMarker * networkSelectMessage);
                    points[8 * i + 6] = urlEnabled + mergeCell * networkSelectMessage;
                    points[8 * i + 7] = userDataHeader - hideVertical * queuedEvent;
                }
                else
                {
                    // For a negative sweep the control offsets flip sign, so the arms follow
                    // decreasing angle.
                    points[8 * i] = urlEnabled + mergeCell * expectedMemory;
                    points[8 * i + 1] = userDataHeader - hideVertical * optionalParameters;
                    points[8 * i + 2] = urlEnabled + mergeCell * (expectedMemory + buildMarker * optionalParameters);
                    points[8 * i + 3] = userDataHeader - hideVertical * (optionalParameters - buildMarker * expectedMemory);
                    points[8 * i + 4] = urlEnabled + mergeCell * (networkSelectMessage - buildMarker * queuedEvent);
                    points[8 * i + 5] = userDataHeader - hideVertical * (queuedEvent + buildMarker * networkSelectMessage);
                    points[8 * i + 6] = urlEnabled + mergeCell * networkSelectMessage;
                    points[8 * i + 7] = userDataHeader - hideVertical * queuedEvent;
                }
            }

            return points;
        }

		/// <summary>
		/// Writes a fixed sequence for the rotations 0, 90, 180 and 270, with −90 handled like 270.
		/// Each starts with key 24979 text, then two of the four numbers, then key 24996 text and
		/// one or two more texts. Rotation 0 writes (parentFilter, versionPosition), 90 writes
		/// (parentFilter, messageCount), 180 writes (cancelID, messageCount), and 270 writes
		/// (cancelID, versionPosition). Any other pathSet writes nothing.
		/// </summary>
		internal static void ClearBookmark
			(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, int pathSet)
		{
			if (pathSet == 0)
			{
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24979));
				LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, versionPosition });
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25003));
			}

			if (pathSet == 90)
			{
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24979));
				LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount });
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25036));
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25003));
			}

			if (pathSet == 180)
			{
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24979));
				LineCollection.UpdateSelection(activeOptions, new double[] { cancelID, messageCount });
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25069));
			}

			// −90 and 270 produce identical output.
			if (pathSet == 270 || pathSet == -90)
			{
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24979));
				LineCollection.UpdateSelection(activeOptions, new double[] { cancelID, versionPosition });
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25102));
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25003));
			}
		}

		/// <summary>
		/// Writes one number, then key 25135 text. CheckDomain, ClearMenu, AddStub, PublishBitmap,
		/// ListTreeNode and HideDeployment have the same shape and differ only in key and operand
		/// type.
		/// </summary>
		internal static void OrderProcess(Stream activeOptions, double parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25135));
		}

		internal static void CheckDomain(Stream activeOptions, double parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25140));
		}

		/// <summary>
		/// The int is widened to double for the operand array.
		/// </summary>
		internal static void ClearMenu(Stream activeOptions, int parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25145));
		}

		internal static void AddStub(Stream activeOptions, int parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25150));
		}

		/// <summary>
		/// With a null array, writes only key 25155 text and returns. Otherwise it writes key 25170
		/// text, the array, key 25173 text, then messageCount and key 25178 text, in that order.
		/// </summary>
		internal static void UncheckEmulator(Stream activeOptions, double[] parentFilter, double messageCount)
		{
			if (parentFilter == null)
			{
				LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25155));
				return;
			}

			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25170));

			LineCollection.UpdateSelection(activeOptions, parentFilter);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25173));

			LineCollection.UpdateSelection(activeOptions, new double[] { messageCount });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25178));
		}

		/// <summary>
		/// Writes six numbers, then key 24996 text; FormatGroup writes the same key after each of
		/// its six-value arrays.
		/// </summary>
		internal static void DetachQueue(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount, cancelID, versionPosition, pathSet, namesInstance });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
		}

		/// <summary>
		/// Writes the caller's string, then key 25183 text, as two separate writes. OpenTreeNode,
		/// ReplaceBitmap and PublishStore have the same shape with their own keys.
		/// </summary>
		internal static void ExtractFile(Stream activeOptions, string parentFilter)
		{
			LineCollection.ClearVector(activeOptions, parentFilter);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25183));
		}

		/// <summary>
		/// Writes key 25192 text alone, the same text FormatGroup writes first. Most of the
		/// argument-less writers below likewise emit a single fixed text each.
		/// </summary>
		internal static void ReduceSymbol(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25192));
		}

		internal static void UnregisterAddin(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24974));
		}

		internal static void DeleteQueue(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25197));
		}

		internal static void UnregisterOptions(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25206));
		}

		internal static void OpenTreeNode(Stream activeOptions, string parentFilter)
		{
			LineCollection.ClearVector(activeOptions, parentFilter);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25217));
		}

		internal static void ReplaceBitmap(Stream activeOptions, string parentFilter)
		{
			LineCollection.ClearVector(activeOptions, parentFilter);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25226));
		}

		/// <summary>
		/// Writes the components through the three-argument UpdateSelection overload. It then
		/// writes the color space's SearchDatabase text joined to key 25235 text in a single write.
		/// OpenPane is identical except that it uses the RemoveView text.
		/// </summary>
		internal static void SavePane(Stream activeOptions, Graphics.PdfColorSpace parentFilter, double[] messageCount, int cancelID, int versionPosition)
		{
			LineCollection.UpdateSelection(activeOptions, messageCount, cancelID, versionPosition);
			LineCollection.ClearVector(activeOptions, parentFilter.SearchDatabase + TreeNodeService.ClearVector(25235));
		}

		/// <summary>
		/// Each leading part is optional: the components are written only when cancelID is not
		/// null, and the name followed by key 18973 text only when messageCount is not null. Key
		/// 25238 text is written last in every case.
		/// </summary>
		internal static void PublishCommand(Stream activeOptions, Graphics.PdfColorSpace parentFilter, string messageCount, double[] cancelID, int versionPosition, int pathSet)
		{
			if (cancelID != null)
				LineCollection.UpdateSelection(activeOptions, cancelID, versionPosition, pathSet);

			if (messageCount != null)
				LineCollection.ClearVector(activeOptions, messageCount + TreeNodeService.ClearVector(18973));

			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25238));
		}

		internal static void OpenPane(Stream activeOptions, Graphics.PdfColorSpace parentFilter, double[] messageCount, int cancelID, int versionPosition)
		{
			LineCollection.UpdateSelection(activeOptions, messageCount, cancelID, versionPosition);
			LineCollection.ClearVector(activeOptions, parentFilter.RemoveView + TreeNodeService.ClearVector(25235));
		}

		/// <summary>
		/// Same as PublishCommand, with key 25247 as the closing text.
		/// </summary>
		internal static void SearchDatabase(Stream activeOptions, Graphics.PdfColorSpace parentFilter, string messageCount, double[] cancelID, int versionPosition, int pathSet)
		{
			if (cancelID != null)
				LineCollection.UpdateSelection(activeOptions, cancelID, versionPosition, pathSet);

			if (messageCount != null)
				LineCollection.ClearVector(activeOptions, messageCount + TreeNodeService.ClearVector(18973));

			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25247));
		}

		internal static void RemoveView(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25256));
		}

		internal static void CloseDialog(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25261));
		}

		internal static void Exit(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25266));
		}

		internal static void DisconnectClient(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25273));
		}

		internal static void AllocateClient(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25278));
		}

		internal static void IncreaseStore(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25285));
		}

		internal static void PublishStore(Stream activeOptions, string parentFilter)
		{
			LineCollection.ClearVector(activeOptions, parentFilter);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25290));
		}

		internal static void ViewMemory(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25299));
		}

		/// <summary>
		/// Writes one point (two numbers), then key 25304 text. Every shape writer below opens its
		/// outline with this call, and LoadSelection's comment describes it as moving to the
		/// starting point.
		/// </summary>
		internal static void JoinFile(Stream activeOptions, double parentFilter, double messageCount)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25304));
		}

		/// <summary>
		/// Writes one point, then key 25309 text; the shape writers use it for outline points after
		/// the opening one.
		/// </summary>
		internal static void FindRegistry(Stream activeOptions, double parentFilter, double messageCount)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25309));
		}

		/// <summary>
		/// Writes six numbers, then key 25314 text. The callers pass two control points and an end
		/// point, in that order.
		/// </summary>
		internal static void ConnectDomain(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance)
		{
			// add curve segment
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount, cancelID, versionPosition, pathSet, namesInstance });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25314));
		}

		/// <summary>
		/// Writes four numbers, then key 25319 text; UncheckStore is the same with key 25324.
		/// </summary>
		internal static void UnregisterDatabase(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount, cancelID, versionPosition });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25319));
		}

		internal static void UncheckStore(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount, cancelID, versionPosition });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25324));
		}

		/// <summary>
		/// Writes two points: the first through JoinFile, the second through FindRegistry.
		/// </summary>
		internal static void UnregisterReference(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition)
		{
			JoinFile(activeOptions, parentFilter, messageCount);
			FindRegistry(activeOptions, cancelID, versionPosition);
		}
        
        /// <summary>
        /// Outlines a rectangle with corner (parentFilter, messageCount), width cancelID and height
        /// versionPosition, rotated pathSet degrees about that corner. The other three corners are
        /// rotated with OrderNetwork; the first corner is the pivot and needs no rotation. Example:
        /// corner (0,0), size 10×5 and angle 0 give corners (10,0), (10,5) and (0,5) in that order,
        /// followed by ViewMemory.
        /// </summary>
        internal static void ShowPage(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet)
        {
            double selectDocument;
            double typeTemplate;
            // Corners are taken in order: across the width, then the far corner, then across the
            // height.
            OrderNetwork(parentFilter, messageCount, parentFilter + cancelID, messageCount, pathSet, out selectDocument, out typeTemplate);

            double onTimeout;
            double coreComponent;
            OrderNetwork(parentFilter, messageCount, parentFilter + cancelID, messageCount + versionPosition, pathSet, out onTimeout, out coreComponent);

            double applyWindow;
            double listBarItem;
            OrderNetwork(parentFilter, messageCount, parentFilter, messageCount + versionPosition, pathSet, out applyWindow, out listBarItem);

            JoinFile(activeOptions, parentFilter, messageCount);
            FindRegistry(activeOptions, selectDocument, typeTemplate);
            FindRegistry(activeOptions, onTimeout, coreComponent);
            FindRegistry(activeOptions, applyWindow, listBarItem);
            ViewMemory(activeOptions);
        }
        
        /// <summary>
        /// Outlines the box with corner (parentFilter, messageCount), width cancelID and height
        /// versionPosition. Each corner is cut back by pathSet/2 along X and namesInstance/2 along
        /// Y, and the whole outline is rotated pathInitialized degrees about the first corner. Each
        /// corner is written through UncheckStore as the corner point plus the point where the next
        /// side begins.
        /// </summary>
        internal static void SearchDevice(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance, double pathInitialized)
        {
            // Plain box corners, in order: first corner, across the width, far corner, across the
            // height.
            double mapMemory = parentFilter;
            double tooltipText = messageCount;
            double openIndex = parentFilter + cancelID;
            double closeIndex = messageCount;
            double pageSetting = parentFilter + cancelID;
            double showView = messageCount + versionPosition;
            double menuRoot = parentFilter;
            double removeIndex = messageCount + versionPosition;

            // The inset points are computed before any rotation, because the OrderNetwork calls
            // below overwrite openIndex, closeIndex and the rest in place. Example: corner (0,0),
            // size 10×6, pathSet 4 and namesInstance 2 give (2,0), (8,0), (10,1), (10,5), (8,6),
            // (2,6), (0,5) and (0,1).
            double deleteMemory = mapMemory + pathSet / 2;
            double deleteDatabase = tooltipText;
            double popupMenu = openIndex - pathSet / 2;
            double pageHidden = closeIndex;
            double printScope = openIndex;
            double showStatusBar = closeIndex + namesInstance / 2;
            double storeId = pageSetting;
            double onFree = showView - namesInstance / 2;
            double clearList = pageSetting - pathSet / 2;
            double isMemory = showView;
            double isScope = menuRoot + pathSet / 2;
            double applyIndex = removeIndex;
            double showMenuRoot = menuRoot;
            double applyPopup = removeIndex - namesInstance / 2;
            double closeMenuRoot = mapMemory;
            double removeStatusBar = tooltipText + namesInstance / 2;

            // Each point rotates about the first corner; mapMemory and tooltipText are that corner
            // itself and so need no rotation.
            OrderNetwork(parentFilter, messageCount, openIndex, closeIndex, pathInitialized, out openIndex, out closeIndex);
            OrderNetwork(parentFilter, messageCount, pageSetting, showView, pathInitialized, out pageSetting, out showView);
            OrderNetwork(parentFilter, messageCount, menuRoot, removeIndex, pathInitialized, out menuRoot, out removeIndex);
            OrderNetwork(parentFilter, messageCount, deleteMemory, deleteDatabase, pathInitialized, out deleteMemory, out deleteDatabase);
            OrderNetwork(parentFilter, messageCount, popupMenu, pageHidden, pathInitialized, out popupMenu, out pageHidden);
            OrderNetwork(parentFilter, messageCount, printScope, showStatusBar, pathInitialized, out printScope, out showStatusBar);
            OrderNetwork(parentFilter, messageCount, storeId, onFree, pathInitialized, out storeId, out onFree);
            OrderNetwork(parentFilter, messageCount, clearList, isMemory, pathInitialized, out clearList, out isMemory);
            OrderNetwork(parentFilter, messageCount, isScope, applyIndex, pathInitialized, out isScope, out applyIndex);
            OrderNetwork(parentFilter, messageCount, showMenuRoot, applyPopup, pathInitialized, out showMenuRoot, out applyPopup);
            OrderNetwork(parentFilter, messageCount, closeMenuRoot, removeStatusBar, pathInitialized, out closeMenuRoot, out removeStatusBar);

            // The outline starts at the inset point after the first corner. It finishes with the
            // first corner and that same start point, which closes the shape.
            JoinFile(activeOptions, deleteMemory, deleteDatabase);
            FindRegistry(activeOptions, popupMenu, pageHidden);
            UncheckStore(activeOptions, openIndex, closeIndex, printScope, showStatusBar);
            FindRegistry(activeOptions, storeId, onFree);
            UncheckStore(activeOptions, pageSetting, showView, clearList, isMemory);
            FindRegistry(activeOptions, isScope, applyIndex);
            UncheckStore(activeOptions, menuRoot, removeIndex, showMenuRoot, applyPopup);
            FindRegistry(activeOptions, closeMenuRoot, removeStatusBar);
            UncheckStore(activeOptions, parentFilter, messageCount, deleteMemory, deleteDatabase);
        }

        /// <summary>
        /// Outlines the same box, insets and rotation as SearchDevice, but turns each corner with a
        /// six-number ConnectDomain segment. The segment's middle points sit 0.55 of the inset away
        /// from the inset points toward the corner. All points are computed on the unrotated box
        /// first, then each is rotated about (parentFilter, messageCount).
        /// </summary>
        internal static void HideNode(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance, double pathInitialized)
        {
            double cachedId = 0.55;

            double typeMemory = pathSet / 2;
            double trimSymbol = namesInstance / 2;

            // Example: corner (0,0), size 10×6, pathSet 4 and namesInstance 2 give start (2,0) and
            // a side to (8,0). The first corner segment then runs through (9.1,0) and (10,0.45) to
            // (10,1).
            double refreshList = parentFilter + typeMemory;
            double refreshIndex = messageCount;

            double onFirst = parentFilter + cancelID - typeMemory;
            double shadeIndex = messageCount;

            double applySelection = onFirst + cachedId * typeMemory;
            double loadIndex = messageCount;

            double clientState = parentFilter + cancelID;
            double closeProcess = messageCount + trimSymbol - cachedId * trimSymbol;

            double inputContext = parentFilter + cancelID;
            double memoryContext = messageCount + trimSymbol;

            double pathContext = parentFilter + cancelID;
            double lastContext = messageCount + versionPosition - trimSymbol;
            // The next corner segment's first control point lies on the same side, so it shares
            // pathContext's X and is kept as its own variable for its own rotation.
            double readData = pathContext;
            double writeData = lastContext + cachedId * trimSymbol;
            double pathOptions = parentFilter + cancelID - typeMemory + cachedId * typeMemory;
            double lastOptions = messageCount + versionPosition;
            double endText = parentFilter + cancelID - typeMemory;
            double lastText = messageCount + versionPosition;
            double listText = parentFilter + typeMemory;
            double lastMenu = messageCount + versionPosition;
            double viewMenu = listText - cachedId * typeMemory;
            double lastTheme = messageCount + versionPosition;

            double pathTheme = parentFilter;
            double lastWindow = messageCount + versionPosition - trimSymbol + cachedId * trimSymbol;
            double revisionContext = parentFilter;
            double typeContext = messageCount + versionPosition - trimSymbol;
            double addNode = parentFilter;
            double endNode = messageCount + trimSymbol;
            double lastDialog = parentFilter;
            double onDialog = messageCount + trimSymbol - cachedId * trimSymbol;
            double clearOptions = parentFilter + typeMemory - cachedId * typeMemory;
            double matchIndex = messageCount;
            // A copy of the unrotated start point, taken before refreshList is rotated in place,
            // so the last corner segment ends where the outline began.
            double readPane = refreshList;
            double writePane = refreshIndex;

            OrderNetwork(parentFilter, messageCount, refreshList, refreshIndex, pathInitialized, out refreshList, out refreshIndex);
            OrderNetwork(parentFilter, messageCount, onFirst, shadeIndex, pathInitialized, out onFirst, out shadeIndex);
            OrderNetwork(parentFilter, messageCount, applySelection, loadIndex, pathInitialized, out applySelection, out loadIndex);
            OrderNetwork(parentFilter, messageCount, clientState, closeProcess, pathInitialized, out clientState, out closeProcess);
            OrderNetwork(parentFilter, messageCount, inputContext, memoryContext, pathInitialized, out inputContext, out memoryContext);
            OrderNetwork(parentFilter, messageCount, pathContext, lastContext, pathInitialized, out pathContext, out lastContext);
            OrderNetwork(parentFilter, messageCount, readData, writeData, pathInitialized, out readData, out writeData);
            OrderNetwork(parentFilter, messageCount, pathOptions, lastOptions, pathInitialized, out pathOptions, out lastOptions);
            OrderNetwork(parentFilter, messageCount, endText, lastText, pathInitialized, out endText, out lastText);
            OrderNetwork(parentFilter, messageCount, listText, lastMenu, pathInitialized, out listText, out lastMenu);
            OrderNetwork(parentFilter, messageCount, viewMenu, lastTheme, pathInitialized, out viewMenu, out lastTheme);
            OrderNetwork(parentFilter, messageCount, pathTheme, lastWindow, pathInitialized, out pathTheme, out lastWindow);
            OrderNetwork(parentFilter, messageCount, revisionContext, typeContext, pathInitialized, out revisionContext, out typeContext);
            OrderNetwork(parentFilter, messageCount, addNode, endNode, pathInitialized, out addNode, out endNode);
            OrderNetwork(parentFilter, messageCount, lastDialog, onDialog, pathInitialized, out lastDialog, out onDialog);
            OrderNetwork(parentFilter, messageCount, clearOptions, matchIndex, pathInitialized, out clearOptions, out matchIndex);
            OrderNetwork(parentFilter, messageCount, readPane, writePane, pathInitialized, out readPane, out writePane);

            // Sides and corner segments alternate: opening point, side, corner, side, corner,
            // side, corner, side, corner, ending back at the start.
            JoinFile(activeOptions, refreshList, refreshIndex);
            FindRegistry(activeOptions, onFirst, shadeIndex);
            ConnectDomain(activeOptions, applySelection, loadIndex, clientState, closeProcess, inputContext, memoryContext);
            FindRegistry(activeOptions, pathContext, lastContext);
            ConnectDomain(activeOptions, readData, writeData, pathOptions, lastOptions, endText, lastText);
            FindRegistry(activeOptions, listText, lastMenu);
            ConnectDomain(activeOptions, viewMenu, lastTheme, pathTheme, lastWindow, revisionContext, typeContext);
            FindRegistry(activeOptions, addNode, endNode);
            ConnectDomain(activeOptions, lastDialog, onDialog, clearOptions, matchIndex, readPane, writePane);
        }

        /// <summary>
        /// Draws a polyline from a flat x,y array: the first pair goes through JoinFile, each later
        /// pair through FindRegistry, then ViewMemory. The length must be even and at least two; an
        /// odd length throws IndexOutOfRangeException on the last pair.
        /// </summary>
        internal static void AddMemory(Stream activeOptions, double[] parentFilter)
        {
            JoinFile(activeOptions, parentFilter[0], parentFilter[1]);
            for (int i = 2; i < parentFilter.Length; i += 2)
            {
                FindRegistry(activeOptions, parentFilter[i], parentFilter[i + 1]);
            }
            ViewMemory(activeOptions);
        }

        /// <summary>
        /// Draws each sub-array as a separate AddMemory outline, in array order, and each one ends
        /// with its own ViewMemory.
        /// </summary>
        internal static void FreeAddin(Stream activeOptions, double[][] parentFilter)
        {
            for (int i = 0; i < parentFilter.Length; i++)
            {
                AddMemory(activeOptions, parentFilter[i]);
            }
        }

        /// <summary>
        /// Outlines the ellipse inside the box at (parentFilter, messageCount) of width cancelID
        /// and height versionPosition as four six-number ConnectDomain segments, one per quarter.
        /// It is rotated pathSet degrees about the box corner, not the centre. Control points sit
        /// 0.55 of a semi-axis away from each quarter point.
        /// </summary>
        internal static void CloseToolbox(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet)
        {
            double mergeMatcher = 0.55;
            double initializeStatusBar = cancelID / 2;
            double populateNode = versionPosition / 2;

            // Start at (x + w, y + h/2). Example: a 4×2 box at (0,0) starts at (4,1), and its
            // first segment runs through (4,1.55) and (3.1,2) to (2,2).
            double findWindow = parentFilter + cancelID;
            double updateOptions = messageCount + populateNode;

            double processText = findWindow;
            double patternData = messageCount + populateNode + mergeMatcher * populateNode;

            double onTimeout = parentFilter + initializeStatusBar + mergeMatcher * initializeStatusBar;
            double coreComponent = messageCount + versionPosition;

            double lastFrame = parentFilter + initializeStatusBar;
            double lastPath = messageCount + versionPosition;

            double findPath = parentFilter + initializeStatusBar - mergeMatcher * initializeStatusBar;
            // removeMode copies lastPath before the rotations below overwrite lastPath.
            double removeMode = lastPath;

            double deleteAdapter = parentFilter;
            double loadAdapter = updateOptions + mergeMatcher * populateNode;

            double parseAdapter = parentFilter;
            double addAdapter = updateOptions;

            double onAssert = parentFilter;
            double addClient = updateOptions - mergeMatcher * populateNode;

            double pattern = parentFilter + initializeStatusBar - mergeMatcher * initializeStatusBar;
            double loadStub = messageCount;

            double updateMemory = parentFilter + initializeStatusBar;
            double inspectMemory = messageCount;

            double attachNode = parentFilter + initializeStatusBar + mergeMatcher * initializeStatusBar;
            double lastPatch = messageCount;

            double openClient = parentFilter + cancelID;
            double patchClient = messageCount + populateNode - mergeMatcher * populateNode;

            double allocatePatch = parentFilter + cancelID;
            double allocatePane = messageCount + populateNode;

            // Each point rotates about the box corner (parentFilter, messageCount), so the ellipse
            // turns about that corner rather than its centre.
            OrderNetwork(parentFilter, messageCount, findWindow, updateOptions, pathSet, out findWindow, out updateOptions);
            OrderNetwork(parentFilter, messageCount, processText, patternData, pathSet, out processText, out patternData);
            OrderNetwork(parentFilter, messageCount, onTimeout, coreComponent, pathSet, out onTimeout, out coreComponent);
            OrderNetwork(parentFilter, messageCount, lastFrame, lastPath, pathSet, out lastFrame, out lastPath);
            OrderNetwork(parentFilter, messageCount, findPath, removeMode, pathSet, out findPath, out removeMode);
            OrderNetwork(parentFilter, messageCount, deleteAdapter, loadAdapter, pathSet, out deleteAdapter, out loadAdapter);
            OrderNetwork(parentFilter, messageCount, parseAdapter, addAdapter, pathSet, out parseAdapter, out addAdapter);
            OrderNetwork(parentFilter, messageCount, onAssert, addClient, pathSet, out onAssert, out addClient);
            OrderNetwork(parentFilter, messageCount, pattern, loadStub, pathSet, out pattern, out loadStub);
            OrderNetwork(parentFilter, messageCount, updateMemory, inspectMemory, pathSet, out updateMemory, out inspectMemory);
            OrderNetwork(parentFilter, messageCount, attachNode, lastPatch, pathSet, out attachNode, out lastPatch);
            OrderNetwork(parentFilter, messageCount, openClient, patchClient, pathSet, out openClient, out patchClient);
            OrderNetwork(parentFilter, messageCount, allocatePatch, allocatePane, pathSet, out allocatePatch, out allocatePane);

            // One JoinFile to the start, then four quarter segments, the last ending back at the
            // start.
            JoinFile(activeOptions, findWindow, updateOptions);
            ConnectDomain(activeOptions, processText, patternData, onTimeout, coreComponent, lastFrame, lastPath);
            ConnectDomain(activeOptions, findPath, removeMode, deleteAdapter, loadAdapter, parseAdapter, addAdapter);
            ConnectDomain(activeOptions, onAssert, addClient, pattern, loadStub, updateMemory, inspectMemory);
            ConnectDomain(activeOptions, attachNode, lastPatch, openClient, patchClient, allocatePatch, allocatePane);
        }

		/// <summary>
		/// Emits an elliptical arc built as in PrintXmlFile, with box (parentFilter, messageCount,
		/// cancelID, versionPosition), start pathSet and sweep namesInstance; every point is
		/// rotated pathInitialized degrees about the box corner. lastFilter picks the opening and
		/// closing. Modes 0, 2 and 3 open at the arc start. Mode 1 opens at the ellipse centre and
		/// continues to the arc start. Modes 1, 2, and 3 with activePropStore set, end with
		/// ViewMemory.
		/// </summary>
		internal static void SearchMemory
			(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance, double pathInitialized, int lastFilter, bool activePropStore)
		{
			double updateItemAdvancedAlignment;
			int dynamicRailHeight;

			if (Math.Abs(namesInstance) <= 90)
			{
				updateItemAdvancedAlignment = namesInstance;
				dynamicRailHeight = 1;
			}
			else
			{
				dynamicRailHeight = (int)(Math.Ceiling(Math.Abs(namesInstance) / 90));
				updateItemAdvancedAlignment = namesInstance / dynamicRailHeight;
			}

			double mergeCell = cancelID / 2;
			double hideVertical = versionPosition / 2;

			double measureProtocol = (updateItemAdvancedAlignment * Math.PI) / 360;
			double buildMarker = Math.Abs(1.3333333333333333 * (1 - Math.Cos(measureProtocol)) / Math.Sin(measureProtocol));
			// True only for the first segment, so the opening point is written once.
			bool joinClause = true;

			double[] points = null;

			for (int i = 0; i < dynamicRailHeight; ++i)
			{
				// Centre of the ellipse; it is rotated on each pass but used only by mode 1 on the
				// first segment.
				double urlEnabled = parentFilter + cancelID / 2;
				double userDataHeader = messageCount + versionPosition / 2;
				double quickLaunchBar = (pathSet + i * updateItemAdvancedAlignment) * Math.PI / 180;
				double timeEvent = (pathSet + (i + 1) * updateItemAdvancedAlignment) * Math.PI / 180;
				double expectedMemory = Math.Cos(quickLaunchBar);
				double networkSelectMessage = Math.Cos(timeEvent);
				double optionalParameters = Math.Sin(quickLaunchBar);
				double queuedEvent = Math.Sin(timeEvent);
				if (updateItemAdvancedAlignment > 0)
				{
					points = new double[]
						{
							urlEnabled + mergeCell * expectedMemory,
							userDataHeader - hideVertical * optionalParameters,
							urlEnabled + mergeCell * (expectedMemory - buildMarker * optionalParameters),
							userDataHeader - hideVertical * (optionalParameters + buildMarker * expectedMemory),
							urlEnabled + mergeCell * (networkSelectMessage + buildMarker * queuedEvent),
							userDataHeader - hideVertical * (queuedEvent - buildMarker * networkSelectMessage),
							urlEnabled + mergeCell * networkSelectMessage,
							userDataHeader - hideVertical * queuedEvent
						};
				}
				else
				{
					points = new double[]
						{
							urlEnabled + mergeCell * expectedMemory,
							userDataHeader - hideVertical * optionalParameters,
							urlEnabled + mergeCell * (expectedMemory + buildMarker * optionalParameters),
							userDataHeader - hideVertical * (optionalParameters - buildMarker * expectedMemory),
							urlEnabled + mergeCell * (networkSelectMessage - buildMarker * queuedEvent),
							userDataHeader - hideVertical * (queuedEvent + buildMarker * networkSelectMessage),
							urlEnabled + mergeCell * networkSelectMessage,
							userDataHeader - hideVertical * queuedEvent
						};
				}
				// Rotation is applied after the unrotated Bézier points are built, and about the
				// box corner, so the arc and the centre turn together.
				OrderNetwork(parentFilter, messageCount, urlEnabled, userDataHeader, pathInitialized, out urlEnabled, out userDataHeader);
				OrderNetwork(parentFilter, messageCount, points[0], points[1], pathInitialized, out points[0], out points[1]);
				OrderNetwork(parentFilter, messageCount, points[2], points[3], pathInitialized, out points[2], out points[3]);
				OrderNetwork(parentFilter, messageCount, points[4], points[5], pathInitialized, out points[4], out points[5]);
				OrderNetwork(parentFilter, messageCount, points[6], points[7], pathInitialized, out points[6], out points[7]);

				if (joinClause)
				{
					switch (lastFilter)
					{
						case 0:
						case 2:
						case 3:
							// In mode 3 with activePropStore set, the arc start goes through
							// FindRegistry instead of JoinFile. The non-short-circuit & gives the
							// same result as && here because both operands are plain values.
							if (lastFilter == 3 & activePropStore)
							{ FindRegistry(activeOptions, points[0], points[1]); }
							else
							{ JoinFile(activeOptions, points[0], points[1]); }
							break;
						// Mode 1 writes the rotated centre first, then reaches the arc start
						// through FindRegistry.
						case 1:
							JoinFile(activeOptions, urlEnabled, userDataHeader);
							FindRegistry(activeOptions, points[0], points[1]);
							break;
					}
					joinClause = false;
				}

				// Each segment writes its two control points and end point; its start is the
				// previous end or the opening point.
				ConnectDomain(activeOptions, points[2], points[3], points[4], points[5], points[6], points[7]);
			}

			// Mode 0, and mode 3 without activePropStore, finish without ViewMemory; values
			// outside 0 to 3 also write no opening point.
			if (lastFilter == 1 || lastFilter == 2 || (lastFilter == 3 & activePropStore))
			{
				ViewMemory(activeOptions);
			}
		}

		/// <summary>
		/// Emits the same rotated arc as SearchMemory, but from its end back to its start. When
		/// lastFilter is true, the arc's final end point is dropped and no JoinFile is written, so
		/// the output begins directly with a six-number segment.
		/// </summary>
		internal static void LoadSelection(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance, double pathInitialized, bool lastFilter)
		{
			double updateItemAdvancedAlignment;
			int dynamicRailHeight;

			if (Math.Abs(namesInstance) <= 90)
			{
				updateItemAdvancedAlignment = namesInstance;
				dynamicRailHeight = 1;
			}
			else
			{
				dynamicRailHeight = (int)(Math.Ceiling(Math.Abs(namesInstance) / 90));
				updateItemAdvancedAlignment = namesInstance / dynamicRailHeight;
			}

			double mergeCell = cancelID / 2;
			double hideVertical = versionPosition / 2;

			double measureProtocol = (updateItemAdvancedAlignment * Math.PI) / 360;
			double buildMarker = Math.Abs(1.3333333333333333 * (1 - Math.Cos(measureProtocol)) / Math.Sin(measureProtocol));

			// Collects every point so the arc can be emitted in reverse after the loop.
			System.Collections.Generic.List<double> data = new System.Collections.Generic.List<double>();
			bool joinClause = true;
			double[] points = null;

			for (int i = 0; i < dynamicRailHeight; ++i)
			{
				double urlEnabled = parentFilter + cancelID / 2;
				double userDataHeader = messageCount + versionPosition / 2;
				double quickLaunchBar = (pathSet + i * updateItemAdvancedAlignment) * Math.PI / 180;
				double timeEvent = (pathSet + (i + 1) * updateItemAdvancedAlignment) * Math.PI / 180;
				double expectedMemory = Math.Cos(quickLaunchBar);
				double networkSelectMessage = Math.Cos(timeEvent);
				double optionalParameters = Math.Sin(quickLaunchBar);
				double queuedEvent = Math.Sin(timeEvent);

				if (updateItemAdvancedAlignment > 0)
				{
					points = new double[]
						{
							urlEnabled + mergeCell * expectedMemory,
							userDataHeader - hideVertical * optionalParameters,
							urlEnabled + mergeCell * (expectedMemory - buildMarker * optionalParameters),
							userDataHeader - hideVertical * (optionalParameters + buildMarker * expectedMemory),
							urlEnabled + mergeCell * (networkSelectMessage + buildMarker * queuedEvent),
							userDataHeader - hideVertical * (queuedEvent - buildMarker * networkSelectMessage),
							urlEnabled + mergeCell * networkSelectMessage,
							userDataHeader - hideVertical * queuedEvent
						};
				}
				else
				{
					points = new double[]
						{
							urlEnabled + mergeCell * expectedMemory,
							userDataHeader - hideVertical * optionalParameters,
							urlEnabled + mergeCell * (expectedMemory + buildMarker * optionalParameters),
							userDataHeader - hideVertical * (optionalParameters - buildMarker * expectedMemory),
							urlEnabled + mergeCell * (networkSelectMessage - buildMarker * queuedEvent),
							userDataHeader - hideVertical * (queuedEvent + buildMarker * networkSelectMessage),
							urlEnabled + mergeCell * networkSelectMessage,
							userDataHeader - hideVertical * queuedEvent
						};
				}

				OrderNetwork(parentFilter, messageCount, urlEnabled, userDataHeader, pathInitialized, out urlEnabled, out userDataHeader);

				OrderNetwork(parentFilter, messageCount, points[0], points[1], pathInitialized, out points[0], out points[1]);
				OrderNetwork(parentFilter, messageCount, points[2], points[3], pathInitialized, out points[2], out points[3]);
				OrderNetwork(parentFilter, messageCount, points[4], points[5], pathInitialized, out points[4], out points[5]);
				OrderNetwork(parentFilter, messageCount, points[6], points[7], pathInitialized, out points[6], out points[7]);

				if (joinClause)
				{
					// Pairs are pushed Y first, then X, so reversing the whole list turns each
					// pair back into X, Y while reversing the point order.
					data.Add(points[1]);
					data.Add(points[0]);
					joinClause = false;
				}

				// Example with one 90-degree segment: the list y0,x0, yc1,xc1, yc2,xc2, y1,x1
				// reverses to x1,y1, xc2,yc2, xc1,yc1, x0,y0. That becomes a JoinFile to the arc's
				// end, then one segment back through the swapped control points to its start.
				data.Add(points[3]);
				data.Add(points[2]);
				data.Add(points[5]);
				data.Add(points[4]);
				data.Add(points[7]);
				data.Add(points[6]);
			}

			// remove unnecessary points from path data
			if (lastFilter)
				data.RemoveRange(data.Count - 2, 2);

			// visit path points in reversed order
			data.Reverse();

			// With lastFilter false the list holds 2 + 6·segments values, and with true it holds
			// 6·segments. The loop below therefore always consumes whole groups of six.
			int pointIndex = 0;

			if (!lastFilter)
			{
				// move to starting curve point
				JoinFile(activeOptions, data[pointIndex++], data[pointIndex++]);
			}

			while (pointIndex < data.Count)
			{
				// draw curve
				ConnectDomain(activeOptions, data[pointIndex], data[pointIndex + 1], data[pointIndex + 2], data[pointIndex + 3], data[pointIndex + 4], data[pointIndex + 5]);
				pointIndex += 6;
			}
		}

		/// <summary>
		/// Writes one point through JoinFile and one six-number segment through ConnectDomain.
		/// </summary>
		internal static void GenerateRegistry(Stream activeOptions, double parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance, double pathInitialized, double lastFilter)
		{
			JoinFile(activeOptions, parentFilter, messageCount);
			ConnectDomain(activeOptions, cancelID, versionPosition, pathSet, namesInstance, pathInitialized, lastFilter);
		}

		/// <summary>
		/// The flat array holds a start pair followed by groups of six, so its length must be 2 +
		/// 6k or the last group reads past the end. The outline closes with ViewMemory.
		/// </summary>
		internal static void UnregisterDevice(Stream activeOptions, double[] parentFilter)
		{
			JoinFile(activeOptions, parentFilter[0], parentFilter[1]);
			for (int i = 2; i < parentFilter.Length; i += 6)
			{
				ConnectDomain(activeOptions, parentFilter[i], parentFilter[i + 1], parentFilter[i + 2], parentFilter[i + 3], parentFilter[i + 4], parentFilter[i + 5]);
			}
			ViewMemory(activeOptions);
		}

		/// <summary>
		/// Writes key 25192 text, an optional gray block when urlEnabled is set, a
		/// rotation-and-translation array, a scale array, then the name parentFilter with key 25329
		/// text. namesInstance is the angle in degrees and (messageCount, cancelID) the anchor.
		/// versionPosition and pathSet are X and Y offsets, pathInitialized and lastFilter the
		/// scale factors. activePropStore and userDataHeader act as sign flags, where −1 picks a
		/// different translation.
		/// </summary>
		internal static void FormatGroup
			(Stream activeOptions,
			 string parentFilter,
			 double messageCount,
			 double cancelID,
			 double versionPosition,
			 double pathSet,
			 double namesInstance,
			 double pathInitialized,
			 double lastFilter,
			 int activePropStore,
			 int userDataHeader,
			 bool urlEnabled)
		{
			// The angle is negated before taking sine and cosine, so the array below uses the
			// opposite of namesInstance as passed.
			namesInstance = -namesInstance;
			double recentFiles = Math.Sin(Math.PI * namesInstance / 180);
			double mruSize = Math.Cos(Math.PI * namesInstance / 180);
			// Default translation, used when neither flag is −1: the anchor offset by
			// (−pathSet·sin, pathSet·cos) of the negated angle. Example: angle 0, anchor (10,20)
			// and pathSet 5 give (10,25).
			double keepOutput = messageCount - pathSet * recentFiles;
			double keepError = cancelID + pathSet * mruSize;

			// With both flags −1, the translation is (messageCount + versionPosition, cancelID)
			// rotated about the anchor.
			if (activePropStore == -1 && userDataHeader == -1)
			{
				// Passing −namesInstance undoes the negation above, so OrderNetwork receives the
				// angle as the caller gave it.
				OrderNetwork(messageCount, cancelID, messageCount + versionPosition, cancelID, -namesInstance, out keepOutput, out keepError);
			}
			else if (activePropStore == -1)
			{
				// With only activePropStore −1, the translation is the anchor itself.
				keepOutput = messageCount;
				keepError = cancelID;
			}
			else if (userDataHeader == -1)
			{
				// With only userDataHeader −1, the point offset by both versionPosition and
				// pathSet is rotated about the anchor.
				OrderNetwork(messageCount, cancelID, messageCount + versionPosition, cancelID + pathSet, -namesInstance, out keepOutput, out keepError);
			}

			// store the graphics state
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25192));

			// The gray block writes key 15574 text twice, each time around components {0} set
			// through OpenPane and SavePane with the PdfGrayColorSpace instance.
			if (urlEnabled)
			{
				ReplaceBitmap(activeOptions, TreeNodeService.ClearVector(15574));
				OpenPane(activeOptions, Graphics.PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
				OpenTreeNode(activeOptions, TreeNodeService.ClearVector(15574));
				SavePane(activeOptions, Graphics.PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
			}

			// rotate the coordinate system
			LineCollection.UpdateSelection(activeOptions, new double[] { mruSize, recentFiles, -recentFiles, mruSize, keepOutput, keepError });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
			// scale the coordinate system
			LineCollection.UpdateSelection(activeOptions, new double[] { pathInitialized * userDataHeader, 0, 0, -lastFilter * activePropStore, 0, 0 });
			// Closes the scale array, whose X factor is pathInitialized·userDataHeader and whose Y
			// factor is −lastFilter·activePropStore. A flag of 1 therefore negates the Y factor,
			// and −1 leaves it as lastFilter.
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(24996));
			// write image path command
			LineCollection.ClearVector(activeOptions, parentFilter + TreeNodeService.ClearVector(25329));
		}

		/// <summary>
		/// Chains four writers. First ViewPackage, with id versionPosition, translation
		/// (pathInitialized, lastFilter), angle activePropStore and values pathSet and
		/// namesInstance. Then DisconnectAssistant with name messageCount and number cancelID, then
		/// the raw bytes through PublishEditor, then RegisterMenuItem's text.
		/// </summary>
		internal static void RemoveOutline(Stream activeOptions, byte[] parentFilter, string messageCount, double cancelID, int versionPosition, double pathSet, double namesInstance, double pathInitialized, double lastFilter, double activePropStore)
		{
			ViewPackage(activeOptions, versionPosition, pathSet, namesInstance, pathInitialized, lastFilter, activePropStore);
			DisconnectAssistant(activeOptions, messageCount, cancelID);
			PublishEditor(activeOptions, parentFilter);
			RegisterMenuItem(activeOptions);
		}

		/// <summary>
		/// Writes key 25342 text, then a six-value array built from the negated angle with
		/// translation (versionPosition, pathSet), then key 25349 text. It continues with the id
		/// and key 25356 text, then messageCount through ListTreeNode and cancelID through
		/// HideDeployment. At angle 0 the array is {1, 0, 0, −1, x, y}.
		/// </summary>
		internal static void ViewPackage(Stream activeOptions, int parentFilter, double messageCount, double cancelID, double versionPosition, double pathSet, double namesInstance)
		{
			namesInstance = -namesInstance;
			double recentFiles = Math.Sin(Math.PI * namesInstance / 180);
			double mruSize = Math.Cos(Math.PI * namesInstance / 180);

			// store the graphics state
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25342));
			// rotate the coordinate system
			LineCollection.UpdateSelection(activeOptions, new double[] { mruSize, recentFiles, recentFiles, -mruSize, versionPosition, pathSet });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25349));
			// write id
			LineCollection.ClearVector(activeOptions, parentFilter.ToString() + TreeNodeService.ClearVector(25356));

			ListTreeNode(activeOptions, messageCount);
			HideDeployment(activeOptions, cancelID);
		}

		/// <summary>
		/// Writes the id as a one-element long array through LineCollection.IncreaseDevice, then
		/// key 25365 text.
		/// </summary>
		internal static void TogglePage(Stream activeOptions, int parentFilter)
		{
			// write id
			LineCollection.IncreaseDevice(activeOptions, new long[] { parentFilter });

			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25365));
		}

		/// <summary>
		/// Writes the whole array.
		/// </summary>
		internal static void PublishEditor(Stream activeOptions, byte[] parentFilter)
		{
			PublishEditor(activeOptions, parentFilter, parentFilter.Length);
		}

		/// <summary>
		/// Writes one byte of value 91, then the first messageCount bytes of parentFilter straight
		/// to the stream, then key 25372 text. A count beyond the array length makes Stream.Write
		/// throw ArgumentException.
		/// </summary>
		internal static void PublishEditor(Stream activeOptions, byte[] parentFilter, int messageCount)
		{
			activeOptions.WriteByte((byte)91);
			activeOptions.Write(parentFilter, 0, messageCount);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25372));
		}

		/// <summary>
		/// Writes one number, then key 25383 text.
		/// </summary>
		internal static void PublishBitmap(Stream activeOptions, double parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25383));
		}

		internal static void CopyImage(Stream activeOptions, double parentFilter, double messageCount)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter, messageCount });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25390));
		}

		/// <summary>
		/// Writes the name joined to key 18973 text, then the number and key 25397 text.
		/// </summary>
		internal static void DisconnectAssistant(Stream activeOptions, string parentFilter, double messageCount)
		{
			LineCollection.ClearVector(activeOptions, parentFilter + TreeNodeService.ClearVector(18973));
			LineCollection.UpdateSelection(activeOptions, new double[] { messageCount });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25397));
		}

		internal static void RegisterMenuItem(Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25404));
		}

		/// <summary>
		/// Writes one number, then key 25411 text; HideDeployment does the same with key 25418.
		/// </summary>
		internal static void ListTreeNode(Stream activeOptions, double parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25411));
		}

		internal static void HideDeployment(Stream activeOptions, double parentFilter)
		{
			LineCollection.UpdateSelection(activeOptions, new double[] { parentFilter });
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25418));
		}

		/// <summary>
		/// Converts the name with WindowLayout.OrderMenuItem, passing whether it already starts
		/// with key 131 text. It then writes the result joined to key 25425 text in a single write.
		/// </summary>
		internal static void PublishDirectory(System.IO.Stream activeOptions, string parentFilter)
		{
			string path = WindowLayout.OrderMenuItem(parentFilter, parentFilter.StartsWith(TreeNodeService.ClearVector(131)));
			LineCollection.ClearVector(activeOptions, path + TreeNodeService.ClearVector(25425));
		}

		/// <summary>
		/// Like the one-argument overload, but uses key 18973 text after the name, then serializes
		/// the dictionary, then writes key 25436 text. All three writes go to the same stream, so
		/// the dictionary's output sits between the two texts.
		/// </summary>
		internal static void PublishDirectory(System.IO.Stream activeOptions, string parentFilter, Core.Cos.PdfCosDictionary messageCount)
		{
			string path = WindowLayout.OrderMenuItem(parentFilter, parentFilter.StartsWith(TreeNodeService.ClearVector(131)));
			LineCollection.ClearVector(activeOptions, path + TreeNodeService.ClearVector(18973));

			// The ServerToken wraps the same stream that the surrounding texts are written to, so
			// the dictionary lands in sequence.
			ServerToken serializationContext = new ServerToken(0, activeOptions, new TeltanexType(), false);
			messageCount.ConnectDomain(serializationContext, (long)0);
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25436));
		}

		/// <summary>
		/// Writes key 25447 text, the name and key 25436 text as one string.
		/// </summary>
		internal static void SortBookmark(System.IO.Stream activeOptions, string parentFilter)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25447) + parentFilter + TreeNodeService.ClearVector(25436));
		}

		/// <summary>
		/// Writes key 25456 text alone.
		/// </summary>
		internal static void CloneActivity(System.IO.Stream activeOptions)
		{
			LineCollection.ClearVector(activeOptions, TreeNodeService.ClearVector(25456));
		}
	}
}
