/*
 * Flattens drawing paths into a list of typed points and lets callers read that list back.
 * EmulatorSite walks a path's operator and coordinate arrays, optionally transforming coordinates
 * through a matrix. It appends moves and lines directly and hands each curve to a ToolboxFactory,
 * whose emitted vertices are then appended. Every entry is built by the EditorService passed in.
 * Readers set a cursor with FormatDrive and step with ChangeDomain, or peek at the last two
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;

namespace SeldaZo
{
	/// <summary>
	/// Every method here has an empty body; ChangeOutline leaves x and y as passed and returns 0.
	/// </summary>
	internal class WindowToken
	{
		public WindowToken()
		{
		}

		internal void CloseDisk()
		{
		}

		internal void ExtractEditor(double x, double y, int type)
		{
		}

		private void FindCommand()
		{
		}

		private void CleanFunction(int index)
		{
		}

		internal int ChangeOutline(ref double x, ref double y)
		{
			return 0;
		}
	}
	
    /// <summary>
    /// Point store that fills sessionEnabled from paths and serves it back through the overridden
    /// EmulatorFactory members.
    /// </summary>
    internal class EmulatorSite : EmulatorFactory
    {
    	/// <summary>
    	/// Builds each stored entry from a coordinate pair and a type in ReduceBookmark.
    	/// </summary>
    	private EditorService pointFactory;
    	/// <summary>
    	/// Tolerance handed to every ToolboxFactory created for a curve; DisablePage replaces it.
    	/// </summary>
    	private double flatness;

        /// <summary>
        /// Entries in insertion order; the read helpers take x from userDataSet, y from nextFilter
        /// and the type from lastPropStore.
        /// </summary>
        internal System.Collections.Generic.List<TemplateCollection> sessionEnabled;
        /// <summary>
        /// Cursor for ChangeDomain; it only moves forward there and is set directly by FormatDrive.
        /// </summary>
        private int readIndex;

        internal EmulatorSite(double tolerance, EditorService factory)
        {
            sessionEnabled = new System.Collections.Generic.List<TemplateCollection>();
            flatness = tolerance;
            pointFactory = factory;
        }

        /// <summary>
        /// Writes the entry's coordinates into x and y and returns its type; the index is not
        /// range-checked here, so callers must guard it.
        /// </summary>
        private int ReadPoint(int index, ref double x, ref double y)
        {
            x = sessionEnabled[index].userDataSet;
            y = sessionEnabled[index].nextFilter;
            return sessionEnabled[index].lastPropStore;
        }

        private int GetPointType(int index)
        {
            return sessionEnabled[index].lastPropStore;
        }

        /// <summary>
        /// Keeps only bit 128 of the type, so the result is either 0 or 128.
        /// </summary>
        private int GetPointFlag(int index)
        {
            return sessionEnabled[index].lastPropStore & 128;
        }

        /// <summary>
        /// Clears the stored points and sets a new tolerance for later curves; readIndex is left
        /// unchanged, so reading from the start again needs FormatDrive(0).
        /// </summary>
        internal void DisablePage(double tolerance)
        {
            sessionEnabled.Clear();
            flatness = tolerance;
        }

        /// <summary>
        /// Returns the type at the cursor and advances it; once the cursor reaches Count it returns
        /// 0 and leaves x and y untouched. With three entries, calls after FormatDrive(0) return
        /// the types of entries 0, 1, 2, then 0.
        /// </summary>
        internal override int ChangeDomain(ref double x, ref double y)
        {
            if (readIndex >= sessionEnabled.Count) return 0;
            return ReadPoint(readIndex++, ref x, ref y);
        }

        /// <summary>
        /// Reads the second-to-last entry; with fewer than two entries it returns 0 and leaves x
        /// and y as given.
        /// </summary>
        internal int ExitResource(ref double x, ref double y)
        {
            if (sessionEnabled.Count > 1) return ReadPoint(sessionEnabled.Count - 2, ref x, ref y);
            return (0);
        }

        /// <summary>
        /// Reads the last entry, or returns 0 without touching x and y when the list is empty.
        /// </summary>
        internal int FreeContext(ref double x, ref double y)
        {
            if (sessionEnabled.Count > 0) return ReadPoint(sessionEnabled.Count - 1, ref x, ref y);
            return (0);
        }

        internal void ReduceBookmark(double x, double y, int type)
        {
            sessionEnabled.Add(pointFactory.FindCommand(x, y, type));
        }

        /// <summary>
        /// Type 1 is the type DeleteCommand and CloseBitmap store for a move operator.
        /// </summary>
        internal void ExitMethod(double x, double y)
        {
            ReduceBookmark(x, y, 1);
        }

        /// <summary>
        /// Type 2 is stored for line operators and for curve vertices joined onto existing points
        /// in AddCurve.
        /// </summary>
        internal void DisconnectIcon(double x, double y)
        {
            ReduceBookmark(x, y, 2);
        }

        internal override void FormatDrive(int index)
        {
            readIndex = index;
        }

        /// <summary>
        /// Appends each vertex the curve emits until ToolbarType.DisablePage accepts the returned
        /// state. The condition groups as (ExitResource(state) &amp; joinStart) &amp;&amp; Count
        /// &gt; 0, so a vertex whose state passes ExitResource while points already exist is stored
        /// as 2 ORed with the flags, joining the curve to the previous point. The flags are ORed
        /// into every stored type.
        /// </summary>
        private void AddCurve(ToolboxFactory curve, int reserved = 0, bool joinStart = true)
        {
            double x1 = 0;
            double y1 = 0;
            int state;
            int flags = 0;

            // Called once, before any vertex is read from the curve.
            curve.IncreaseConfig();
            while (!ToolbarType.DisablePage(state = curve.FormatDrive(ref x1, ref y1, ref flags)))
            {
                if (ToolbarType.ExitResource(state) & joinStart && sessionEnabled.Count > 0) state = 2 | flags;
                ReduceBookmark(x1, y1, state | flags);
            }
        }

        /// <summary>
        /// Appends a (0, 0) entry of type 79, but only when the list is non-empty and
        /// ToolbarType.ChangeTreeNode accepts the last entry's type.
        /// </summary>
        internal void EnableComponent()
        {
            if (sessionEnabled.Count > 0)
            {
                if (ToolbarType.ChangeTreeNode(GetPointType(sessionEnabled.Count - 1)))
                {
                    ReduceBookmark(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Reads OperatorsCount operators from OperatorsStart and takes coordinates from Points
        /// starting at PointsStart. Moves and lines take 2 doubles, operator 2 takes 6, operators 3
        /// and 4 take 4, and close or any unknown code takes none. For operators 0, 1, 5 with
        /// points 0,0,10,0, pointIndex goes 0, then 2, then 4, and stays at 4 for the close.
        /// </summary>
        internal void DeleteCommand(MivaFen.Rendering.Core.GraphicPath path, PdfMatrix matrix, bool closePath, TemplateTree context)
        {
            double currentX = 0;
            double currentY = 0;

            double x2;
            double y2;
            double x3;
            double y3;
            double x;
            double y;

            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0: // move to
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        // currentX and currentY are kept in transformed space, and the curve cases
                        // rely on this for their start point.
                        matrix.TransformPoint(ref currentX, ref currentY);
                        ExitMethod(currentX, currentY);
                        break;
                    case 1: // line to
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref currentX, ref currentY);
                        DisconnectIcon(currentX, currentY);
                        break;
                    case 2: // curve with both control points
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        matrix.TransformPoint(ref x, ref y);
                        // The start point is already transformed, so only the three new points are
                        // transformed above.
                        ToolboxFactory curve = new ToolboxFactory(currentX, currentY, x2, y2, x3, y3, x, y, flatness, context);
                        AddCurve(curve);
                        currentX = x;
                        currentY = y;
                        break;
                    case 3: // curve, first control point at the current point
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x3, ref y3);
                        matrix.TransformPoint(ref x, ref y);
                        // Repeating the current point as the first control point gives
                        // ToolboxFactory a full cubic.
                        ToolboxFactory curve2 = new ToolboxFactory(currentX, currentY, currentX, currentY, x3, y3, x, y, flatness, context);
                        AddCurve(curve2);
                        currentX = x;
                        currentY = y;
                        break;
                    case 4: // curve, second control point at the end point
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x, ref y);
                        // The end point is passed twice, as the second control point and as the
                        // end.
                        ToolboxFactory curve3 = new ToolboxFactory(currentX, currentY, x2, y2, x, y, x, y, flatness, context);
                        AddCurve(curve3);
                        currentX = x;
                        currentY = y;
                        break;
                    // Leaves currentX and currentY unchanged, so a following curve without a move
                    // starts from the last end point.
                    case 5: // close path
                        EnableComponent();
                        break;
                }
                operatorIndex++;
            }

            // EnableComponent's check of the last type still decides whether the marker is
            // appended.
            if (closePath) EnableComponent();
        }


        /// <summary>
        /// Same walk as DeleteCommand, but coordinates are stored as they appear in Points, with no
        /// matrix transform.
        /// </summary>
        internal void CloseBitmap(MivaFen.Rendering.Core.GraphicPath path, bool closePath, TemplateTree context)
        {
            double currentX = 0;
            double currentY = 0;

            double x2;
            double y2;
            double x3;
            double y3;
            double x;
            double y;

            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0: // move to
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        ExitMethod(currentX, currentY);
                        break;
                    case 1: // line to
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        DisconnectIcon(currentX, currentY);
                        break;
                    case 2: // curve with both control points
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        ToolboxFactory curve = new ToolboxFactory(currentX, currentY, x2, y2, x3, y3, x, y, flatness, context);
                        AddCurve(curve);
                        currentX = x;
                        currentY = y;
                        break;
                    case 3: // curve, first control point at the current point
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        ToolboxFactory curve2 = new ToolboxFactory(currentX, currentY, currentX, currentY, x3, y3, x, y, flatness, context);
                        AddCurve(curve2);
                        currentX = x;
                        currentY = y;
                        break;
                    case 4: // curve, second control point at the end point
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        ToolboxFactory curve3 = new ToolboxFactory(currentX, currentY, x2, y2, x, y, x, y, flatness, context);
                        AddCurve(curve3);
                        currentX = x;
                        currentY = y;
                        break;
                    case 5: // close path
                        EnableComponent();
                        break;
                }
                operatorIndex++;
            }

            if (closePath) EnableComponent();
        }
    }

	
	/// <summary>
	/// Holds a coordinate pair and a type; the constructor does not set generatorID, so it starts
	/// null.
	/// </summary>
	internal class ConditionList
	{
		internal double lastPropStore;
		internal double userDataSet;
		internal int nextFilter;
		internal ConditionList generatorID;


		/// <summary>
		/// x goes into lastPropStore, y into userDataSet and type into nextFilter.
		/// </summary>
		internal ConditionList(double x, double y, int type)
		{
			this.lastPropStore = x;
			this.userDataSet = y;
			this.nextFilter = type;
		}
	}
}
