/*
 * Turns path vertices into 1/256-unit edges, optionally clipped to a box, and feeds them to the
 * childWindow accumulator, then reads that accumulator back row by row as coverage spans. Vertices
 * come in through ViewMemory or FreePartition, which read a vertex source until its end marker and
 * pass each point to LoadPath. LoadPath picks start-subpath, line or close by verb. With clipping
 * on, segments go through an outcode test and parametric clipping that also emits box corners, so
 * the filled outline keeps following the box edge. After all edges are in, FindProcess is called
 * once, then PublishVector is called until it returns false. DisposeStore puts a stroke stage,
 * plus a dash stage if needed, in front of the same input.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{	
	
	internal class PathEditor
	{
		internal PathEditor(MethodCollection namesList)
		{
			this.nameInstance = new TeltanexQueue();
			this.uriCollection = new ActionFactory();
			this.localForm = new CommandStack(this.nameInstance, this.uriCollection);
			this.lineHeader = new StubType();
			this.childWindow = namesList;
		}
		
		internal MivaFen.Graphics.PdfFillMode EnableDevice
		{
			get
			{
				return this.currentQuery;
			}
			set
			{
				this.currentQuery = value;
			}
		}
		
		internal void AttachResource()
		{
			// Resets for a new path: accumulator, fill mode, subpath start and state are cleared
			// and clipping is turned off, so a clip box has to be set with DeployTextFile after
			// this call.
			this.childWindow.ReduceCondition();
			this.currentQuery = MivaFen.Graphics.PdfFillMode.None;
			this.colorMap = 0;
			this.pathInitialized = 0;
			this.firstTemplate = PathEditor.SubpathState.None;
			this.firstLine = false;
			this.firstTemplate = PathEditor.SubpathState.None;
			this.nameInstance.JoinIcon();
			this.uriCollection.JoinIcon();
		}
		
		internal void DeployTextFile(double namesList, double nextUri, double nameInstance, double lineHeader)
		{
			// Stores the clip box in 1/256 units and turns clipping on; for example 10.5 becomes
			// 2688.
			this.activeMiddleware.X1 = (int)(namesList * (int)PathEditor.FixedPoint.One);
			this.activeMiddleware.Y1 = (int)(nextUri * (int)PathEditor.FixedPoint.One);
			this.activeMiddleware.X2 = (int)(nameInstance * (int)PathEditor.FixedPoint.One);
			this.activeMiddleware.Y2 = (int)(lineHeader * (int)PathEditor.FixedPoint.One);
			this.firstLine = true;
		}
		
		internal void LoadPath(double namesList, double nextUri, int nameInstance)
		{
			// Three verb tests pick close, start-subpath or line; a verb matching none of them is
			// ignored. Coordinates are truncated to 1/256 units, so 1.5 becomes 384.
			if (ConditionService.DeployTextFile(nameInstance))
			{
				this.JoinForm();
			}
			else
			{
				if (ConditionService.SaveNode(nameInstance))
				{
					this.UnregisterDisk((int)(namesList * (int)PathEditor.FixedPoint.One), (int)(nextUri * (int)PathEditor.FixedPoint.One));
				}
				else
				{
					if (ConditionService.EnableWindow(nameInstance))
					{
						this.AttachEditor((int)(namesList * (int)PathEditor.FixedPoint.One), (int)(nextUri * (int)PathEditor.FixedPoint.One));
					}
				}
			}
		}
		
		internal void UnregisterDisk(int namesList, int nextUri)
		{
			// With clipping, any open subpath is closed first, and the point is saved both as the
			// next segment start and as the point a later close returns to. The subpath is opened
			// here only if the point's outcode is 0; otherwise QuoteForm opens it where a later
			// segment enters the box.
			if (this.firstLine)
			{
				if (this.childWindow.CheckSelection)
				{
					this.AttachResource();
				}
				if (this.firstTemplate == PathEditor.SubpathState.Open)
				{
					this.JoinForm();
				}
				this.editorObject = this.nownavigator = namesList;
				this.hasNotifiedUnlock = this.alarmId = nextUri;
				this.firstTemplate = PathEditor.SubpathState.None;
				this.selectedRow = this.RegisterGroup(namesList, nextUri, this.activeMiddleware);
				if (this.selectedRow == 0)
				{
					this.SaveEmulator(namesList, nextUri);
				}
			}
			else
			{
				this.SaveEmulator(namesList, nextUri);
			}
		}
		
		internal void AttachEditor(int namesList, int nextUri)
		{
			if (this.firstLine)
			{
				this.QuoteForm(namesList, nextUri);
			}
			else
			{
				this.NavigateBuilder(namesList, nextUri);
			}
		}
		
		internal void JoinForm()
		{
			if (this.firstTemplate != PathEditor.SubpathState.Open)
			{
				return;
			}
			// With clipping, the closing edge back to the saved start goes through QuoteForm
			// first, so its visible part is emitted before RemoveAssistant joins the last emitted
			// point to the first one.
			if (this.firstLine)
			{
				this.QuoteForm(this.nownavigator, this.alarmId);
			}
			this.RemoveAssistant();
		}
		
		internal int UncheckResource(int namesList, bool nextUri)
		{
			// Shifting right by 9 removes the <<9 scale that PublishVector puts on areas. Under
			// EvenOdd the value folds with period 512, so 300 becomes 212 and 600 becomes 88
			// (600&511). Values above 255 clamp to 255. With nextUri true the result is only 0 or
			// 255, split at 127.
			int i = namesList >> 9;
			if (i < 0)
			{
				i = -i;
			}
			if (this.currentQuery == MivaFen.Graphics.PdfFillMode.EvenOdd)
			{
				i &= 511;
				if (i > 256)
				{
					i = 512 - i;
				}
			}
			if (nextUri)
			{
				i = ((i <= 127) ? 0 : 255);
			}
			if (i > 255)
			{
				i = 255;
			}
			return i;
		}
		
		/// <summary>
		/// Must run before PublishVector: it closes any open subpath, calls the accumulator's
		/// DeployTextFile and sets the row cursor to its first row; false means the accumulator has
		/// nothing to read.
		/// </summary>
		internal bool FindProcess()
		{
			this.JoinForm();
			this.childWindow.DeployTextFile();
			if (this.childWindow.ViewSelection == null)
			{
				return false;
			}
			this.currentPageForm = this.childWindow.containerSet;
			return true;
		}
		
		internal bool PublishVector(QueueDictionary namesList, bool nextUri, double nameInstance)
		{
			// Emits the next non-empty row into namesList and returns true, or returns false once
			// the cursor passes the accumulator's last row; empty rows are skipped. Cells arrive
			// as a list linked through outputID. Cover is a running sum over the row, and the area
			// values of cells sharing an x are added into one delta.
			bool hasRow = true;
			while (hasRow)
			{
				if (this.currentPageForm > this.childWindow.currentQuery)
				{
					hasRow = false;
					break;
				}
				namesList.SaveNode(this.currentPageForm);
				SolutionSet solutionSet = this.childWindow.LoadPath((uint)this.currentPageForm);
				int cover = 0;
				int area = 0;
				while (solutionSet != null)
				{
					int x = solutionSet.namesList;
					int delta = solutionSet.lineHeader;
					cover += solutionSet.nameInstance;
					while ((solutionSet = solutionSet.outputID) != null && solutionSet.namesList == x)
					{
						delta += solutionSet.lineHeader;
						cover += solutionSet.nameInstance;
					}
					// A nonzero delta means the pixel at x is only partly covered, so it gets its
					// own alpha from cover minus delta, and the following span starts one pixel
					// later.
					if (delta != 0)
					{
						area = (int)((double)cover * nameInstance);
						int alpha = this.UncheckResource((area << 9) - delta, nextUri);
						if (alpha != 0)
						{
							namesList.EnableWindow(x, alpha);
						}
						x++;
					}
					// The gap up to the next cell is filled at the running cover; for example, a
					// cell at 3 and the next at 7 give a span from x 4 of length 3.
					if (solutionSet != null && solutionSet.namesList > x)
					{
						area = (int)((double)cover * nameInstance);
						int alpha = this.UncheckResource(area << 9, nextUri);
						if (alpha != 0)
						{
							namesList.ViewSelection(x, solutionSet.namesList - x, alpha);
						}
					}
				}
				// UpdateTreeNode gives the span count, and a row with spans ends the search with
				// hasRow still true.
				if (namesList.UpdateTreeNode() != 0)
				{
					break;
				}
				this.currentPageForm++;
			}
			if (hasRow)
			{
				// The cursor moves past the emitted row so the next call continues below it.
				namesList.InsertStream(this.currentPageForm);
				this.currentPageForm++;
			}
			return hasRow;
		}
		
		internal void ViewMemory(DriveContext namesList, int nextUri = 0)
		{
			double x = 0.0;
			double y = 0.0;
			// Rewinds the vertex source to nextUri and feeds each vertex to LoadPath until
			// InsertStream recognises the verb as the end marker.
			namesList.DeployDirectory(nextUri);
			int verb;
			while (!ConditionService.InsertStream(verb = namesList.CheckSelection(ref x, ref y)))
			{
				this.LoadPath(x, y, verb);
			}
		}
		
		internal void FreePartition(StubType namesList, MivaFen.Graphics.PdfMatrix nextUri)
		{
			double x = 0.0;
			double y = 0.0;
			namesList.DeployDirectory(0);
			int verb;
			while (!ConditionService.InsertStream(verb = namesList.CheckSelection(ref x, ref y)))
			{
				// Same loop as ViewMemory, but it starts the source at 0 and maps each point
				// through the matrix before it reaches LoadPath.
				nextUri.TransformPoint(ref x, ref y);
				this.LoadPath(x, y, verb);
			}
		}
		
		
		private void SaveEmulator(int namesList, int nextUri)
		{
			// Opens a subpath: the current one is closed if open, the accumulator starts at the
			// point, and the point is kept as the target of the close.
			if (this.firstTemplate == PathEditor.SubpathState.Open)
			{
				this.RemoveAssistant();
			}
			this.childWindow.EnableDevice(namesList, nextUri);
			this.colorMap = namesList;
			this.pathInitialized = nextUri;
			this.firstTemplate = PathEditor.SubpathState.Open;
		}
		
		private void NavigateBuilder(int namesList, int nextUri)
		{
			// Adds a line to the point, but only once a subpath has been opened.
			if (this.firstTemplate != PathEditor.SubpathState.None)
			{
				this.childWindow.AttachResource(namesList, nextUri);
				this.firstTemplate = PathEditor.SubpathState.Open;
			}
		}
		
		internal void RemoveAssistant()
		{
			// The close draws a line back to the first emitted point and sets the state to Closed,
			// so a second call does nothing.
			if (this.firstTemplate == PathEditor.SubpathState.Open)
			{
				this.childWindow.AttachResource(this.colorMap, this.pathInitialized);
				this.firstTemplate = PathEditor.SubpathState.Closed;
			}
		}
		
		internal void QuoteForm(int namesList, int nextUri)
		{
			// Equal outcodes mean either both points are inside (0) and the point is emitted, or
			// both share the same outside zone and nothing is emitted. Different outcodes send the
			// segment to ShowControl, and its points are emitted in order. The previous point and
			// outcode are updated in every case.
			int outcode = this.RegisterGroup(namesList, nextUri, this.activeMiddleware);
			if (this.selectedRow == outcode)
			{
				if (outcode == 0)
				{
					if (this.firstTemplate == PathEditor.SubpathState.None)
					{
						this.SaveEmulator(namesList, nextUri);
					}
					else
					{
						this.NavigateBuilder(namesList, nextUri);
					}
				}
			}
			else
			{
				int[] clipX = new int[4];
				int[] clipY = new int[4];
				int count = this.ShowControl(this.editorObject, this.hasNotifiedUnlock, namesList, nextUri, this.activeMiddleware, clipX, clipY);
				int index = 0;
				while (count-- > 0)
				{
					if (this.firstTemplate == PathEditor.SubpathState.None)
					{
						this.SaveEmulator(clipX[index], clipY[index]);
					}
					else
					{
						this.NavigateBuilder(clipX[index], clipY[index]);
					}
					index++;
				}
			}
			this.selectedRow = outcode;
			this.editorObject = namesList;
			this.hasNotifiedUnlock = nextUri;
		}
		
		internal int RegisterGroup(int namesList, int nextUri, MivaFen.Rendering.Core.BoundingBox nameInstance)
		{
			// Outcode bits: bit 0 right of X2, bit 1 above Y2, bit 2 left of X1, bit 3 below Y1. A
			// point left of and above the box gives 4|2 = 6, and 0 means inside or on an edge.
			int left = (namesList < nameInstance.X1) ? 1 : 0;
			int below = (nextUri < nameInstance.Y1) ? 1 : 0;
			bool right = namesList > nameInstance.X2;
			int above = (nextUri > nameInstance.Y2) ? 1 : 0;
			return (((right ? 1 : 0) | above << 1) | left << 2) | below << 3;
		}
		
		internal int ShowControl(int namesList, int nextUri, int nameInstance, int lineHeader, MivaFen.Rendering.Core.BoundingBox outputID, int[] containerSet, int[] activeVariable)
		{
			// Clips the segment from (namesList, nextUri) to (nameInstance, lineHeader) by its
			// parameter t against the box. It writes x values to containerSet and y values to
			// activeVariable and returns how many it wrote, at most three. Besides entry and exit
			// points it writes a box corner where the segment passes beside the box.
			int index = 0;
			double dx = (double)(nameInstance - namesList);
			double dy = (double)(lineHeader - nextUri);
			int count = 0;
			if (dx == 0.0)
			{
				// A zero delta becomes about ±1e-30, so the divisions below give huge parameters
				// instead of dividing by zero.
				dx = ((namesList > outputID.X1) ? -1E-30f : 1E-30f);
			}
			float nearX;
			float farX;
			if (dx > 0.0)
			{
				nearX = outputID.X1;
				farX = outputID.X2;
			}
			else
			{
				nearX = outputID.X2;
				farX = outputID.X1;
			}
			double tNearX = ((double)nearX - (double)namesList) / dx;
			if (dy == 0.0)
			{
				dy = ((nextUri > outputID.Y1) ? -1E-30f : 1E-30f);
			}
			double nearY;
			double farY;
			if (dy > 0.0)
			{
				nearY = outputID.Y1;
				farY = outputID.Y2;
			}
			else
			{
				nearY = outputID.Y2;
				farY = outputID.Y1;
			}
			double tNearY = (nearY - (double)nextUri) / dy;
			double tMin;
			double tMax;
			if (tNearX < tNearY)
			{
				tMin = tNearX;
				tMax = tNearY;
			}
			else
			{
				tMin = tNearY;
				tMax = tNearX;
			}
			// A tMin in (0, 1] means the segment reaches the corner region at (nearX, nearY)
			// first, so that corner is written.
			if (tMin <= 1.0 && 0.0 < tMin)
			{
				containerSet[index] = (int)nearX;
				activeVariable[index] = (int)nearY;
				index++;
				count++;
			}
			if (tMax <= 1.0)
			{
				double tFarX = ((double)farX - (double)namesList) / dx;
				double tFarY = (farY - (double)nextUri) / dy;
				double tFar = (tFarX < tFarY) ? tFarX : tFarY;
				// Example: box 0..100, segment (-50,50) to (50,50) gives tNearX 0.5, tFarX 1.5 and
				// huge tNearY and tFarY, so the entry (0, 50) and then the endpoint (50, 50) are
				// written and 2 is returned.
				if (tMax > 0.0 || tFar > 0.0)
				{
					if (tMax <= tFar)
					{
						if (tMax > 0.0)
						{
							if (tNearX > tNearY)
							{
								containerSet[index] = (int)((double)nearX + 0.5);
								activeVariable[index] = (int)((double)nextUri + dy * tNearX + 0.5);
							}
							else
							{
								containerSet[index] = (int)((double)namesList + dx * tNearY + 0.5);
								activeVariable[index] = (int)(nearY + 0.5);
							}
							index++;
							count++;
						}
						if (tFar < 1.0)
						{
							if (tFarX < tFarY)
							{
								containerSet[index] = (int)((double)farX + 0.5);
								activeVariable[index] = (int)((double)nextUri + dy * tFarX + 0.5);
							}
							else
							{
								containerSet[index] = (int)((double)namesList + dx * tFarY + 0.5);
								activeVariable[index] = (int)(farY + 0.5);
							}
						}
						else
						{
							containerSet[index] = nameInstance;
							activeVariable[index] = lineHeader;
						}
						index++;
						count++;
					}
					else
					{
						// A tMax beyond tFar means the segment misses the box, so a single corner
						// on the side it passes is written.
						if (tNearX > tNearY)
						{
							containerSet[index] = (int)((double)nearX + 0.5);
							activeVariable[index] = (int)(farY + 0.5);
						}
						else
						{
							containerSet[index] = (int)((double)farX + 0.5);
							activeVariable[index] = (int)(nearY + 0.5);
						}
						index++;
						count++;
					}
				}
			}
			return count;
		}
		
		internal double DisposeStore(DriveContext namesList, MivaFen.Rendering.Core.StrokeContext nextUri, MivaFen.Graphics.PdfMatrix nameInstance, double lineHeader = 1.0, bool outputID = false, bool containerSet = false)
		{
			// Sets join, cap, miter limit and width on localForm, puts the stroker (and a dasher
			// for a dash pattern) in front of namesList, then feeds the outline through
			// FreePartition. It returns 2.5 only when the original width is under 0.1, the device
			// width stays under 0.75 and containerSet is false, and 1.0 otherwise; for example,
			// width 0.05 at scale 10 gives device width 0.5 and returns 2.5.
			double scale = DeviceStack.ReduceConnection(nameInstance);
			double lineWidth = nextUri.LineWidth;
			// A device width under 0.3 is raised to one device unit: width 0.1 at scale 2 gives
			// 0.2, so the width becomes 0.5.
			if (lineWidth * scale < 0.3)
			{
				lineWidth = 1.0 / scale;
			}
			if (lineWidth >= 1.0 && containerSet)
			{
				lineWidth *= 0.7;
			}
			if (nextUri.DashPattern == null || nextUri.DashPattern.Length == 0)
			{
				this.localForm.HideRegistry();
				this.localForm.BuildFunction = nextUri.LineJoin;
				this.localForm.FreeContext = nextUri.LineCap;
				this.localForm.ShowControl = (float)nextUri.MiterLimit;
				this.localForm.RegisterGroup = (float)lineWidth;
				this.lineHeader.EnableWindow(namesList, this.localForm);
				this.FreePartition(this.lineHeader, nameInstance);
			}
			else
			{
				ReferenceLoader referenceLoader = new ReferenceLoader();
				double[] dashes = nextUri.DashPattern;
				// An odd dash array is repeated to form on/off pairs: [3] becomes [3, 3] and [2,
				// 1, 4] becomes [2, 1, 4, 2, 1, 4].
				if (dashes.Length % 2 == 1)
				{
					double[] doubled = new double[dashes.Length * 2];
					Array.Copy(dashes, 0, doubled, 0, dashes.Length);
					Array.Copy(dashes, 0, doubled, dashes.Length, dashes.Length);
					dashes = doubled;
				}
				for (int i = 0; i < dashes.Length; i += 2)
				{
					double dash = dashes[i];
					// Dashes of about 1e-6 or less become about 0.1 and negative gaps become 0;
					// dashes, gaps and the phase are all scaled by lineHeader.
					if (dash <= 9.999999974752427E-07)
					{
						dash = 0.10000000149011612;
					}
					double gap = dashes[i + 1];
					if (gap < 0.0)
					{
						gap = 0.0;
					}
					referenceLoader.SaveEmulator(dash * lineHeader, gap * lineHeader);
				}
				referenceLoader.NavigateBuilder(nextUri.DashPhase * lineHeader);
				this.localForm.HideRegistry();
				this.localForm.BuildFunction = nextUri.LineJoin;
				this.localForm.FreeContext = nextUri.LineCap;
				this.localForm.ShowControl = (float)nextUri.MiterLimit;
				this.localForm.RegisterGroup = (float)lineWidth;
				// The dasher wraps the source, and the shared stroker stage wraps the dasher.
				StubType strokeDasher = new StubType();
				strokeDasher.EnableWindow(namesList, referenceLoader);
				this.lineHeader.EnableWindow(strokeDasher, this.localForm);
				this.FreePartition(this.lineHeader, nameInstance);
			}
			if (!(nextUri.LineWidth < 0.1) || !(lineWidth * scale < 0.75) || containerSet)
			{
				return 1.0;
			}
			return 2.5;
		}
		
		/// <summary>
		/// None until a start point is emitted, Open while lines can be added, and Closed after a
		/// close.
		/// </summary>
		private PathEditor.SubpathState firstTemplate;
		
		/// <summary>
		/// With hasNotifiedUnlock, the previous point in 1/256 units, which starts the next clipped
		/// segment.
		/// </summary>
		private int editorObject;
		
		private int hasNotifiedUnlock;
		
		/// <summary>
		/// With nownavigator, the subpath's start point, which a clipped close returns to.
		/// </summary>
		private int alarmId;
		
		private MivaFen.Graphics.PdfFillMode currentQuery = MivaFen.Graphics.PdfFillMode.None;
		
		/// <summary>
		/// With pathInitialized, the first emitted point of the subpath, which RemoveAssistant
		/// joins back to.
		/// </summary>
		private int colorMap;
		
		private int pathInitialized;
		
		private int nownavigator;
		
		/// <summary>
		/// Outcode of the previous point.
		/// </summary>
		private int selectedRow;
		
		private TeltanexQueue nameInstance;
		
		private ActionFactory uriCollection;
		
		private CommandStack localForm;
		
		private StubType lineHeader;
		
		private const int outputID = 0;
		
		private const int containerSet = 1;
		
		private const int activeVariable = 2;
		
		private MivaFen.Rendering.Core.BoundingBox activeMiddleware = new MivaFen.Rendering.Core.BoundingBox();
		
		internal MethodCollection childWindow;
		
		/// <summary>
		/// True while clipping is on.
		/// </summary>
		private bool firstLine;
		
		/// <summary>
		/// Row cursor that FindProcess sets and PublishVector advances.
		/// </summary>
		private int currentPageForm;
		
		private enum SubpathState
		{
			None,
			Open,
			Closed
		}
		
		private enum FixedPoint
		{
			/// <summary>
			/// One is the 1/256 scale applied to every coordinate.
			/// </summary>
			One = 256,
			MaxCoverage = 255,
			Period = 512,
			PeriodMask = 511
		}
	}
}
