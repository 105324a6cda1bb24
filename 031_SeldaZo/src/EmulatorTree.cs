/*
 * Turns a GraphicPath into a flat list of typed points that callers read back one at a time
 * through RemoveTreeNode. EditRegistry and HideXmlFile walk the path's operator codes and pull two
 * coordinates per point from Points. Single points become entries of type 1 or 2, and each curve
 * goes to the shared ConditionEditor, whose subdivision points RebuildCondition copies into the
 * list. Entries come from a TeltanexFactory pool, so rewinding that pool lets later calls
 * overwrite entries still held in pathInstance.
 */
using System;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class EmulatorTree : TeltanexContext
	{
		/// <summary>
		/// Reused for every curve: ChangeDialog clears its points, tolerances and cursor each time,
		/// so nothing carries over between curves.
		/// </summary>
		private ConditionEditor my_clipper = null;

        internal List<NodeEventArgs> pathInstance = new List<NodeEventArgs>();
		/// <summary>
		/// Read cursor for RemoveTreeNode; RemoveTemplate clears the list but leaves this
		/// unchanged, and only GenerateRegistry moves it.
		/// </summary>
		private int xindex = 0;

		private TeltanexFactory my_NodeEventArgsAllocator;
		/// <summary>
		/// Passed to ChangeDialog as its scale. Coordinates are multiplied by it before the
		/// fixed-threshold subdivision test and divided back afterwards, so a larger value makes
		/// the flattening finer.
		/// </summary>
		private double my_NodeTolerance;

		internal EmulatorTree(double tolerance, TeltanexFactory allocator)
		{
			my_NodeTolerance = tolerance;
			my_NodeEventArgsAllocator = allocator;
			my_clipper = new ConditionEditor(0.0d, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d, tolerance, null);
		}

		/// <summary>
		/// Entries keep x in categoryMap, y in fontInstance and the type in firstFont, the same
		/// layout TeltanexFactory.HideAddin fills in.
		/// </summary>
		private int GetType(int index, ref double x, ref double y)
		{
			x = pathInstance[index].categoryMap;
			y = pathInstance[index].fontInstance;
			return pathInstance[index].firstFont;
		}

		private int GetType(int index)
		{
			return pathInstance[index].firstFont;
		}

		internal void RemoveTemplate(double tolerance)
		{
			pathInstance.Clear();
			my_NodeTolerance = tolerance;
		}

		/// <summary>
		/// Returns 0 once the cursor is past the last entry; otherwise it yields that entry and
		/// advances.
		/// </summary>
		internal override int RemoveTreeNode(ref double x, ref double y)
		{
			if (xindex >= pathInstance.Count)
				return 0;
			return GetType(xindex++, ref x, ref y);
		}

        internal void EditPath(double x, double y, int type)
        {
            pathInstance.Add(my_NodeEventArgsAllocator.HideAddin(x, y, type));
        }

        internal void IncreaseNode(double x, double y)
        {
            EditPath(x, y, 1);
        }

        internal void SplitResource(double x, double y)
        {
            EditPath(x, y, 2);
        }

		internal override void GenerateRegistry(int index)
		{
			xindex = index;
		}

		private void RebuildCondition(ConditionEditor flattener, int level = 0, bool closeFigures = true)
		{
			double intialPointX = 0.0;
			double intialPointY = 0.0;
			int pointType;
			int pointFlags = 0;
			// Rewinds the flattener so JoinGroup starts again at its first point. JoinGroup
			// returns 1 for that point, 2 for later ones and 0 past the end.
			flattener.TestGroup();
			// pointFlags receives each point's stored type: 0 for the curve's two end points and
			// 128 for the points CheckBookmark adds. It is ORed into the type that is appended.
			while (!CommandProvider.FormatBuilder(pointType = flattener.JoinGroup(ref intialPointX, ref intialPointY, ref pointFlags)))
			{
				// When CommandProvider.RemoveTemplate accepts the type and the list already has
				// entries, the point is re-typed as 2, the type SplitResource uses.
				if (CommandProvider.RemoveTemplate(pointType) && closeFigures)
				{
					if (pathInstance.Count > 0)
					{
						pointType = 2 | pointFlags;
					}
				}
				EditPath(intialPointX, intialPointY, pointType | pointFlags);
            }
		}

		internal void CopyReference()
		{
			// Appends a type-79 entry at the origin only if the list is non-empty and
			// CommandProvider.CheckBookmark accepts the last entry's type.
			if (pathInstance.Count > 0)
				if (CommandProvider.CheckBookmark(GetType(pathInstance.Count - 1)))
					EditPath(0, 0, 79);
		}

		/// <summary>
		/// Points is consumed strictly in operator order, so each code must be matched by its
		/// coordinate pairs: one for codes 0 and 1, three for 2, two for 3 and 4, none for 5. For
		/// example, operators 0,2 read 2 + 6 = 8 values. Unknown codes read nothing.
		/// </summary>
		internal void EditRegistry(GraphicPath path, PdfMatrix matrix, bool closePath, ReferenceInfo pointPool)
		{
			double intialPathPointX = 0.0;
			double intialPathPointY = 0.0;
			double startingControlPointX;
			double startingControlPointY;
			double endControlPointX;
			double endControlPointY;
			double targetPointX;
			double targetPointY;
			int pointId = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
						intialPathPointX = path.Points[pointId++];
						intialPathPointY = path.Points[pointId++];
						// The transformed point is stored as the current point, so the next curve
						// uses it as its start without transforming it again.
						matrix.TransformPoint(ref intialPathPointX, ref intialPathPointY);
						IncreaseNode(intialPathPointX, intialPathPointY);
						break;

					case 1:
						intialPathPointX = path.Points[pointId++];
						intialPathPointY = path.Points[pointId++];
						matrix.TransformPoint(ref intialPathPointX, ref intialPathPointY);
						SplitResource(intialPathPointX, intialPathPointY);
						break;

					case 2:
						startingControlPointX = path.Points[pointId++];
						startingControlPointY = path.Points[pointId++];
						endControlPointX = path.Points[pointId++];
						endControlPointY = path.Points[pointId++];
						targetPointX = path.Points[pointId++];
						targetPointY = path.Points[pointId++];
						matrix.TransformPoint(ref startingControlPointX, ref startingControlPointY);
						matrix.TransformPoint(ref endControlPointX, ref endControlPointY);
						matrix.TransformPoint(ref targetPointX, ref targetPointY);
						my_clipper.ChangeDialog(intialPathPointX, intialPathPointY, startingControlPointX, startingControlPointY, endControlPointX, endControlPointY, targetPointX, targetPointY, my_NodeTolerance, pointPool);
						RebuildCondition(my_clipper);
						intialPathPointX = targetPointX;
						intialPathPointY = targetPointY;
						break;

					case 3:
						endControlPointX = path.Points[pointId++];
						endControlPointY = path.Points[pointId++];
						targetPointX = path.Points[pointId++];
						targetPointY = path.Points[pointId++];
						matrix.TransformPoint(ref endControlPointX, ref endControlPointY);
						matrix.TransformPoint(ref targetPointX, ref targetPointY);
						// Code 3 supplies only the second control point, and the current point
						// also serves as the first.
						my_clipper.ChangeDialog(intialPathPointX, intialPathPointY, intialPathPointX, intialPathPointY, endControlPointX, endControlPointY, targetPointX, targetPointY, my_NodeTolerance, pointPool);
						RebuildCondition(my_clipper);
						intialPathPointX = targetPointX;
						intialPathPointY = targetPointY;
						break;

					case 4:
						startingControlPointX = path.Points[pointId++];
						startingControlPointY = path.Points[pointId++];
						targetPointX = path.Points[pointId++];
						targetPointY = path.Points[pointId++];
						matrix.TransformPoint(ref startingControlPointX, ref startingControlPointY);
						matrix.TransformPoint(ref targetPointX, ref targetPointY);
						// Code 4 repeats the target as the second control point, so one control
						// point shapes the curve.
						my_clipper.ChangeDialog(intialPathPointX, intialPathPointY, startingControlPointX, startingControlPointY, targetPointX, targetPointY, targetPointX, targetPointY, my_NodeTolerance, pointPool);
						RebuildCondition(my_clipper);
						intialPathPointX = targetPointX;
						intialPathPointY = targetPointY;
						break;

					case 5:
						CopyReference();
						break;
				}
				operatorIndex++;
			}
			// Adds the same closing entry as code 5, under the same check on the last entry.
			if (closePath)
			{
				CopyReference();
			}
		}

		/// <summary>
		/// Same walk as EditRegistry, but coordinates are stored as given, with no matrix applied.
		/// </summary>
		internal void HideXmlFile(GraphicPath path, bool closePath, ReferenceInfo pointPool)
		{
			double intialPathPointX = 0.0;
			double intialPathPointY = 0.0;
			double startingControlPointX;
			double startingControlPointY;
			double endControlPointX;
			double endControlPointY;
			double targetPointX;
			double targetPointY;
			int pointId = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
						intialPathPointX = path.Points[pointId++];
						intialPathPointY = path.Points[pointId++];
						IncreaseNode(intialPathPointX, intialPathPointY);
						break;

					case 1:
						intialPathPointX = path.Points[pointId++];
						intialPathPointY = path.Points[pointId++];
						SplitResource(intialPathPointX, intialPathPointY);
						break;

					case 2:
						startingControlPointX = path.Points[pointId++];
						startingControlPointY = path.Points[pointId++];
						endControlPointX = path.Points[pointId++];
						endControlPointY = path.Points[pointId++];
						targetPointX = path.Points[pointId++];
						targetPointY = path.Points[pointId++];
						my_clipper.ChangeDialog(intialPathPointX, intialPathPointY, startingControlPointX, startingControlPointY, endControlPointX, endControlPointY, targetPointX, targetPointY, my_NodeTolerance, pointPool);
						RebuildCondition(my_clipper);
						intialPathPointX = targetPointX;
						intialPathPointY = targetPointY;
						break;

					case 3:
						endControlPointX = path.Points[pointId++];
						endControlPointY = path.Points[pointId++];
						targetPointX = path.Points[pointId++];
						targetPointY = path.Points[pointId++];
						my_clipper.ChangeDialog(intialPathPointX, intialPathPointY, intialPathPointX, intialPathPointY, endControlPointX, endControlPointY, targetPointX, targetPointY, my_NodeTolerance, pointPool);
						RebuildCondition(my_clipper);
						intialPathPointX = targetPointX;
						intialPathPointY = targetPointY;
						break;

					case 4:
						startingControlPointX = path.Points[pointId++];
						startingControlPointY = path.Points[pointId++];
						targetPointX = path.Points[pointId++];
						targetPointY = path.Points[pointId++];
						my_clipper.ChangeDialog(intialPathPointX, intialPathPointY, startingControlPointX, startingControlPointY, targetPointX, targetPointY, targetPointX, targetPointY, my_NodeTolerance, pointPool);
						RebuildCondition(my_clipper);
						intialPathPointX = targetPointX;
						intialPathPointY = targetPointY;
						break;

					case 5:
						CopyReference();
						break;
				}
				operatorIndex++;
			}
			if (closePath)
			{
				CopyReference();
			}
		}
	}
}
