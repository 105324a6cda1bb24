/*
 * Turns PDF path geometry into scanline rendering through a chain of small helpers. ActionResolver
 * walks a GraphicPathItem chain into a list of command-tagged vertices, and NetworkType cuts a
 * vertex polyline into dashes as a state machine that yields one vertex per call. ConnectionQueue
 * drives a rasterizer sweep and hands each scanline's spans to a ViewTree renderer, such as
 * DatabaseService, which copies coverage bytes into a gray strip bitmap. TreeNode holds the
 * command codes and bit tests that all of these share. MenuItemSerializer and ActivatorEventArgs
 * hand out linked-list nodes and reuse them once Disconnect rewinds them to the head, so any node
 * handed out earlier may be overwritten after that call.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.ComponentModel;
	using Graphics;
	using Rendering;
	using Rendering.Core;
	using Rendering.RenderingSurfaces;
	using System;

	/// <summary>
	/// Root of a render-node tree plus a set of virtual drawing hooks; every hook here is empty, so
	/// callers can invoke any of them unconditionally and get behavior only from an overriding
	/// class.
	/// </summary>
	internal class ReferenceSet
	{
		/// <summary>
		/// Root node of the tree, created with PdfRenderCommand.None and its own new PdfMatrix so
		/// its CTM is never unset.
		/// </summary>
		protected PdfRenderNode childWrapper;
		/// <summary>
		/// Protected so subclasses can move it; in this class it never leaves the root.
		/// </summary>
		protected PdfRenderNode childData;

		internal ReferenceSet()
		{
			childWrapper = new PdfRenderNode(PdfRenderCommand.None);
			childWrapper.CTM = new PdfMatrix();

			// Both fields start on the same node, so UncheckServer and DisconnectPage return the
			// same object until a subclass reassigns childData.
			childData = childWrapper;
		}

		internal PdfRenderNode UncheckServer
		{
			get { return childWrapper; }
		}

		internal PdfRenderNode DisconnectPage
		{
			get { return childData; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FormatFile(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideContext(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortRegistry(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinControl(GraphicPath path, PdfRenderingGraphicsState state, Boolean flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceConfig(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DetachForm(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void InsertToolbox(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CheckFunction(GraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ChangeDirectory()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SaveBookmark(GraphicShading shading, PdfRenderingGraphicsState state, Boolean firstFlag, Boolean secondFlag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloneDeployment(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideXmlFile(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListPartition(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FreeActivator(GraphicPattern pattern)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OrderProcess(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, Boolean flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachMenu(Double[] values, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectStream(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditSolution(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FindBookmark(Double[] values, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinAssembly(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CopyRegistry(Double[] values, Double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterDeployment(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}
	} // class ReferenceSet

	/// <summary>
	/// Renderer that writes each scanline's coverage bytes straight into a
	/// PdfGray8StripRenderingSurface, with no blending.
	/// </summary>
	internal class DatabaseService : ViewTree
	{
		private PdfGray8StripRenderingSurface surface;

		internal DatabaseService(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		/// <summary>
		/// Hands back the strip surface as a mask surface; the base class returns null here.
		/// </summary>
		internal override Rendering.RenderingSurfaces.IMaskRenderingSurface ReplaceConfig()
		{
			return surface;
		}

		/// <summary>
		/// Span headers are read from index 1 up to and including OrderProcess(), so slot 0 of
		/// versionHeader is never used; each span copies sessionHeader bytes from dataAvailable at
		/// offset managerLength into the bitmap row for startY, shifted by the surface bounds.
		/// Example: Bounds X1=100, Y1=50, a span at x=120 of length 8 on row 60 fills bytes 20..27
		/// of bitmap row 10.
		/// </summary>
		internal override void FormatFile(PluginInvoker scanline)
		{
			Int32 startY = scanline.FreeActivator;
			Int32 spanLength = scanline.OrderProcess();

			DialogToken spanHeaderItem;

			for (Int32 i = 1; i <= spanLength; ++i)
			{
				spanHeaderItem = scanline.versionHeader[i];
				// Buffer.BlockCopy throws if the span runs past either array, so every span must
				// fall inside the strip's bounds.
				Buffer.BlockCopy(scanline.dataAvailable, spanHeaderItem.managerLength, surface.Bitmap[startY - surface.Bounds.Y1], spanHeaderItem.activeOptions - surface.Bounds.X1, spanHeaderItem.sessionHeader);
			} // for span
		} // FormatFile
	} // class DatabaseService

	/// <summary>
	/// Hands out CommandProvider nodes from a singly linked chain (linked through lockCount) that
	/// grows on demand and is reused after Disconnect.
	/// </summary>
	internal class MenuItemSerializer
	{
		private CommandProvider head;
		private CommandProvider current;

		internal MenuItemSerializer()
		{
			ProcessAssistant();
		}

		internal CommandProvider DetachMenu(Int32 first, Int32 second, Int32 third, Int32 fourth)
		{
			// The node after current is the next free one; head itself is never handed out.
			CommandProvider node = current.lockCount;

			if (node == null)
			{
				// create new
				node = new CommandProvider(first, second, third, fourth);
				// Linking the new node into the chain lets a later pass after Disconnect reuse it
				// instead of allocating again.
				current.lockCount = node;
			}
			else
			{
				// recycle
				node.activeOptions = first;
				node.sessionHeader = second;
				node.managerLength = third;
				node.childWrapper = fourth;
				// The two reference fields are cleared so a reused node carries no links left over
				// from its earlier use.
				node.childData = null;
				node.idLength = null;
			} // if - else

			current = current.lockCount;

			return node;
		} // DetachMenu

		/// <summary>
		/// Rewinds to head; the following DetachMenu calls overwrite the same nodes in order, so
		/// nodes taken before this call must no longer be in use.
		/// </summary>
		internal void Disconnect()
		{
			current = head;
		} // Disconnect

		/// <summary>
		/// Drops the whole chain and starts a fresh one with a new head node.
		/// </summary>
		internal void ProcessAssistant()
		{
			head = current = new CommandProvider(32767, 32767, 0, 0);
		} // ProcessAssistant
	} // class MenuItemSerializer

	/// <summary>
	/// Base renderer whose hooks do nothing: FormatFile and HideContext ignore their input,
	/// ReplaceConfig reports no mask (null), and JoinControl returns its argument unchanged.
	/// </summary>
	internal class ViewTree
	{
		internal ActivatorDictionary lockCount;

        public ViewTree()
        {
        }

		internal virtual void FormatFile(PluginInvoker scanline)
		{
		}

		internal virtual void HideContext(Int32 x, Int32 y, Int32 length, Int32[] buffer, Int32 bufferOffset, Byte[] coverage, Int32 coverageOffset)
		{
		}

		internal virtual void SortRegistry(Rendering.RenderingSurfaces.PdfRenderingSurface surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Int32 sourceX, Int32 sourceY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, Int32 maskOffset)
		{
		}

		internal virtual Rendering.RenderingSurfaces.IMaskRenderingSurface ReplaceConfig()
		{
			return null;
		}

		internal virtual Int32 JoinControl(Int32 value)
		{
			return value;
		}
	} // ViewTree

	/// <summary>
	/// Runs a rasterizer sweep and feeds each produced scanline to a renderer; activeOptions is one
	/// int buffer reused for every span.
	/// </summary>
	internal class ConnectionQueue
	{
		internal Int32[] activeOptions;

		internal ConnectionQueue(Int32[] buffer)
		{
			this.activeOptions = buffer;
		} // ConnectionQueue
		
		/// <summary>
		/// Nothing happens unless rasterizer.OpenXmlFile() is true; the scanline is first reset
		/// from the rasterizer's syncObjectCache values, then every scanline UncheckServer produces
		/// goes to renderer.FormatFile, with flag passed through to each UncheckServer call.
		/// </summary>
		internal void CopyPackage(EmulatorOptions rasterizer, PluginInvoker scanline, ViewTree renderer, Boolean flag)
		{
			if (rasterizer.OpenXmlFile())
			{
				scanline.CheckFunction(rasterizer.syncObjectCache.childData, rasterizer.syncObjectCache.idLength, null);
				while (rasterizer.UncheckServer(scanline, flag))
					renderer.FormatFile(scanline);
			} // if
		} // CopyPackage

		/// <summary>
		/// Same sweep as CopyPackage, but processor.HideClient runs once before the loop, flag is
		/// always false, and each scanline goes through Disconnect.
		/// </summary>
		internal void DetachMenu(EmulatorOptions rasterizer, PluginInvoker scanline, ViewTree renderer, TreeNodeInvoker processor)
		{
			if (rasterizer.OpenXmlFile())
			{
				scanline.CheckFunction(rasterizer.syncObjectCache.childData, rasterizer.syncObjectCache.idLength, null);
				processor.HideClient();
				while (rasterizer.UncheckServer(scanline, false))
					Disconnect(scanline, renderer, processor);
			} // if
		} // DetachMenu

		/// <summary>
		/// For each span, processor.OrderOutline and then renderer.HideContext both receive
		/// activeOptions at offset 0 with the span's x, row and length; the renderer also gets the
		/// coverage bytes from dataAvailable starting at the span's managerLength offset.
		/// </summary>
		internal void Disconnect(PluginInvoker scanline, ViewTree renderer, TreeNodeInvoker processor)
		{
			Int32 startY = scanline.FreeActivator;
			Int32 spanLength = scanline.OrderProcess();

			for (Int32 i = 1; i <= spanLength; ++i)
			{
				processor.OrderOutline(this.activeOptions, 0, scanline.versionHeader[i].activeOptions, startY, scanline.versionHeader[i].sessionHeader);
				renderer.HideContext(scanline.versionHeader[i].activeOptions, startY, scanline.versionHeader[i].sessionHeader, this.activeOptions, 0, scanline.dataAvailable, scanline.versionHeader[i].managerLength);
			} // for span
		} // Disconnect
	} // ConnectionQueue

	/// <summary>
	/// One scanline span as the renderers read it: activeOptions is the start x, sessionHeader the
	/// length in pixels, managerLength the offset of its coverage bytes in the scanline's data.
	/// </summary>
	internal class DialogToken
	{
		internal Int32 activeOptions;
		internal Int32 sessionHeader;
		internal Int32 managerLength;
	} // DialogToken

	internal class NetworkType : TextFileEditor
	{
		/// <summary>
		/// Holds at most 16 dash/gap pairs; entries alternate dash length (even index) and gap
		/// length (odd index).
		/// </summary>
		private const Int32 MaxDashValues = 32;

		private Double[] dashArray;
		private Double dashTotal;
		private UInt32 dashCount;
		private Double dashPhase;
		private Double shortenLength;
		private Double dashOffset;
		private UInt32 dashIndex;
		/// <summary>
		/// Path length still left on the current polyline segment before nextVertex is reached.
		/// </summary>
		private Double segmentRemaining;

		private Assembly currentVertex;
		private Assembly nextVertex;

		private DriveFactory vertices;
		/// <summary>
		/// Either 0 or the 0x40 bit taken from a command by TreeNode.OpenXmlFile; nonzero makes the
		/// dash walk wrap around to the first vertex.
		/// </summary>
		private Int32 closedFlag;

		private Status status;
		private Int32 vertexIndex;

		private enum Status
		{
			Initial,
			Ready,
			Polyline,
			Stop
		} // Status

		internal NetworkType()
		{
			dashArray = new Double[MaxDashValues];

			vertices = new DriveFactory();

			status = Status.Initial;

			shortenLength = 0.0;
		} // NetworkType

		/// <summary>
		/// Empties the dash pattern; the old values stay in dashArray but are ignored because
		/// dashCount is 0.
		/// </summary>
		internal void BuildSolution()
		{
			dashTotal = 0.0;
			dashCount = 0;
			dashOffset = 0.0;
			dashIndex = 0;
		} // BuildSolution

		/// <summary>
		/// A pair is added only while dashCount is below 32, and dashCount always grows by two, so
		/// it can never pass 32; extra pairs are dropped silently.
		/// </summary>
		internal void OrderOutline(Double dashLength, Double gapLength)
		{
			if (dashCount < MaxDashValues)
			{
				dashTotal += dashLength + gapLength;
				dashArray[dashCount++] = dashLength;
				dashArray[dashCount++] = gapLength;
			} // if
		} // OrderOutline

		/// <summary>
		/// The sign of phase is kept for UncheckBookmark, but the start position is always computed
		/// from its absolute value.
		/// </summary>
		internal void HideClient(Double phase)
		{
			dashPhase = phase;

			FreeNode(Math.Abs(phase));
		} // HideClient

		/// <summary>
		/// Skips whole pattern entries until the phase lands inside one; dashOffset is then how far
		/// into that entry the walk starts. Example: pattern [3,2] with phase 4 gives 4&gt;3, so
		/// phase 1 and index 1; then 1&lt;=2 gives dashIndex 1 and dashOffset 1, one unit into the
		/// gap. A phase equal to an entry's length stops at the end of that entry rather than
		/// moving on.
		/// </summary>
		internal void FreeNode(Double phase)
		{
			dashIndex = 0;
			dashOffset = 0.0;

			while (phase > 0.0)
			{
				if (phase > dashArray[dashIndex])
				{
					phase -= dashArray[dashIndex];

					++dashIndex;

					dashOffset = 0.0;

					if (dashIndex >= dashCount)
						dashIndex = 0;

				} // if
				else
				{
					dashOffset = phase;

					phase = 0.0;
				} // if
			} // while
		} // FreeNode

		/// <summary>
		/// Starts a new path: clears the vertices and the closed flag and forces the next
		/// DisconnectPage to prepare them again.
		/// </summary>
		internal override void OpenXmlFile()
		{
			status = Status.Initial;

			vertices.activeOptions.Clear();

			closedFlag = 0;
		} // OpenXmlFile

		/// <summary>
		/// Move-to is tested before SaveBookmark because code 1 also passes the SaveBookmark range
		/// test; any command outside 1..14 adds no vertex and only sets closedFlag. Each added
		/// vertex sets status back to Initial so the list is prepared again before dashing.
		/// </summary>
		internal override void UncheckServer(Double x, Double y, Int32 command)
		{
			status = Status.Initial;

			if (TreeNode.ListPartition(command))
				vertices.DetachMenu(new Assembly(x, y));
			else if (TreeNode.SaveBookmark(command))
				vertices.CopyPackage(new Assembly(x, y));
			else
				closedFlag = TreeNode.OpenXmlFile(command);
		} // UncheckServer

		/// <summary>
		/// Preparation (vertices.Disconnect, then shortening) runs only once per batch of added
		/// vertices; later calls just rewind to the first vertex.
		/// </summary>
		internal override void DisconnectPage(Int32 pathId)
		{
			if (status == Status.Initial)
			{
				vertices.Disconnect(closedFlag != 0);

				SaveCondition(vertices, shortenLength, closedFlag);
			} // if

			status = Status.Ready;

			vertexIndex = 0;
		} // DisconnectPage

		/// <summary>
		/// Trims length off the end of the polyline, using each vertex's childWrapper as the
		/// distance to the next vertex; a length of zero or less, or fewer than two vertices,
		/// leaves the list as it is.
		/// </summary>
		internal void SaveCondition(DriveFactory vertexList, Double length, Int32 closed = 0)
		{
			if (length > 0.0)
			{
				if (vertexList.activeOptions.Count > 1)
				{
					Double distance;

					Int32 startIndex = vertexList.activeOptions.Count - 2;

					// Drops the last vertex while the segment leading to it is no longer than the
					// length still to trim; the loop stops at index 1, so this pass never removes
					// the first segment.
					for (; startIndex > 0; --startIndex)
					{
						distance = vertexList.activeOptions[startIndex].childWrapper;

						if (distance > length)
							break;

						vertexList.activeOptions.RemoveAt(vertexList.activeOptions.Count - 1);

						length -= distance;
					} // for

					// Trimming that leaves fewer than two vertices empties the list entirely.
					if (vertexList.activeOptions.Count < 2)
					{
						vertexList.activeOptions.Clear();

						return;
					} // if

					startIndex = vertexList.activeOptions.Count - 1;

					Assembly node0 = vertexList.activeOptions[startIndex - 1];
					Assembly node1 = vertexList.activeOptions[startIndex];

					// Fraction of the last segment to keep. Example: last segment (0,0) to (10,0)
					// with distance 10 and length 3 gives 0.7, so the end vertex moves to (7,0).
					distance = (node0.childWrapper - length) / node0.childWrapper;

					Double stepX = node0.sessionHeader + (node1.sessionHeader - node0.sessionHeader) * distance;
					Double stepY = node0.managerLength + (node1.managerLength - node0.managerLength) * distance;

					node1.sessionHeader = stepX;
					node1.managerLength = stepY;

					// If node0.FormatFile(node1) fails for the moved end vertex, that vertex is
					// dropped; the list is then prepared again because its distances have changed.
					if (!node0.FormatFile(node1))
						vertexList.activeOptions.RemoveAt(vertexList.activeOptions.Count - 1);

					vertexList.Disconnect(closed != 0);
				} // if
			} // if
		} // SaveCondition

		/// <summary>
		/// Yields the next dashed vertex per call: returns 1 for a move-to, 2 for a line-to and 0
		/// when done. The loop runs again only after a case sets returnTransformType to 0, which
		/// ends it on the next test.
		/// </summary>
		internal override Int32 UncheckBookmark(ref Double x, ref Double y)
		{
			Int32 returnTransformType = 1;

			while (!TreeNode.HideXmlFile(returnTransformType))
			{
				switch (status)
				{
					case Status.Initial:
					case Status.Ready:
						if (status == Status.Initial)
							DisconnectPage(0);

						// With fewer than two pattern entries or fewer than two vertices there is
						// nothing to dash, so the call returns 0.
						if (dashCount < 2 || vertices.activeOptions.Count < 2)
						{
							returnTransformType = 0;

							continue;
						} // if

						status = Status.Polyline;
						vertexIndex = 1;

						currentVertex = vertices.activeOptions[0];
						nextVertex = vertices.activeOptions[1];

						segmentRemaining = currentVertex.childWrapper;

						x = currentVertex.sessionHeader;
						y = currentVertex.managerLength;

						// A negative phase is never applied here, so a restart keeps whatever dash
						// position HideClient or the previous walk left behind.
						if (dashPhase >= 0.0)
							FreeNode(dashPhase);

						return 1;

					case Status.Polyline:
						// Length still left in the current dash entry; finishing an even (dash)
						// entry emits a line-to and finishing an odd (gap) entry emits a move-to.
						Double delta = dashArray[dashIndex] - dashOffset;

						Int32 returnValue = (dashIndex & 1) != 0 ? 1 : 2;

						// The entry ends inside this segment, so the emitted point lies
						// segmentRemaining short of nextVertex. Example: pattern [5,3] on (0,0) to
						// (10,0) from index 0 first gives line-to (5,0), then move-to (8,0), and
						// then (10,0) as a line-to that is still in the dash.
						if (segmentRemaining > delta)
						{
							segmentRemaining -= delta;

							++dashIndex;

							if (dashIndex >= dashCount)
								dashIndex = 0;

							dashOffset = 0.0;

							x = nextVertex.sessionHeader - (nextVertex.sessionHeader - currentVertex.sessionHeader) * segmentRemaining / currentVertex.childWrapper;
							y = nextVertex.managerLength - (nextVertex.managerLength - currentVertex.managerLength) * segmentRemaining / currentVertex.childWrapper;
						} // if
						else
						{
							// The entry continues past this vertex, so the part used on this
							// segment is added to dashOffset and the walk moves to the next
							// segment.
							dashOffset += segmentRemaining;

							x = nextVertex.sessionHeader;
							y = nextVertex.managerLength;

							++vertexIndex;

							currentVertex = nextVertex;

							segmentRemaining = currentVertex.childWrapper;

							if (closedFlag != 0)
							{
								// A closed path reuses vertex 0 as the last target and stops only
								// after the closing segment, one step later than an open path.
								if (vertexIndex > vertices.activeOptions.Count)
									status = Status.Stop;
								else
									nextVertex = vertices.activeOptions[vertexIndex >= vertices.activeOptions.Count ? 0 : vertexIndex];
							} // if
							else
							{
								if (vertexIndex >= vertices.activeOptions.Count)
									status = Status.Stop;
								else
									nextVertex = vertices.activeOptions[vertexIndex];
							}
						} // if - else

						return returnValue;

					case Status.Stop:
						returnTransformType = 0;

						break;
				} // switch
			} // while

			return 0;
		} // UncheckBookmark
	} // NetworkType

	/// <summary>
	/// Every method here does nothing; ProcessAssistant returns 0, the stop code in TreeNode.
	/// </summary>
	internal class PluginLayout
	{
		internal void HideFile()
		{
		} // HideFile

		internal void CopyPackage(Double x, Double y, Int32 command)
		{
		} // CopyPackage

		private void ResetState()
		{
		} // ResetState

		private void SetState(Int32 value)
		{
		} // SetState

		internal Int32 ProcessAssistant(ref Double x, ref Double y)
		{
			return 0;
		} // ProcessAssistant
	} // PluginLayout

	/// <summary>
	/// Path command codes: the low four bits hold the command and 0x10, 0x20, 0x40 and 0x80 are
	/// flags. Every test first clears 0x80, so that bit never changes a result. From the rest of
	/// this code, 0 ends a vertex stream, 1 is move-to and 2 is line-to.
	/// </summary>
	internal class TreeNode
	{
		internal const Int32 activeOptions = 0x00;
		internal const Int32 sessionHeader = 0x01;
		internal const Int32 managerLength = 0x02;
		internal const Int32 childWrapper = 0x03;
		internal const Int32 childData = 0x04;
		internal const Int32 lockCount = 0x0F;
		internal const Int32 idLength = 0x0F;
		internal const Int32 nameCollection = 0x00;
		internal const Int32 userDataInitialized = 0x10;
		internal const Int32 dataAvailable = 0x20;
		internal const Int32 versionHeader = 0x40;
		internal const Int32 rootId = 0x80;
		internal const Int32 rootName = 0xF0;

		/// <summary>
		/// True for codes 1 to 14, that is for any command that carries a vertex; 0x0F itself and 0
		/// fail.
		/// </summary>
		internal static Boolean SaveBookmark(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command >= TreeNode.sessionHeader && command < TreeNode.lockCount;
		} // SaveBookmark

		internal static Boolean CloneDeployment(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command >= TreeNode.managerLength && command < TreeNode.lockCount;
		} // CloneDeployment

		internal static Boolean HideXmlFile(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command == TreeNode.activeOptions;
		} // HideXmlFile

		internal static Boolean ListPartition(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command == TreeNode.sessionHeader;
		} // ListPartition

		internal static Boolean FreeActivator(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command == TreeNode.managerLength;
		} // FreeActivator

		internal static Boolean OrderProcess(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command == TreeNode.childWrapper || command == TreeNode.childData;
		} // OrderProcess

		internal static Boolean AttachMenu(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command == TreeNode.childWrapper;
		} // AttachMenu

		internal static Boolean SelectStream(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command == TreeNode.childData;
		} // SelectStream

		/// <summary>
		/// True whenever all four low bits are set, whatever flag bits are also set.
		/// </summary>
		internal static Boolean EditSolution(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return (command & TreeNode.lockCount) == TreeNode.lockCount;
		} // EditSolution

		internal static Boolean CopyRegistry(Int32 command)
		{
			command &= ~TreeNode.rootId;

			// Ignoring 0x10, 0x20 and 0x80, the code must equal 0x4F. Example: 0xCF and 0x6F both
			// pass, while 0x0F fails because 0x40 is missing.
			return (command & ~(TreeNode.userDataInitialized | TreeNode.dataAvailable)) == (TreeNode.lockCount | TreeNode.versionHeader);
		} // CopyRegistry

		internal static Boolean RegisterDeployment(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return (TreeNode.HideXmlFile(command) || TreeNode.ListPartition(command) || TreeNode.EditSolution(command));
		} // RegisterDeployment

		internal static Boolean DetachForm(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return (command & TreeNode.dataAvailable) != 0;
		} // DetachForm

		internal static Boolean ChangeDirectory(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return (command & TreeNode.userDataInitialized) != 0;
		} // ChangeDirectory

		internal static Boolean FindBookmark(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return (command & (TreeNode.userDataInitialized | TreeNode.dataAvailable)) != 0;
		} // FindBookmark

		internal static Boolean JoinAssembly(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return (command & TreeNode.versionHeader) != 0;
		} // JoinAssembly

		internal static Int32 OpenXmlFile(Int32 command)
		{
			command &= ~TreeNode.rootId;

			// Gives 0 or 0x40; NetworkType stores this as its closed flag.
			return command & TreeNode.versionHeader;
		} // OpenXmlFile

		internal static Int32 UncheckServer(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command & ~(TreeNode.userDataInitialized | TreeNode.dataAvailable);
		} // UncheckServer

		internal static Int32 DisconnectPage(Int32 command)
		{
			command &= ~TreeNode.rootId;

			return command & (TreeNode.userDataInitialized | TreeNode.dataAvailable);
		} // DisconnectPage

		/// <summary>
		/// Replaces the 0x10/0x20 bits of command with flags and drops 0x80.
		/// </summary>
		internal static Int32 UncheckBookmark(Int32 command, Int32 flags)
		{
			command &= ~TreeNode.rootId;

			return TreeNode.UncheckServer(command) | flags;
		} // UncheckBookmark
	} // TreeNode

	/// <summary>
	/// Collects command-tagged vertices into userDataInitialized, flattening curves through
	/// ViewResolver; each vertex node comes from the shared ActivatorEventArgs pool.
	/// </summary>
	internal class ActionResolver : IconStream
	{
		private ActivatorEventArgs vertexPool;
		private Double approximationScale;

		internal System.Collections.Generic.List<AspectManager> userDataInitialized;

		/// <summary>
		/// Read cursor for InsertToolbox, set by ReplaceConfig.
		/// </summary>
		private Int32 readIndex;

		internal ActionResolver(Double scale, ActivatorEventArgs pool)
		{
			userDataInitialized = new System.Collections.Generic.List<AspectManager>();

			approximationScale = scale;
			vertexPool = pool;
		} // ActionResolver

		private Int32 GetVertex(Int32 index, ref Double x, ref Double y)
		{
			x = userDataInitialized[index].sessionHeader;
			y = userDataInitialized[index].managerLength;

			return userDataInitialized[index].activeOptions;
		} // GetVertex

		private Int32 GetCommand(Int32 index)
		{
			return userDataInitialized[index].activeOptions;
		} // GetCommand

		private Int32 GetCloseFlag(Int32 index)
		{
			// Returns only the 0x80 bit of the stored command.
			return userDataInitialized[index].activeOptions & TreeNode.rootId;
		} // GetCloseFlag

		/// <summary>
		/// Clears only the list; the pool keeps its position until its own Disconnect is called.
		/// </summary>
		internal void HideXmlFile(Double scale)
		{
			userDataInitialized.Clear();

			approximationScale = scale;
		} // HideXmlFile

		/// <summary>
		/// Reads vertices in order and returns 0 once the cursor passes the end.
		/// </summary>
		internal override Int32 InsertToolbox(ref Double x, ref Double y)
		{
			if (readIndex >= userDataInitialized.Count)
				return 0;

			return GetVertex(readIndex++, ref x, ref y);
		} // InsertToolbox

		/// <summary>
		/// Second-to-last vertex; returns 0 and leaves x and y unchanged when fewer than two
		/// vertices exist.
		/// </summary>
		internal Int32 ListPartition(ref Double x, ref Double y)
		{
			if (userDataInitialized.Count > 1)
				return GetVertex(userDataInitialized.Count - 2, ref x, ref y);

			return 0;
		} // ListPartition

		internal Int32 FreeActivator(ref Double x, ref Double y)
		{
			if (userDataInitialized.Count > 0)
				return GetVertex(userDataInitialized.Count - 1, ref x, ref y);

			return 0;
		} // FreeActivator

		internal void OrderProcess(Double x, Double y, Int32 command)
		{
			userDataInitialized.Add(vertexPool.DetachMenu(x, y, command));
		} // OrderProcess

		internal void AttachMenu(Double x, Double y)
		{
			OrderProcess(x, y, TreeNode.sessionHeader);
		} // AttachMenu

		internal void SelectStream(Double x, Double y)
		{
			OrderProcess(x, y, TreeNode.managerLength);
		} // SelectStream

		internal override void ReplaceConfig(Int32 index)
		{
			readIndex = index;
		} // ReplaceConfig

		/// <summary>
		/// Rewinds source, then appends its vertices until it yields the stop code 0. With join
		/// set, a move-to from the curve becomes a line-to whenever the list already has vertices,
		/// so the curve continues the current subpath instead of starting a new one.
		/// </summary>
		private void JoinPath(ViewResolver source, Int32 pathId = 0, Boolean join = true)
		{
			Double x = 0.0;
			Double y = 0.0;

			Int32 returnValue;
			Int32 type = 0;

			source.SortRegistry();

			while (!TreeNode.HideXmlFile(returnValue = source.ReplaceConfig(ref x, ref y, ref type)))
			{
				if (TreeNode.ListPartition(returnValue) & join)
				{
					if (userDataInitialized.Count > 0)
						returnValue = TreeNode.managerLength | type;
				} // if

				OrderProcess(x, y, returnValue | type);
			} // while
		} // JoinPath

		/// <summary>
		/// Appends the 0x4F close marker at (0,0) only when the last vertex is a 1..14 vertex
		/// command, so an empty list, a repeated close, or a close straight after another marker
		/// adds nothing.
		/// </summary>
		internal void CopyRegistry()
		{
			if (userDataInitialized.Count > 0)
				if (TreeNode.SaveBookmark(GetCommand(userDataInitialized.Count - 1)))
					OrderProcess(0.0, 0.0, TreeNode.lockCount | TreeNode.versionHeader);
		} // CopyRegistry

		/// <summary>
		/// The current point x,y is kept in transformed coordinates, so curves start from it
		/// without a second transform; before any move-to it is (0,0). Close appends a marker but
		/// leaves the current point unchanged, and closePath adds one more close after the last
		/// item.
		/// </summary>
		internal void RegisterDeployment(GraphicPathItem pathItem, PdfMatrix matrix, Boolean closePath, ToolbarService curveSettings)
		{
			Double x = 0.0;
			Double y = 0.0;

			Double c1x, c1y, c2x, c2y, epx, epy;

			GraphicPathItem item;

			while (pathItem != null)
			{
				switch (pathItem.ItemCommand)
				{
					case GraphicPathItemCommand.MoveTo:
						x = pathItem.Points[0];
						y = pathItem.Points[1];

						matrix.TransformPoint(ref x, ref y);

						AttachMenu(x, y);

						break;

					case GraphicPathItemCommand.LineTo:
						x = pathItem.Points[0];
						y = pathItem.Points[1];

						matrix.TransformPoint(ref x, ref y);

						SelectStream(x, y);

						break;

					case GraphicPathItemCommand.CurveTo:
						c1x = pathItem.Points[0];
						c1y = pathItem.Points[1];
						c2x = pathItem.Points[2];
						c2y = pathItem.Points[3];
						epx = pathItem.Points[4];
						epy = pathItem.Points[5];

						matrix.TransformPoint(ref c1x, ref c1y);
						matrix.TransformPoint(ref c2x, ref c2y);
						matrix.TransformPoint(ref epx, ref epy);

						ViewResolver cbi = new ViewResolver(x, y, c1x, c1y, c2x, c2y, epx, epy, approximationScale, curveSettings);

						JoinPath(cbi);

						x = epx;
						y = epy;

						break;

					case GraphicPathItemCommand.CurveToInitPoint:
						c2x = pathItem.Points[0];
						c2y = pathItem.Points[1];
						epx = pathItem.Points[2];
						epy = pathItem.Points[3];

						matrix.TransformPoint(ref c2x, ref c2y);
						matrix.TransformPoint(ref epx, ref epy);

						// A curve without its first control point uses the current point in that
						// place.
						ViewResolver cb = new ViewResolver(x, y, x, y, c2x, c2y, epx, epy, approximationScale, curveSettings);

						JoinPath(cb);

						x = epx;
						y = epy;

						break;

					case GraphicPathItemCommand.CurveToEndPoint:
						c1x = pathItem.Points[0];
						c1y = pathItem.Points[1];
						epx = pathItem.Points[2];
						epy = pathItem.Points[3];

						matrix.TransformPoint(ref c1x, ref c1y);
						matrix.TransformPoint(ref epx, ref epy);

						// A curve without its second control point uses the end point in that
						// place.
						ViewResolver ci = new ViewResolver(x, y, c1x, c1y, epx, epy, epx, epy, approximationScale, curveSettings);

						JoinPath(ci);

						x = epx;
						y = epy;

						break;

					case GraphicPathItemCommand.Close:
						CopyRegistry();

						break;
				} // switch

				item = pathItem.Next;

				pathItem = item;
			} // while

			if (closePath)
				CopyRegistry();
		} // RegisterDeployment

		/// <summary>
		/// Same walk as RegisterDeployment, but the item coordinates are used as given, with no
		/// matrix transform.
		/// </summary>
		internal void DetachForm(GraphicPathItem pathItem, Boolean closePath, ToolbarService curveSettings)
		{
			Double x = 0.0;
			Double y = 0.0;

			Double c1x, c1y, c2x, c2y, epx, epy;

			GraphicPathItem item;

			while (pathItem != null)
			{
				switch (pathItem.ItemCommand)
				{
					case GraphicPathItemCommand.MoveTo:
						x = pathItem.Points[0];
						y = pathItem.Points[1];

						AttachMenu(x, y);

						break;

					case GraphicPathItemCommand.LineTo:
						x = pathItem.Points[0];
						y = pathItem.Points[1];

						SelectStream(x, y);

						break;

					case GraphicPathItemCommand.CurveTo:
						c1x = pathItem.Points[0];
						c1y = pathItem.Points[1];
						c2x = pathItem.Points[2];
						c2y = pathItem.Points[3];
						epx = pathItem.Points[4];
						epy = pathItem.Points[5];

						ViewResolver cbi = new ViewResolver(x, y, c1x, c1y, c2x, c2y, epx, epy, approximationScale, curveSettings);

						JoinPath(cbi);

						x = epx;
						y = epy;

						break;

					case GraphicPathItemCommand.CurveToInitPoint:
						c2x = pathItem.Points[0];
						c2y = pathItem.Points[1];
						epx = pathItem.Points[2];
						epy = pathItem.Points[3];

						ViewResolver cb = new ViewResolver(x, y, x, y, c2x, c2y, epx, epy, approximationScale, curveSettings);

						JoinPath(cb);

						x = epx;
						y = epy;

						break;

					case GraphicPathItemCommand.CurveToEndPoint:
						c1x = pathItem.Points[0];
						c1y = pathItem.Points[1];
						epx = pathItem.Points[2];
						epy = pathItem.Points[3];

						ViewResolver ci = new ViewResolver(x, y, c1x, c1y, epx, epy, epx, epy, approximationScale, curveSettings);

						JoinPath(ci);

						x = epx;
						y = epy;

						break;

					case GraphicPathItemCommand.Close:
						CopyRegistry();

						break;
				} // switch

				item = pathItem.Next;

				pathItem = item;
			} // while

			if (closePath)
				CopyRegistry();
		} // DetachForm
	} // class ActionResolver

	/// <summary>
	/// Hands out AspectManager vertex nodes (x in sessionHeader, y in managerLength, command in
	/// activeOptions) from a chain linked through childWrapper, reusing nodes after Disconnect.
	/// </summary>
	internal class ActivatorEventArgs
	{
		private AspectManager head;
		private AspectManager current;

		internal ActivatorEventArgs()
		{
			ProcessAssistant();
		} // ActivatorEventArgs

		internal AspectManager DetachMenu(Double x, Double y, Int32 command)
		{
			// The node after current is the next free one; the head node is never handed out.
			AspectManager node = current.childWrapper;

			if (node == null)
			{
				// create new
				node = new AspectManager(x, y, command);
				current.childWrapper = node;
			}
			else
			{
				// recycle
				node.sessionHeader = x;
				node.managerLength = y;
				node.activeOptions = command;
			} // if - else

			current = current.childWrapper;

			return node;
		} // DetachMenu

		/// <summary>
		/// Rewinds to head, so the next DetachMenu calls overwrite nodes that ActionResolver lists
		/// may still hold; those lists should be cleared before reuse.
		/// </summary>
		internal void Disconnect()
		{
			current = head;
		} // Disconnect

		internal void ProcessAssistant()
		{
			// Drops the whole chain and starts a new one from a (0,0,0) head node.
			head = current = new AspectManager(0.0, 0.0, 0);
		} // ProcessAssistant
	} // class ActivatorEventArgs
} // namespace
