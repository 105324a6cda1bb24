/*
 * Turns a linked list of path items into a flat list of ImageInfo vertices, each made by the
 * MethodConverter from x, y and a command value. Moves and lines become one vertex each; the three
 * curve forms go to ActivityService, whose output RegisterIcon appends point by point; a close
 * item goes through OpenPath. CheckPane maps every point through a PdfMatrix first, while
 * ReplaceMenu uses points as given. Readers walk the finished list with the cursor-based
 * AttachComponent, rewound by CloneResource, or look at the last two vertices with InsertBuilder
 * and CheckStream.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class DirectoryService : OptionsQueue
	{
		/// <summary>
		/// Builds every vertex entry; CloseDirectory is the only place entries are created and
		/// added.
		/// </summary>
		private MethodConverter urlDisposed;

		/// <summary>
		/// Handed unchanged to each ActivityService built here; PrintSymbol replaces it.
		/// </summary>
		private double childContainer;

		internal List<ImageInfo> syncObjectSet;

		/// <summary>
		/// Read cursor for the public AttachComponent; only that method advances it and
		/// CloneResource sets it.
		/// </summary>
		private int keywordsList;

		internal DirectoryService(double parentData, MethodConverter messageInstance)
		{
			syncObjectSet = new List<ImageInfo>();
			childContainer = parentData;
			urlDisposed = messageInstance;
		}

		/// <summary>
		/// Copies the vertex's two coordinates into the ref arguments and returns its command
		/// value; the index is not range-checked, so callers must keep it below Count.
		/// </summary>
		private int AttachComponent(int parentData, ref double messageInstance, ref double childVariable)
		{
			messageInstance = syncObjectSet[parentData].messageInstance;
			childVariable = syncObjectSet[parentData].childVariable;
			return syncObjectSet[parentData].parentData;
		}

		private int DeploySymbol(int parentData)
		{
			return syncObjectSet[parentData].parentData;
		}

		/// <summary>
		/// Keeps only bit 0x80 of the vertex's command, so the result is either 0 or 128.
		/// </summary>
		private int DisableTextFile(int parentData)
		{
			return syncObjectSet[parentData].parentData & 0x80;
		}

		/// <summary>
		/// Starts a new vertex list and sets the value later curves receive; the read cursor is
		/// left where it was.
		/// </summary>
		internal void PrintSymbol(double parentData)
		{
			syncObjectSet.Clear();
			childContainer = parentData;
		}

		/// <summary>
		/// Returns the next vertex's command and advances the cursor, or returns 0 without touching
		/// the ref arguments once every vertex has been read.
		/// </summary>
		internal override int AttachComponent(ref double parentData, ref double messageInstance)
		{
			if (keywordsList >= syncObjectSet.Count)
			{
				return 0;
			}
			return AttachComponent(keywordsList++, ref parentData, ref messageInstance);
		}

		/// <summary>
		/// With fewer than two vertices this returns 0 and leaves the ref arguments as they were;
		/// InsertBuilder does the same for the last vertex when the list is empty.
		/// </summary>
		internal int CheckStream(ref double parentData, ref double messageInstance)
		{
			if (syncObjectSet.Count > 1)
			{
				return AttachComponent(syncObjectSet.Count - 2, ref parentData, ref messageInstance);
			}
			return 0;
		}

		internal int InsertBuilder(ref double parentData, ref double messageInstance)
		{
			if (syncObjectSet.Count > 0)
			{
				return AttachComponent(syncObjectSet.Count - 1, ref parentData, ref messageInstance);
			}
			return 0;
		}

		internal void CloseDirectory(double parentData, double messageInstance, int childVariable)
		{
			syncObjectSet.Add(urlDisposed.ShowDialog(parentData, messageInstance, childVariable));
		}

		/// <summary>
		/// ClearEditor stores command 1 and BatchBuildPath stores command 2, matching path items 1
		/// and 2.
		/// </summary>
		internal void ClearEditor(double parentData, double messageInstance)
		{
			CloseDirectory(parentData, messageInstance, 1);
		}

		internal void BatchBuildPath(double parentData, double messageInstance)
		{
			CloseDirectory(parentData, messageInstance, 2);
		}

		internal override void CloneResource(int parentData)
		{
			keywordsList = parentData;
		}

		/// <summary>
		/// ReduceAssistant rewinds the curve, then each CloneResource call yields a point and
		/// command until WindowSerializer.PrintSymbol ends the loop. When childVariable is true and
		/// vertices already exist, a command accepted by WindowSerializer.CheckStream is rewritten
		/// to 2 with its flag bits kept, so the curve's first point is stored like a BatchBuildPath
		/// vertex.
		/// </summary>
		private void RegisterIcon(ActivityService parentData, int messageInstance = 0, bool childVariable = true)
		{
			double x = 0.0;
			double y = 0.0;
			int flags = 0;
			parentData.ReduceAssistant();
			int command;
			while (!WindowSerializer.PrintSymbol(command = parentData.CloneResource(ref x, ref y, ref flags)))
			{
				if (WindowSerializer.CheckStream(command) && childVariable && syncObjectSet.Count > 0)
				{
					command = (2 | flags);
				}
				CloseDirectory(x, y, command | flags);
			}
		}

		/// <summary>
		/// Appends a vertex at (0, 0) with command value 79, but only when the list is not empty
		/// and the last vertex's command passes WindowSerializer.DeploySymbol.
		/// </summary>
		internal void OpenPath()
		{
			if (syncObjectSet.Count > 0 && WindowSerializer.DeploySymbol(DeploySymbol(syncObjectSet.Count - 1)))
			{
				CloseDirectory(0.0, 0.0, 79);
			}
		}

		internal void CheckPane(GraphicPathItem parentData, PdfMatrix messageInstance, bool childVariable, SelectionInvoker rootWindow)
		{
			// Last end point after transformation; it starts at (0, 0), so a curve before any move
			// begins at the origin.
			double currentX = 0.0;
			double currentY = 0.0;
			for (; parentData != null; parentData = parentData.Next)
			{
				// Item values other than 1 to 6 fall through the switch and add nothing.
				switch (parentData.ItemCommand)
				{
				case 1:
					currentX = parentData.Points[0];
					currentY = parentData.Points[1];
					messageInstance.TransformPoint(ref currentX, ref currentY);
					ClearEditor(currentX, currentY);
					break;
				case 2:
					currentX = parentData.Points[0];
					currentY = parentData.Points[1];
					messageInstance.TransformPoint(ref currentX, ref currentY);
					BatchBuildPath(currentX, currentY);
					break;
				case 3:
				{
					double x1 = parentData.Points[0];
					double y1 = parentData.Points[1];
					double x2 = parentData.Points[2];
					double y2 = parentData.Points[3];
					double x3 = parentData.Points[4];
					double y3 = parentData.Points[5];
					messageInstance.TransformPoint(ref x1, ref y1);
					messageInstance.TransformPoint(ref x2, ref y2);
					messageInstance.TransformPoint(ref x3, ref y3);
					ActivityService curve = new ActivityService(currentX, currentY, x1, y1, x2, y2, x3, y3, childContainer, rootWindow);
					RegisterIcon(curve);
					currentX = x3;
					currentY = y3;
					break;
				}
				// The current point doubles as the first control point: current (1,1) with item
				// points (2,2) and (3,3) gives ActivityService the points (1,1), (1,1), (2,2),
				// (3,3).
				case 4:
				{
					double x2 = parentData.Points[0];
					double y2 = parentData.Points[1];
					double x3 = parentData.Points[2];
					double y3 = parentData.Points[3];
					messageInstance.TransformPoint(ref x2, ref y2);
					messageInstance.TransformPoint(ref x3, ref y3);
					ActivityService curve = new ActivityService(currentX, currentY, currentX, currentY, x2, y2, x3, y3, childContainer, rootWindow);
					RegisterIcon(curve);
					currentX = x3;
					currentY = y3;
					break;
				}
				// The end point is repeated as the second control point, giving start, (x1,y1),
				// end, end.
				case 5:
				{
					double x1 = parentData.Points[0];
					double y1 = parentData.Points[1];
					double x3 = parentData.Points[2];
					double y3 = parentData.Points[3];
					messageInstance.TransformPoint(ref x1, ref y1);
					messageInstance.TransformPoint(ref x3, ref y3);
					ActivityService curve = new ActivityService(currentX, currentY, x1, y1, x3, y3, x3, y3, childContainer, rootWindow);
					RegisterIcon(curve);
					currentX = x3;
					currentY = y3;
					break;
				}
				case 6:
					OpenPath();
					break;
				}
			}
			// OpenPath itself checks the last vertex, so this extra call may add nothing.
			if (childVariable)
			{
				OpenPath();
			}
		}

		/// <summary>
		/// Same walk as CheckPane, but item coordinates are stored without a matrix transform.
		/// </summary>
		internal void ReplaceMenu(GraphicPathItem parentData, bool messageInstance, SelectionInvoker childVariable)
		{
			double currentX = 0.0;
			double currentY = 0.0;
			GraphicPathItem next;
			for (; parentData != null; parentData = next)
			{
				switch (parentData.ItemCommand)
				{
				case 1:
					currentX = parentData.Points[0];
					currentY = parentData.Points[1];
					ClearEditor(currentX, currentY);
					break;
				case 2:
					currentX = parentData.Points[0];
					currentY = parentData.Points[1];
					BatchBuildPath(currentX, currentY);
					break;
				case 3:
				{
					double x1 = parentData.Points[0];
					double y1 = parentData.Points[1];
					double x2 = parentData.Points[2];
					double y2 = parentData.Points[3];
					double x3 = parentData.Points[4];
					double y3 = parentData.Points[5];
					ActivityService curve = new ActivityService(currentX, currentY, x1, y1, x2, y2, x3, y3, childContainer, childVariable);
					RegisterIcon(curve);
					currentX = x3;
					currentY = y3;
					break;
				}
				case 4:
				{
					double x2 = parentData.Points[0];
					double y2 = parentData.Points[1];
					double x3 = parentData.Points[2];
					double y3 = parentData.Points[3];
					ActivityService curve = new ActivityService(currentX, currentY, currentX, currentY, x2, y2, x3, y3, childContainer, childVariable);
					RegisterIcon(curve);
					currentX = x3;
					currentY = y3;
					break;
				}
				case 5:
				{
					double x1 = parentData.Points[0];
					double y1 = parentData.Points[1];
					double x3 = parentData.Points[2];
					double y3 = parentData.Points[3];
					ActivityService curve = new ActivityService(currentX, currentY, x1, y1, x3, y3, x3, y3, childContainer, childVariable);
					RegisterIcon(curve);
					currentX = x3;
					currentY = y3;
					break;
				}
				case 6:
					OpenPath();
					break;
				}
				next = parentData.Next;
			}
			if (messageInstance)
			{
				OpenPath();
			}
		}
	}
}
