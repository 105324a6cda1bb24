/*
 * Turns a GraphicPath into a list of StubInvoker vertices, each holding a coordinate pair and a
 * BitmapQueue command word. OpenContext passes every point through a PdfMatrix first, while
 * ListPartition stores raw points. Both walk the operator array, append plain points directly, and
 * hand curves to the shared PathLayout, copying the vertices it yields. Vertices come from the
 * DeploymentType pool, so that pool's cursor decides which nodes are overwritten. The ToggleStore
 * override then reads the list back one vertex at a time through the activeValues cursor, which
 * SplitDomain repositions.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolboxLoader : PluginConverter
	{
		/// <summary>
		/// Reused for every curve segment; ToggleView refills it before each NavigateClient call.
		/// </summary>
		private PathLayout keywords;
		private readonly DeploymentType idCollection;
		/// <summary>
		/// Passed to every ToggleView call; set by the constructor and by ProcessXmlFile.
		/// </summary>
		private Double versionCount;
		internal List<StubInvoker> rootSyncObject;
		/// <summary>
		/// Read cursor into rootSyncObject, advanced by ToggleStore and set by SplitDomain.
		/// </summary>
		private Int32 activeValues = 0;

		internal ToolboxLoader(Double currentWindow, DeploymentType managerLength)
		{
			rootSyncObject = new List<StubInvoker>();
			versionCount = currentWindow;
			idCollection = managerLength;
			keywords = new PathLayout(0, 0, 0, 0, 0, 0, 0, 0, currentWindow, null);
		}

		/// <summary>
		/// Copies the entry's two coordinates out through the ref arguments and returns its command
		/// word.
		/// </summary>
		private Int32 NavigateTextFile(Int32 currentWindow, ref Double managerLength, ref Double currentMessage)
		{
			managerLength = rootSyncObject[currentWindow].managerLength;
			currentMessage = rootSyncObject[currentWindow].currentMessage;
			return rootSyncObject[currentWindow].currentWindow;
		}

		private Int32 JoinFile(Int32 currentWindow)
		{
			return rootSyncObject[currentWindow].currentWindow;
		}

		/// <summary>
		/// Empties the vertex list; the pool's own cursor is left where it is.
		/// </summary>
		internal void ProcessXmlFile(Double currentWindow)
		{
			rootSyncObject.Clear();
			versionCount = currentWindow;
		}

		internal override Int32 ToggleStore(ref Double currentWindow, ref Double managerLength)
		{
			// Returns the next vertex and advances the cursor; once the cursor reaches Count it
			// returns 0 and leaves the ref arguments unchanged.
			return activeValues >= rootSyncObject.Count ? 0 : NavigateTextFile(activeValues++, ref currentWindow, ref managerLength);
		}

		internal void ToggleDisk(Double currentWindow, Double managerLength, Int32 currentMessage)
		{
			rootSyncObject.Add(idCollection.ResolvePage(currentWindow, managerLength, currentMessage));
		}

		/// <summary>
		/// Appends a vertex with code 1 (BitmapQueue.managerLength); SelectForm below uses code 2.
		/// </summary>
		internal void SelectNode(Double currentWindow, Double managerLength)
		{
			ToggleDisk(currentWindow, managerLength, BitmapQueue.managerLength);
		}

		internal void SelectForm(Double currentWindow, Double managerLength)
		{
			ToggleDisk(currentWindow, managerLength, BitmapQueue.currentMessage);
		}

		internal override void SplitDomain(Int32 currentWindow)
		{
			activeValues = currentWindow;
		}

		/// <summary>
		/// Copies vertices from the layout until HideDockingPane returns a code of 0. managerLength
		/// holds flag bits OR-ed onto each stored code, and it is passed by ref, so the call may
		/// change it between vertices.
		/// </summary>
		private void NavigateClient(PathLayout currentWindow, Int32 managerLength = 0, Boolean currentMessage = true)
		{
			Double managerLengthSave = 0, currentMessageSave = 0;
			Int32 cmd = 0;
			currentWindow.CloneLine();
			while (!BitmapQueue.NavigateTextFile(cmd = currentWindow.HideDockingPane(ref managerLengthSave, ref currentMessageSave, ref managerLength)))
			{
				// A code-1 vertex from the layout is stored with code 2, as SelectForm would store
				// it, when currentMessage is true and the list already has a vertex.
				if (BitmapQueue.JoinFile(cmd) && currentMessage && rootSyncObject.Count > 0)
				{
					cmd = BitmapQueue.currentMessage | managerLength;
				}
				ToggleDisk(managerLengthSave, currentMessageSave, cmd | managerLength);
			}
		}

		/// <summary>
		/// Appends command 79 (flag 64 plus code 15) with zero coordinates, but only if the last
		/// vertex has a code from 1 to 14. An empty list, a last code of 0 or a previous 79 adds
		/// nothing, so repeated closes do not stack.
		/// </summary>
		internal void SaveSelection()
		{
			if (rootSyncObject.Count > 0 && BitmapQueue.ToggleStore(JoinFile(rootSyncObject.Count - 1)))
			{
				ToggleDisk(0, 0, BitmapQueue.activeValues | BitmapQueue.keywords);
			}
		}

		/// <summary>
		/// Every point is transformed by managerLength before being stored or used as a curve
		/// point; caption is handed to each ToggleView call.
		/// </summary>
		internal void OpenContext(GraphicPath currentWindow, PdfMatrix managerLength, Boolean currentMessage, GroupDictionary caption)
		{
			Double x = 0, y = 0;
			Double x1, y1, x2, y2, x3, y3;
			// Each operator consumes a fixed number of doubles from Points: two for 0 and 1, six
			// for 2, four for 3 and 4, none for 5. x and y hold the last end point, start at 0,0
			// and begin each curve.
			Int32 pointCount = currentWindow.PointsStart;
			for (var operatorIndex = currentWindow.OperatorsStart; operatorIndex < (currentWindow.OperatorsStart + currentWindow.OperatorsCount); operatorIndex++)
			{
				switch (currentWindow.Operators[operatorIndex])
				{
					case 0:
						x = currentWindow.Points[pointCount++];
						y = currentWindow.Points[pointCount++];
						managerLength.TransformPoint(ref x, ref y);
						SelectNode(x, y);
						break;
					case 1:
						x = currentWindow.Points[pointCount++];
						y = currentWindow.Points[pointCount++];
						managerLength.TransformPoint(ref x, ref y);
						SelectForm(x, y);
						break;
					case 2:
						x1 = currentWindow.Points[pointCount++];
						y1 = currentWindow.Points[pointCount++];
						x2 = currentWindow.Points[pointCount++];
						y2 = currentWindow.Points[pointCount++];
						x3 = currentWindow.Points[pointCount++];
						y3 = currentWindow.Points[pointCount++];
						managerLength.TransformPoint(ref x1, ref y1);
						managerLength.TransformPoint(ref x2, ref y2);
						managerLength.TransformPoint(ref x3, ref y3);
						keywords.ToggleView(x, y, x1, y1, x2, y2, x3, y3, versionCount, caption);
						NavigateClient(keywords);
						x = x3;
						y = y3;
						break;
					case 3:
						x2 = currentWindow.Points[pointCount++];
						y2 = currentWindow.Points[pointCount++];
						x3 = currentWindow.Points[pointCount++];
						y3 = currentWindow.Points[pointCount++];
						managerLength.TransformPoint(ref x2, ref y2);
						managerLength.TransformPoint(ref x3, ref y3);
						// The first control point repeats the current point (x, y).
						keywords.ToggleView(x, y, x, y, x2, y2, x3, y3, versionCount, caption);
						NavigateClient(keywords);
						x = x3;
						y = y3;
						break;
					case 4:
						x1 = currentWindow.Points[pointCount++];
						y1 = currentWindow.Points[pointCount++];
						x3 = currentWindow.Points[pointCount++];
						y3 = currentWindow.Points[pointCount++];
						managerLength.TransformPoint(ref x1, ref y1);
						managerLength.TransformPoint(ref x3, ref y3);
						// The end point is passed again in place of the second control point.
						keywords.ToggleView(x, y, x1, y1, x3, y3, x3, y3, versionCount, caption);
						NavigateClient(keywords);
						x = x3;
						y = y3;
						break;
					case 5:
						SaveSelection();
						break;
				}
			}
			// A true flag adds a final close even without a trailing operator 5; SaveSelection
			// skips it if the path already ended with one.
			if (currentMessage)
			{
				SaveSelection();
			}
		}

		/// <summary>
		/// Same walk as OpenContext with no transform, so points are stored exactly as given.
		/// </summary>
		internal void ListPartition(GraphicPath currentWindow, Boolean managerLength, GroupDictionary currentMessage)
		{
			Double x = 0, y = 0;
			Double x1, y1, x2, y2, x3, y3;
			Int32 pointCount = currentWindow.PointsStart;
			for (var operatorIndex = currentWindow.OperatorsStart; operatorIndex < (currentWindow.OperatorsStart + currentWindow.OperatorsCount); operatorIndex++)
			{
				switch (currentWindow.Operators[operatorIndex])
				{
					case 0:
						x = currentWindow.Points[pointCount++];
						y = currentWindow.Points[pointCount++];
						SelectNode(x, y);
						break;
					case 1:
						x = currentWindow.Points[pointCount++];
						y = currentWindow.Points[pointCount++];
						SelectForm(x, y);
						break;
					case 2:
						x1 = currentWindow.Points[pointCount++];
						y1 = currentWindow.Points[pointCount++];
						x2 = currentWindow.Points[pointCount++];
						y2 = currentWindow.Points[pointCount++];
						x3 = currentWindow.Points[pointCount++];
						y3 = currentWindow.Points[pointCount++];
						keywords.ToggleView(x, y, x1, y1, x2, y2, x3, y3, versionCount, currentMessage);
						NavigateClient(keywords);
						x = x3;
						y = y3;
						break;
					case 3:
						x2 = currentWindow.Points[pointCount++];
						y2 = currentWindow.Points[pointCount++];
						x3 = currentWindow.Points[pointCount++];
						y3 = currentWindow.Points[pointCount++];
						keywords.ToggleView(x, y, x, y, x2, y2, x3, y3, versionCount, currentMessage);
						NavigateClient(keywords);
						x = x3;
						y = y3;
						break;
					case 4:
						x1 = currentWindow.Points[pointCount++];
						y1 = currentWindow.Points[pointCount++];
						x3 = currentWindow.Points[pointCount++];
						y3 = currentWindow.Points[pointCount++];
						keywords.ToggleView(x, y, x1, y1, x3, y3, x3, y3, versionCount, currentMessage);
						NavigateClient(keywords);
						x = x3;
						y = y3;
						break;
					case 5:
						SaveSelection();
						break;
				}
			}
			if (managerLength)
			{
				SaveSelection();
			}
		}
	}
}
