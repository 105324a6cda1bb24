/*
 * Renders paths, images and tiling patterns onto a PdfRenderingSurface through a stack of Node
 * states, each holding a bounds box (urlList), an optional mask surface and a PdfBlendMode.
 * Callers set the projection with ExtractPath and then call ResolveMemory with each graphic
 * matrix, because only ResolveMemory recomputes m_viewportMatrix, which every path and image call
 * reads. Each drawing call first resets the shared path and painter helpers. It then builds the
 * path into m_bmpProjectionMode, bounds the painter by the top Node, picks a blend implementation
 * from m_backgroundImplementation and hands the result to m_hostCaptions. DetachDevice and
 * FormatStub push and pop Nodes, and FormatStub hands popped surfaces to m_colLanguage, the object
 * DeployControl asks first for a mask surface. The two pattern methods start from
 * m_viewportTmpMatrix rather than the viewport matrix, draw tiles through a nested ProjectProvider
 * onto an offscreen surface, and copy that surface back through the top mask.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ProjectProvider
	{
		/// <summary>
		/// Row count passed to m_pdfRenderingSurface.FormatStub whenever a TextFileQueue is
		/// fetched, and handed unchanged to the nested providers that the pattern methods create.
		/// </summary>
		private int m_viewportSurfaceHeight;
		/// <summary>
		/// Passed to ChangeDialog on the target surface in the constructor and on every new mask
		/// surface DeployControl creates, and reused by nested providers.
		/// </summary>
		private int m_saveLineCorrectionFactors;
		private object m_mode;
		/// <summary>
		/// Result of ResolveMemory: the projection combined with the current graphic matrix; paths,
		/// strokes and images are all transformed through it.
		/// </summary>
		private PdfMatrix m_viewportMatrix;
		/// <summary>
		/// Replaced with a new object by ExtractPath; it is read only when ResolveMemory rebuilds
		/// m_viewportMatrix.
		/// </summary>
		private PdfMatrix m_viewportProjectionMatrix;
		/// <summary>
		/// Set by OpenWindow and used only as the starting matrix for tile placement in ClonePane
		/// and SortXmlFile.
		/// </summary>
		private PdfMatrix m_viewportTmpMatrix;
		/// <summary>
		/// State stack; the constructor pushes one base Node and FormatStub never pops below it, so
		/// Peek always finds a Node.
		/// </summary>
		private Stack<Node> m_backgroundImageBoundaries;
		/// <summary>
		/// Indexed by the top Node's PdfBlendMode cast to int, so that enum's values must fall in 0
		/// to 15 here; slots 0 and 13 to 15 each hold their own ClientEditor.
		/// </summary>
		private MethodList[] m_backgroundImplementation;
		private ConfigCollection m_bmpProjectionCore;
		private BitmapLayout m_nsProjectSystem;
		private ActionDesigner m_backgroundList;
		private EmulatorTable m_backgroundMapper;
		private LineList m_hostConfiguration;
		private CommandService m_bmpPopulateOptions;
		private ImageCollection m_bmpProjectionMode;
		private ConnectionSite m_currentBbPainter;
		private DialogInfo m_hostCaptions;
		private ComponentTree m_colLanguage;
		/// <summary>
		/// Target that every drawing call renders into; the pattern methods build a second provider
		/// whose target is an offscreen surface.
		/// </summary>
		private PdfRenderingSurface m_pdfRenderingSurface;

		/// <summary>
		/// Builds the shared helpers in dependency order: m_backgroundMapper wraps
		/// m_backgroundList, m_bmpProjectionMode wraps m_hostConfiguration, and m_currentBbPainter
		/// wraps m_backgroundMapper, so the wrappers hold the same instances the drawing calls
		/// reset. imageOptions goes to DialogInfo, whose urlList the pattern methods pass back into
		/// nested providers.
		/// </summary>
		internal ProjectProvider(PdfRenderingSurface pdfRenderingSurface, int surfaceHeight, int saveLineCorrectionFactors, int[] imageOptions)
		{
			m_pdfRenderingSurface = pdfRenderingSurface;

			m_viewportSurfaceHeight = surfaceHeight;
			m_saveLineCorrectionFactors = saveLineCorrectionFactors;

			m_viewportMatrix = new PdfMatrix();
			m_viewportProjectionMatrix = new PdfMatrix();
			m_viewportTmpMatrix = new PdfMatrix();

			m_bmpProjectionCore = new ConfigCollection();
			m_backgroundList = new ActionDesigner();
			m_backgroundMapper = new EmulatorTable(m_backgroundList);

			m_hostConfiguration = new LineList();
			m_bmpPopulateOptions = new CommandService();

			m_bmpProjectionMode = new ImageCollection(1, m_hostConfiguration);

			m_currentBbPainter = new ConnectionSite(m_backgroundMapper);
			m_hostCaptions = new DialogInfo(imageOptions);

			m_nsProjectSystem = new BitmapLayout();
			m_colLanguage = new ComponentTree();

			m_backgroundImageBoundaries = new Stack<Node>();
			// ChangeDialog runs on the target before the base Node is built from its Bounds.
			pdfRenderingSurface.ChangeDialog(saveLineCorrectionFactors);
			// The base Node's two boxes are built separately from the surface bounds, so nodeCount
			// and urlList start equal and drawing is bounded by the whole surface until a later
			// Node narrows it.
			m_backgroundImageBoundaries.Push(new Node()
			{
				colorHeader = new BuilderConverter ()
				{
					nodeCount = new BoundingBox (m_pdfRenderingSurface.Bounds),
					urlList = new BoundingBox (m_pdfRenderingSurface.Bounds)
				}
			});


			// Built once per provider; drawing calls assign one of these existing objects to the
			// queue's keywordsCache instead of creating new ones.
			m_backgroundImplementation = new MethodList[16];
			m_backgroundImplementation[0] = new ClientEditor();
			m_backgroundImplementation[1] = new NetworkLayout();
			m_backgroundImplementation[2] = new StoreAttribute();
			m_backgroundImplementation[3] = new TextFileStream();
			m_backgroundImplementation[4] = new AssemblyContext();
			m_backgroundImplementation[5] = new StreamType();
			m_backgroundImplementation[6] = new SolutionResolver();
			m_backgroundImplementation[7] = new DiskSet();
			m_backgroundImplementation[8] = new TeltanexTable();
			m_backgroundImplementation[9] = new ViewInfo();
			m_backgroundImplementation[10] = new AssemblySet();
			m_backgroundImplementation[11] = new BuilderSerializer();
			m_backgroundImplementation[12] = new OutlineLoader();
			m_backgroundImplementation[13] = new ClientEditor();
			m_backgroundImplementation[14] = new ClientEditor();
			m_backgroundImplementation[15] = new ClientEditor();
		}

		internal object ToggleSelection
		{
			get { return m_mode; }
			set	{ m_mode = value; }
		}

		/// <summary>
		/// Returns the current projection object; because ExtractPath assigns a new PdfMatrix, a
		/// reference taken earlier will not see later projections.
		/// </summary>
		internal PdfMatrix BatchBuildServer
		{
			get { return m_viewportProjectionMatrix; }
		}

		internal PdfRenderingSurface JoinConfig
		{
			get { return m_pdfRenderingSurface; }
		}

		/// <summary>
		/// Returns the top Node's mask surface, which can be null; the drawing calls test for null
		/// before using it.
		/// </summary>
		internal IMaskRenderingSurface ProcessNetwork()
		{
			return m_backgroundImageBoundaries.Peek().colorHeader.colorHeader;
		}

		/// <summary>
		/// Call this after ExtractPath and whenever the graphic matrix changes, since nothing else
		/// refreshes m_viewportMatrix.
		/// </summary>
		internal void ResolveMemory(PdfMatrix graphicMatrix)
		{
			m_viewportMatrix.UpdateFrom(m_viewportProjectionMatrix);
			m_viewportMatrix.Multiply(graphicMatrix);
		}

		/// <summary>
		/// Only stores the projection; m_viewportMatrix keeps its old value until the next
		/// ResolveMemory.
		/// </summary>
		internal void ExtractPath(PdfMatrix matrix)
		{
			m_viewportProjectionMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Stores the matrix that the pattern methods start from; it has no effect on paths or
		/// images.
		/// </summary>
		internal void OpenWindow(PdfMatrix matrix)
		{
			m_viewportTmpMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top Node's urlList box as an origin plus a size through the ref parameters;
		/// their incoming values are ignored.
		/// </summary>
		internal void ReplaceDirectory(ref int x, ref int y, ref int width, ref int height)
		{
			Node lastMachineState = m_backgroundImageBoundaries.Peek();
			x = lastMachineState.colorHeader.urlList.X1;
			y = lastMachineState.colorHeader.urlList.Y1;
			width = lastMachineState.colorHeader.urlList.Width;
			height = lastMachineState.colorHeader.urlList.Height;
		}

		internal void ClearTeltanex(byte a, byte r, byte g, byte b)
		{
			m_pdfRenderingSurface.Clear(a, r, g, b);
		}

		/// <summary>
		/// Pushes a new Node built from the current top and tagged with directoryPath, so that
		/// FormatStub can later unwind to this point by the same string.
		/// </summary>
		internal void DetachDevice(string directoryPath)
		{
			Node duplicateLimitMachineState = new Node(m_backgroundImageBoundaries.Peek());
			duplicateLimitMachineState.urlList = directoryPath;

			m_backgroundImageBoundaries.Push(duplicateLimitMachineState);
		}

		/// <summary>
		/// The mode is stored on the top Node only; when FormatStub pops this Node, the Node below
		/// keeps whatever mode it already held.
		/// </summary>
		internal void ExtractPlugin(PdfBlendMode blendMode)
		{
			m_backgroundImageBoundaries.Peek().propStoreAvailable = blendMode;
		}

		internal PdfBlendMode FreeAssistant()
		{
			return m_backgroundImageBoundaries.Peek().propStoreAvailable;
		}

		/// <summary>
		/// Pops Nodes but always keeps the base. With a null tag it pops one Node. With a tag it
		/// pops until it removes a Node whose urlList equals the tag by string value, or until only
		/// the base is left, so an unknown tag unwinds everything above the base. The last popped
		/// Node's surface is cleared and passed to m_colLanguage only when the base is now on top
		/// or the new top holds a different surface, which keeps a surface shared with the Node
		/// below in use.
		/// </summary>
		internal void FormatStub(string directoryPath)
		{
			if (m_backgroundImageBoundaries.Count > 1)
			{
				Node lastMachineState = null;
				if (directoryPath != null)
				{
					lastMachineState = m_backgroundImageBoundaries.Pop();

					while (lastMachineState.urlList != directoryPath && m_backgroundImageBoundaries.Count > 1)
					{
						lastMachineState = m_backgroundImageBoundaries.Pop();
					}
				}
				else
				{
					lastMachineState = m_backgroundImageBoundaries.Pop();
				}

				if (lastMachineState.colorHeader.propStoreAvailable != null)
				{
					if (m_backgroundImageBoundaries.Count == 1 || lastMachineState.colorHeader.propStoreAvailable != m_backgroundImageBoundaries.Peek().colorHeader.propStoreAvailable)
					{
						(lastMachineState.colorHeader.propStoreAvailable as PdfRenderingSurface).Clear(0);
						m_colLanguage.NavigateForm(lastMachineState.colorHeader.propStoreAvailable);
					}
				}
			}
		}

		/// <summary>
		/// Resets the three helpers and the painter so that no state from the previous draw carries
		/// over. It builds the path into m_bmpProjectionMode at a gain taken from the viewport
		/// matrix and bounds the painter by the top Node's urlList. EnableFunction then computes
		/// the blend value that is passed to m_hostCaptions.TestPartition.
		/// </summary>
		internal void UncheckTextFile(GraphicPath path, StrokeContext strokeContext, bool isStrokeAdjustmentOn, byte[] softMask)
		{
			m_backgroundList.ConnectOptions();
			m_hostConfiguration.ConnectOptions();
			m_bmpPopulateOptions.ConnectOptions();

			m_currentBbPainter.JoinConfig();

			// An Expansion below 1 is raised to 1, so CloseActivity never receives less than 1;
			// for example 0.25 becomes 1, while 3 stays 3.
			double gainFactor = m_viewportMatrix.Expansion;
			if (gainFactor < 1)
				gainFactor = 1;

			m_bmpProjectionMode.CloseActivity(gainFactor);

			m_bmpProjectionMode.ResolveMemory(path, false, m_bmpPopulateOptions);

			Node lastMachineState = m_backgroundImageBoundaries.Peek();
			m_currentBbPainter.ProcessNetwork(lastMachineState.colorHeader.urlList.X1, 
				lastMachineState.colorHeader.urlList.Y1, lastMachineState.colorHeader.urlList.X2, 
				lastMachineState.colorHeader.urlList.Y2);


			double blendState = m_currentBbPainter.EnableFunction(m_bmpProjectionMode, strokeContext, 
				m_viewportMatrix, 1, false,
				isStrokeAdjustmentOn);

			// Packs the four softMask bytes into one int, with byte 3 in the top eight bits
			// followed by bytes 0, 1 and 2; {0x10,0x20,0x30,0x40} gives 0x40102030. When byte 3 is
			// 128 or more, the sum wraps to a negative int under C#'s default unchecked
			// arithmetic. softMask must hold at least four bytes.
			int extraThreadCount = (softMask[3] << 24) + (softMask[0] << 16) + (softMask[1] << 8) + softMask[2];

			TextFileQueue pictureSurface = m_pdfRenderingSurface.FormatStub (m_viewportSurfaceHeight);
			m_bmpProjectionCore.filterCollection = pictureSurface.UncheckPlugin(extraThreadCount);

			// Looked up on every draw, because ExtractPlugin can change the top Node's mode
			// between calls.
			pictureSurface.keywordsCache = m_backgroundImplementation[(int)lastMachineState.propStoreAvailable];

			// When the top Node has a mask surface, m_nsProjectSystem is refilled with that
			// surface and the urlList origin and size and then linked through lastId; otherwise
			// lastId is cleared so that an earlier draw's mask is not reused.
			if (lastMachineState.colorHeader.colorHeader != null)
			{
				m_nsProjectSystem.DisconnectPage(lastMachineState.colorHeader.colorHeader, lastMachineState.colorHeader.urlList.X1, 
					lastMachineState.colorHeader.urlList.Y1, lastMachineState.colorHeader.urlList.Width, lastMachineState.colorHeader.urlList.Height);
				
				m_bmpProjectionCore.lastId = m_nsProjectSystem;
			}
			else
			{
				m_bmpProjectionCore.lastId = null;
			}

			m_hostCaptions.TestPartition(m_currentBbPainter, m_bmpProjectionCore, 
				pictureSurface, false, blendState);
		}

		/// <summary>
		/// Follows the same sequence as UncheckTextFile, with three differences. The path is built
		/// through m_viewportMatrix at gain 1. The painter takes fillMode through BatchBuildServer
		/// instead of computing a blend value, so TestPartition always receives 1.
		/// isStrokeAdjustmentOn is held in currentWrapper only for the duration of TestPartition.
		/// </summary>
		internal void IncreasePlugin(GraphicPath path, PdfFillMode fillMode, bool isStrokeAdjustmentOn, byte[] softMask)
		{
			m_backgroundList.ConnectOptions();
			m_hostConfiguration.ConnectOptions();
			m_bmpPopulateOptions.ConnectOptions();

			m_currentBbPainter.JoinConfig();
			m_bmpProjectionMode.CloseActivity(1);
			m_bmpProjectionMode.ProcessNetwork(path, m_viewportMatrix, true, m_bmpPopulateOptions);

			Node lastMachineState = m_backgroundImageBoundaries.Peek();
			m_currentBbPainter.ProcessNetwork(lastMachineState.colorHeader.urlList.X1, 
				lastMachineState.colorHeader.urlList.Y1, 
				lastMachineState.colorHeader.urlList.X2, 
				lastMachineState.colorHeader.urlList.Y2);

			m_currentBbPainter.FreeAssistant(m_bmpProjectionMode, 0);
			m_currentBbPainter.BatchBuildServer = fillMode;

			int extraThreadCount = (softMask[3] << 24) + (softMask[0] << 16) + (softMask[1] << 8) + softMask[2];

			TextFileQueue pictureSurface = m_pdfRenderingSurface.FormatStub (m_viewportSurfaceHeight);
			m_bmpProjectionCore.filterCollection = pictureSurface.UncheckPlugin(extraThreadCount);

			m_bmpProjectionCore.currentWrapper = isStrokeAdjustmentOn;

			pictureSurface.keywordsCache = m_backgroundImplementation[(int)lastMachineState.propStoreAvailable];

			if (lastMachineState.colorHeader.colorHeader != null)
			{
				m_nsProjectSystem.DisconnectPage(lastMachineState.colorHeader.colorHeader, lastMachineState.colorHeader.urlList.X1, lastMachineState.colorHeader.urlList.Y1,
					lastMachineState.colorHeader.urlList.Width, lastMachineState.colorHeader.urlList.Height);

				m_bmpProjectionCore.lastId = m_nsProjectSystem;
			}
			else
			{
				m_bmpProjectionCore.lastId = null;
			}

			m_hostCaptions.TestPartition(m_currentBbPainter, m_bmpProjectionCore, pictureSurface, false, 1);

			// Resetting currentWrapper stops the flag from carrying into later calls that never
			// set it, such as UncheckTextFile.
			m_bmpProjectionCore.currentWrapper = false;
		}

		/// <summary>
		/// Renders the path into a mask surface sized to the area the painter covers, then attaches
		/// that surface to the top Node with SearchAspect, or attaches null when the area is empty.
		/// With a strokeContext, the path is built through a freshly constructed PdfMatrix and
		/// m_viewportMatrix reaches EnableFunction instead. Without one, the path goes through
		/// m_viewportMatrix and fillMode is set on the painter.
		/// </summary>
		internal void DeployControl(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool isStrokeAdjustmentOn)
		{
			m_backgroundList.ConnectOptions();
			m_hostConfiguration.ConnectOptions();
			m_bmpPopulateOptions.ConnectOptions();

			m_currentBbPainter.JoinConfig();
			m_bmpProjectionMode.CloseActivity(1);

			if (strokeContext != null)
			{
				m_bmpProjectionMode.ProcessNetwork(path, new PdfMatrix(), false, m_bmpPopulateOptions);
			}
			else
			{
				m_bmpProjectionMode.ProcessNetwork(path, m_viewportMatrix, true, m_bmpPopulateOptions);
			}

			Node lastMachineState = m_backgroundImageBoundaries.Peek();

			// When both the top Node's keywordsCache flag and isStrokeAdjustmentOn are set, the
			// painter gets a box of ±999999 instead of urlList; the same pair of flags later skips
			// clamping to urlList and leaves lastId null.
			if (lastMachineState.colorHeader.keywordsCache && isStrokeAdjustmentOn)
			{
				m_currentBbPainter.ProcessNetwork(-999999, -999999, 999999, 999999);
			}
			else
			{
				m_currentBbPainter.ProcessNetwork(lastMachineState.colorHeader.urlList.X1, lastMachineState.colorHeader.urlList.Y1, 
					lastMachineState.colorHeader.urlList.X2, lastMachineState.colorHeader.urlList.Y2);
			}

			
			double blendState = 1;

			if (strokeContext != null)
			{
				// When the magnitude of M11 is below 0.0001 (near zero under a 90 degree
				// rotation), the magnitude of M12 is used as the scale instead.
				double curvedLineScale = Math.Abs(m_viewportMatrix.M11);
				if (curvedLineScale < 0.0001)
					curvedLineScale = Math.Abs(m_viewportMatrix.M12);

				blendState = m_currentBbPainter.EnableFunction(
					m_bmpProjectionMode, strokeContext, m_viewportMatrix, curvedLineScale, false, false);
			}
			else
			{
				m_currentBbPainter.FreeAssistant(m_bmpProjectionMode, 0);
				m_currentBbPainter.BatchBuildServer = fillMode;
			}

			IMaskRenderingSurface maskRenderingSurface = null;

			// When activeNode.FormatRegistry is true, its four values become X1, Y1, X2 and Y2,
			// with the last two raised by 1; for example 10, 20, 49 and 59 give a box from 10,20
			// to 50,60. Otherwise a default BoundingBox is used.
			BoundingBox renderingBounds = m_currentBbPainter.activeNode.FormatRegistry ? 
				new BoundingBox (m_currentBbPainter.activeNode.activeVersion, m_currentBbPainter.activeNode.keywordsCache, 
					m_currentBbPainter.activeNode.keywordsPosition + 1, m_currentBbPainter.activeNode.currentWrapper + 1) : new BoundingBox ();

			// Only the X2 and Y2 edges are clamped to urlList; X1 and Y1 stay as the painter
			// reported them.
			if (lastMachineState.colorHeader.keywordsCache == false || isStrokeAdjustmentOn == false)
			{
				if (renderingBounds.X2 > lastMachineState.colorHeader.urlList.X2)
					renderingBounds.X2 = lastMachineState.colorHeader.urlList.X2;

				if (renderingBounds.Y2 > lastMachineState.colorHeader.urlList.Y2)
					renderingBounds.Y2 = lastMachineState.colorHeader.urlList.Y2;
			}

			// Only a box with positive width and height gets a surface; otherwise
			// maskRenderingSurface stays null and SearchAspect still runs with it.
			if (renderingBounds.X2 > renderingBounds.X1 && renderingBounds.Y2 > renderingBounds.Y1)
			{
				// m_colLanguage is asked first for a surface of this size. When it returns null, a
				// new surface is opened from the target at the box and given the target's
				// ChangeDialog setting.
				maskRenderingSurface = m_colLanguage.TestPartition(renderingBounds.Width, renderingBounds.Height);
				if (maskRenderingSurface == null)
				{
					maskRenderingSurface = m_pdfRenderingSurface.OpenWindow(renderingBounds.X1, renderingBounds.Y1, renderingBounds.Width, renderingBounds.Height);
					(maskRenderingSurface as PdfRenderingSurface).ChangeDialog(m_saveLineCorrectionFactors);
				}
				else
				{
					// A surface supplied by m_colLanguage has its MaskBounds moved to the new box,
					// while a newly opened surface takes its box from OpenWindow.
					maskRenderingSurface.MaskBounds.X1 = renderingBounds.X1;
					maskRenderingSurface.MaskBounds.Y1 = renderingBounds.Y1;
					maskRenderingSurface.MaskBounds.X2 = renderingBounds.X2;
					maskRenderingSurface.MaskBounds.Y2 = renderingBounds.Y2;
				}

				TextFileQueue pictureSurface = maskRenderingSurface.GetMaskRenderer() as TextFileQueue;

				// Mask linking is skipped when the top Node has no mask, and also when the same
				// flag pair that chose the ±999999 box is set.
				if (lastMachineState.colorHeader.colorHeader != null)
				{
					if (lastMachineState.colorHeader.keywordsCache == false || isStrokeAdjustmentOn == false)
					{
						m_nsProjectSystem.DisconnectPage(lastMachineState.colorHeader.colorHeader, 
							lastMachineState.colorHeader.urlList.X1, lastMachineState.colorHeader.urlList.Y1, lastMachineState.colorHeader.urlList.Width, 
							lastMachineState.colorHeader.urlList.Height);

						m_bmpProjectionCore.lastId = m_nsProjectSystem;
					}
					else
					{
						m_bmpProjectionCore.lastId = null;
					}
				}
				else
				{
					m_bmpProjectionCore.lastId = null;
				}

				m_hostCaptions.TestPartition(m_currentBbPainter, m_bmpProjectionCore, pictureSurface, false, blendState);
			}

			// This runs even when no surface was made, so the top Node always receives this call's
			// result, including null.
			lastMachineState.colorHeader.SearchAspect(maskRenderingSurface, renderingBounds, isStrokeAdjustmentOn);
		}

		/// <summary>
		/// Attaches a mask cut from the top Node's current surface. The box (x, y, x+width,
		/// y+height), for example 10, 20, 30, 40 giving 10, 20, 40, 60, is intersected with
		/// urlList. When colorHeader.propStoreAvailable is set, Extract takes that area from it;
		/// otherwise null is attached with the intersected box.
		/// </summary>
		internal void CloneDisk(int x, int y, int width, int height)
		{
			Node lastMachineState = m_backgroundImageBoundaries.Peek();

			BoundingBox renderingBounds = new BoundingBox(x, y, x + width, y + height);
			renderingBounds = BoundingBox.Intersect(renderingBounds, lastMachineState.colorHeader.urlList);

			IMaskRenderingSurface maskRenderingSurface = null;
			if (lastMachineState.colorHeader.propStoreAvailable != null)
				maskRenderingSurface = lastMachineState.colorHeader.propStoreAvailable.Extract(renderingBounds);

			lastMachineState.colorHeader.SearchAspect(maskRenderingSurface, renderingBounds, false);
		}

		/// <summary>
		/// Passes the surface to the top Node's colorHeader.DisconnectPage only; Nodes further down
		/// the stack are untouched.
		/// </summary>
		internal void RemoveActivity(IMaskRenderingSurface maskRenderingSurface)
		{
			m_backgroundImageBoundaries.Peek().colorHeader.DisconnectPage(maskRenderingSurface);
		}

		/// <summary>
		/// Shared drawing path for the five image entry points. The painter's matrix is the inverse
		/// of the viewport matrix combined with a scale by the reciprocal of the painter's image
		/// size; a 200×100 image scales by 0.005 and 0.01. The unit square {0,0,1,1} is then drawn
		/// through m_viewportMatrix as the area to cover. maskPainter is optional and gets its own
		/// matrix from its own image size before DeployControl is called on it.
		/// </summary>
		internal void SaveLine(AssistantSettings backgroundPainter, AssistantSettings maskPainter, bool imageMask)
		{
			PdfMatrix imageMatrix = new PdfMatrix(m_viewportMatrix);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / backgroundPainter.RemoveActivity.Width, 1.0 / backgroundPainter.RemoveActivity.Height));
			imageMatrix.Invert();
			backgroundPainter.CloneDisk = new ConnectionFactory(imageMatrix);

			if (maskPainter != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(m_viewportMatrix);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskPainter.RemoveActivity.Width, 1.0 / maskPainter.RemoveActivity.Height));
				maskMatrix.Invert();
				maskPainter.CloneDisk = new ConnectionFactory(maskMatrix);
				maskPainter.DeployControl();
			}

			m_backgroundList.ConnectOptions();
			m_hostConfiguration.ConnectOptions();
			m_bmpPopulateOptions.ConnectOptions();

			m_currentBbPainter.JoinConfig();
			m_bmpProjectionMode.CloseActivity(1);

			GraphicPath unitSquare = new AspectLayout(new double[] { 0, 0, 1, 1 });
			m_bmpProjectionMode.ProcessNetwork(unitSquare, m_viewportMatrix, false, m_bmpPopulateOptions);

			Node lastMachineState = m_backgroundImageBoundaries.Peek();
			m_currentBbPainter.ProcessNetwork(lastMachineState.colorHeader.urlList.X1,
				lastMachineState.colorHeader.urlList.Y1,
				lastMachineState.colorHeader.urlList.X2,
				lastMachineState.colorHeader.urlList.Y2);

			m_currentBbPainter.FreeAssistant(m_bmpProjectionMode, 0);

			TextFileQueue pictureSurface = m_pdfRenderingSurface.FormatStub(m_viewportSurfaceHeight);
			// UncheckPlugin receives 0 here, whereas the path calls pass packed softMask bytes.
			m_bmpProjectionCore.filterCollection = pictureSurface.UncheckPlugin(0);

			pictureSurface.keywordsCache = m_backgroundImplementation[(int)lastMachineState.propStoreAvailable];

			if (lastMachineState.colorHeader.colorHeader != null)
			{
				m_nsProjectSystem.DisconnectPage(lastMachineState.colorHeader.colorHeader, lastMachineState.colorHeader.urlList.X1, lastMachineState.colorHeader.urlList.Y1,
					lastMachineState.colorHeader.urlList.Width, lastMachineState.colorHeader.urlList.Height);

				m_bmpProjectionCore.lastId = m_nsProjectSystem;
			}
			else
			{
				m_bmpProjectionCore.lastId = null;
			}

			// For a 1×1 target with a ToolboxService painter, the RGB triples of the first strip
			// are averaged and the average is written back into every pixel of that same array;
			// for example, (10,20,30) and (30,40,50) both become (20,30,40). The strip length must
			// be a nonzero multiple of three, and the integer division truncates each average.
			if (m_pdfRenderingSurface.Width == 1 && m_pdfRenderingSurface.Height == 1 && backgroundPainter is ToolboxService)
			{
				byte[] pixels = (backgroundPainter.RemoveActivity.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}

				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;

				for (int i = 0; i < pixels.Length; i += 3)
				{
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}

			// imageMask is in effect only during NavigateForm and is reset afterwards, as in
			// IncreasePlugin.
			m_bmpProjectionCore.currentWrapper = imageMask;
			m_hostCaptions.NavigateForm(m_currentBbPainter, m_bmpProjectionCore, pictureSurface, backgroundPainter);
			m_bmpProjectionCore.currentWrapper = false;
		}

		/// <summary>
		/// Measures the device size of the unit square under m_viewportMatrix. Width is the length
		/// of the transformed edge from (0,0) to (1,0), and height is the length of the edge from
		/// (1,0) to (1,1); each is rounded by adding 0.5 and truncating. A matrix that scales x by
		/// 120 and y by 80 gives 120 and 80, and a rotation leaves both lengths unchanged.
		/// </summary>
		private void EnableFunction(out int width, out int height)
		{
			double x0, y0;
			m_viewportMatrix.TransformPoint(0, 0, out x0, out y0);
			double x1, y1;
			m_viewportMatrix.TransformPoint(1, 0, out x1, out y1);
			double x2, y2;
			m_viewportMatrix.TransformPoint(1, 1, out x2, out y2);

			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Picks a painter for an image without a separate mask. If the device size from
		/// EnableFunction fits within the image in both directions, OpaqueImageDownscalingMode
		/// applies; otherwise OpaqueImageUpscalingMode does. A 400×300 image drawn at 200×150 takes
		/// the downscaling mode, and at 500×150 the upscaling mode. Alpha becomes a byte by
		/// rounding, so 0.5 gives 128.
		/// </summary>
		internal void ViewBookmark(PdfVisualImage image, double alpha, bool imageMask, PdfRendererImageOptions options)
		{
			int transformationMatrixWidth;
			int transformationMatrixHeight;
			EnableFunction(out transformationMatrixWidth, out transformationMatrixHeight);

			AssistantSettings backgroundPainter = null;
			var renderImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (transformationMatrixWidth <= image.Width && transformationMatrixHeight <= image.Height)
				renderImageScalingMode = options.OpaqueImageDownscalingMode;
			else
				renderImageScalingMode = options.OpaqueImageUpscalingMode;

			switch (renderImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					backgroundPainter = new ActionInfo(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					backgroundPainter = new ToolboxService(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					OptionsService filter = new OptionsService();
					filter.FormatRegistry(new ToolboxList (), true);
					backgroundPainter = new StreamTable(image, null, filter, (byte)(alpha * 255 + 0.5));
					break;
			}

			SaveLine(backgroundPainter, null, imageMask);
		}

		/// <summary>
		/// Builds the optional mask painter from image.Mask before the image painter, because the
		/// Bilinear and Bicubic image painters take it as an argument. Only 1 and 8 bits per
		/// component produce a mask painter; any other depth leaves it null. For either depth, the
		/// filtered painter is chosen when the device size fits within the mask or Interpolate is
		/// set, and the unfiltered one otherwise.
		/// </summary>
		internal void ChangeBuilder(PdfVisualImage image, double alpha, bool imageMask, PdfRendererImageOptions options)
		{
			int transformationMatrixWidth;
			int transformationMatrixHeight;
			EnableFunction(out transformationMatrixWidth, out transformationMatrixHeight);

			AssistantSettings backgroundPainter = null;
			AssistantSettings maskPainter = null;
			var renderImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						if (transformationMatrixWidth <= image.Mask.Width && transformationMatrixHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							OptionsService filter = new OptionsService();
							filter.FormatRegistry(new ToolboxList (), true);
							// The 1-bit mask painters take a fixed eight-byte table where the
							// other paths pass a caller's decode array.
							maskPainter = new ReferenceOptions(image.Mask, null, filter, new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 }, (byte)(alpha * 255 + 0.5));
						}
						else
						{
							maskPainter = new PluginFactory(image.Mask, null, new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 }, (byte)(alpha * 255 + 0.5));
						}
						break;
					case 8:
						if (transformationMatrixWidth <= image.Mask.Width && transformationMatrixHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							OptionsService filter = new OptionsService();
							filter.FormatRegistry(new ToolboxList (), true);
							maskPainter = new PartitionSet(image.Mask, null, filter, (byte)(alpha * 255 + 0.5));
						}
						else
						{
							maskPainter = new ConfigSettings(image.Mask, null, (byte)(alpha * 255 + 0.5));
						}
						break;
				}
			}

			// The image painter's mode comes from the TransparentImage options and is compared
			// against the image's own size, not the mask's.
			if (transformationMatrixWidth <= image.Width && transformationMatrixHeight <= image.Height)
				renderImageScalingMode = options.TransparentImageDownscalingMode;
			else
				renderImageScalingMode = options.TransparentImageUpscalingMode;

			switch (renderImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					backgroundPainter = new PluginDesigner(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					backgroundPainter = new ReferenceResolver(image, null, (byte)(alpha * 255 + 0.5), maskPainter);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					OptionsService filter = new OptionsService();
					filter.FormatRegistry(new ToolboxList (), true);
					backgroundPainter = new AddinTable(image, null, filter, (byte)(alpha * 255 + 0.5), maskPainter);
					break;
			}

			// maskPainter is passed on as well, so SaveLine gives it its own inverted matrix and
			// calls DeployControl on it.
			SaveLine(backgroundPainter, maskPainter, imageMask);
		}

		/// <summary>
		/// Makes the same size-based choice as ViewBookmark, but reads the IndexedImage modes and
		/// uses ConfigSettings, TreeNodeScope and PartitionSet painters.
		/// </summary>
		internal void ShowMenu(PdfVisualImage image, double alpha, bool imageMask, PdfRendererImageOptions options)
		{
			int transformationMatrixWidth;
			int transformationMatrixHeight;
			EnableFunction(out transformationMatrixWidth, out transformationMatrixHeight);

			AssistantSettings backgroundPainter = null;
			var renderImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (transformationMatrixWidth <= image.Width && transformationMatrixHeight <= image.Height)
				renderImageScalingMode = options.IndexedImageDownscalingMode;
			else
				renderImageScalingMode = options.IndexedImageUpscalingMode;

			switch (renderImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					backgroundPainter = new ConfigSettings(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					backgroundPainter = new TreeNodeScope(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					OptionsService filter = new OptionsService();
					filter.FormatRegistry(new ToolboxList (), true);
					backgroundPainter = new PartitionSet(image, null, filter, (byte)(alpha * 255 + 0.5));
					break;
			}

			SaveLine(backgroundPainter, null, imageMask);
		}

		/// <summary>
		/// Uses the same IndexedImage mode choice as ShowMenu, with painters that also take
		/// decodeArray.
		/// </summary>
		internal void AttachActivator(PdfVisualImage image, byte[] decodeArray, double alpha, bool imageMask, PdfRendererImageOptions options)
		{
			int transformationMatrixWidth;
			int transformationMatrixHeight;
			EnableFunction(out transformationMatrixWidth, out transformationMatrixHeight);

			AssistantSettings backgroundPainter = null;
			var renderImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (transformationMatrixWidth <= image.Width && transformationMatrixHeight <= image.Height)
				renderImageScalingMode = options.IndexedImageDownscalingMode;
			else
				renderImageScalingMode = options.IndexedImageUpscalingMode;

			switch (renderImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					backgroundPainter = new PluginFactory(image, null, decodeArray, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					backgroundPainter = new ActivityList(image, null, decodeArray, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					OptionsService filter = new OptionsService();
					filter.FormatRegistry(new ToolboxList (), true);
					backgroundPainter = new ReferenceOptions(image, null, filter, decodeArray, (byte)(alpha * 255 + 0.5));
					break;
			}

			SaveLine(backgroundPainter, null, imageMask);
		}

		/// <summary>
		/// Works like AttachActivator but reads the BlackWhiteImage modes and uses an
		/// OptionsFactory painter in the Bicubic case.
		/// </summary>
		internal void NavigateDomain(PdfVisualImage image, byte[] decodeArray, double alpha, bool imageMask, PdfRendererImageOptions options)
		{
			int transformationMatrixWidth;
			int transformationMatrixHeight;
			EnableFunction(out transformationMatrixWidth, out transformationMatrixHeight);

			AssistantSettings backgroundPainter = null;
			var renderImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (transformationMatrixWidth <= image.Width && transformationMatrixHeight <= image.Height)
				renderImageScalingMode = options.BlackWhiteImageDownscalingMode;
			else
				renderImageScalingMode = options.BlackWhiteImageUpscalingMode;

			switch (renderImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					backgroundPainter = new PluginFactory(image, null, decodeArray, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					backgroundPainter = new ActivityList(image, null, decodeArray, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					OptionsService filter = new OptionsService();
					filter.FormatRegistry(new ToolboxList (), true);
					backgroundPainter = new OptionsFactory(image, null, filter, decodeArray, (byte)(alpha * 255 + 0.5));
					break;
			}

			SaveLine(backgroundPainter, null, imageMask);
		}

		/// <summary>
		/// Copies all of pdfRenderingSurface from its Bounds origin, with no mask; width and height
		/// are passed on as the destination position tox and toy, not as a size.
		/// </summary>
		internal void ToggleCondition(PdfRenderingSurface pdfRenderingSurface, int width, int height)
		{
			ToggleCondition(pdfRenderingSurface,
				pdfRenderingSurface.Bounds.X1, pdfRenderingSurface.Bounds.Y1, pdfRenderingSurface.Width, pdfRenderingSurface.Height,
				width, height, (IMaskRenderingSurface)null, 0);
		}

		/// <summary>
		/// Copies the area fromx, fromy, width, height of the source to tox, toy on the target
		/// through a TextFileQueue that uses the top Node's blend implementation; the mask and
		/// documentIndex go straight to AllocateStub.
		/// </summary>
		internal void ToggleCondition(PdfRenderingSurface pdfRenderingSurface, int fromx, int fromy, int width, int height, int tox, int toy,
			IMaskRenderingSurface maskRenderingSurface, int documentIndex)
		{
			TextFileQueue pictureSurface = m_pdfRenderingSurface.FormatStub (m_viewportSurfaceHeight);
			Node lastMachineState = m_backgroundImageBoundaries.Peek();

			pictureSurface.keywordsCache = m_backgroundImplementation[(int)lastMachineState.propStoreAvailable];
			pictureSurface.AllocateStub(
				pdfRenderingSurface, fromx, fromy, width, height, tox, toy, maskRenderingSurface, documentIndex);
		}

		/// <summary>
		/// Fills the top Node's urlList box with copies of the pattern tile. The tiles go onto an
		/// offscreen surface the size of the box through a nested ProjectProvider, and that surface
		/// is then copied back at the box origin through the top Node's mask with alpha applied.
		/// Nothing is drawn when the box has zero width or height.
		/// </summary>
		internal void ClonePane(GraphicPattern tilingPattern, double alpha)
		{
			Node lastMachineState = m_backgroundImageBoundaries.Peek();

			if (lastMachineState.colorHeader.urlList.Width == 0 || 
				lastMachineState.colorHeader.urlList.Height == 0)
				return;

			BoundingBox renderingBounds = lastMachineState.colorHeader.urlList;

			var tilingSurface = tilingPattern.Tile;
			var p = new PdfMatrix(m_viewportTmpMatrix);
			p.Multiply(tilingPattern.Matrix);

			// The flag becomes true only when the bbox starts at 0,0, its size equals XStep and
			// YStep, and the combined matrix reports IsScaled or Is90Rotated; in every other case
			// each tile is placed by transforming its step point.
			bool rotatedOrSheared = false;

			if (tilingPattern.Bbox[0] == 0 && tilingPattern.Bbox[1] == 0)
			{
				if (tilingPattern.Bbox[2] == tilingPattern.XStep)
				{
					if (tilingPattern.Bbox[3] == tilingPattern.YStep)
					{
						if (p.IsScaled() == false && p.Is90Rotated() == false)
						{
							rotatedOrSheared = false;
						}
						else
						{
							rotatedOrSheared = true;
						}
					}
				}
			}

			// dx and dy are the device extents of one transformed bbox; idx and idy are their
			// integer parts, forced to at least 1 so that the divisions below never divide by
			// zero.
			double[] irect = p.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);
			double dx = irect[2] - irect[0];
			double dy = irect[3] - irect[1];

			int idx = (int)dx;
			int idy = (int)dy;
			if (idx == 0)
				idx = 1;
			if (idy == 0)
				idy = 1;

			var ip = new PdfMatrix(p);
			ip.Invert();
			// The box is mapped back into pattern space, and l..r and b..t become the tile index
			// ranges that cover it, widened by one bbox on each side. For example, with XStep 10,
			// a bbox from 0 to 10 and the box running from 25 to 58 in pattern x, l =
			// floor((25-10)/10) = 1 and r = ceil(58/10) = 6.
			double[] prect = ip.TransformRectangle(renderingBounds.X1, renderingBounds.Y1, renderingBounds.X2, renderingBounds.Y2);

			int l = (int)Math.Floor((prect[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep);
			int r = (int)Math.Ceiling((prect[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep);
			int b = (int)Math.Floor((prect[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep);
			int t = (int)Math.Ceiling((prect[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep);

			// In the flagged case the ranges are widened again using device steps measured from
			// the rounded translation. Because C# integer division truncates toward zero, one is
			// subtracted when the edge lies before vx or vy; X1 0, vx 15 and idx 10 give -15/10 =
			// -1, then -2.
			if (rotatedOrSheared)
			{
				int vx = (int)(p.TX + 0.5);
				int vy = (int)(p.TY + 0.5);

				int l1 = (renderingBounds.X1 - vx) / idx;
				if (renderingBounds.X1 < vx)
					l1--;

				if (l1 < l)
					l = l1;

				int r1 = (renderingBounds.X2 - vx) / idx;
				if (renderingBounds.X2 <= vx)
					r1--;

				if (r1 > r)
					r = r1;

				int b1 = (renderingBounds.Y1 - vy) / idy;
				if (renderingBounds.Y1 < vy)
					b1--;

				if (b1 < b)
					b = b1;

				int t1 = (renderingBounds.Y2 - vy) / idy;
				if (renderingBounds.Y2 <= vy)
					t1--;

				if (t1 > t)
					t = t1;
			}

			// ox and oy are the offset of the transformed bbox's lower corner from the matrix
			// translation, and the unflagged loop adds them to each transformed step point.
			double ox = irect[0] - p.TX;
			double oy = irect[1] - p.TY;

			PdfRenderingSurface backgroundImage = m_pdfRenderingSurface.CreateCompatibleSurface(0, 0, renderingBounds.Width, renderingBounds.Height);

			// The nested provider draws onto backgroundImage with the same settings but through
			// its own base Node, so at this stage the tiles are not limited by this provider's
			// mask.
			ProjectProvider otherProjectProvider = new ProjectProvider(backgroundImage, m_viewportSurfaceHeight, m_saveLineCorrectionFactors, m_hostCaptions.urlList);

			// A nonzero ArgbFill recolours the tile's opaque pixels before any copy; zero leaves
			// the tile unchanged.
			if (tilingPattern.ArgbFill != 0)
				tilingSurface.SetColorForOpaquePixels(tilingPattern.ArgbFill);

			// When the first column or row starts inside the box (a positive offset), one more
			// index is added before it so that the edge is covered.
			int x = (int)(p.TX + l * dx + 0.5) - renderingBounds.X1;
			if (x > 0)
				l--;

			int y = (int)(p.TY + b * dy + 0.5) - renderingBounds.Y1;
			if (y > 0)
				b--;

			IMaskRenderingSurface currentMask = lastMachineState.colorHeader.colorHeader;
			int xs, xd, xc, ys, yd, yc;

			if (rotatedOrSheared)
			{
				for (int i = l; i <= r; ++i)
				{
					// Each tile is clipped to the offscreen surface. Tiles lying wholly before 0,
					// or starting at or beyond the width, are skipped. A tile starting at negative
					// x is copied from xs = -x with xc shortened, and xc is cut at the right edge.
					// With tile width 10 and surface width 50, x = -4 gives xs 4, xd 0 and xc 6,
					// and x = 45 gives xd 45 and xc 5.
					x = (int)(p.TX + i * dx + 0.5) - renderingBounds.X1;

					if (x + tilingPattern.Tile.Bounds.Width < 0)
						continue;

					if (x >= renderingBounds.Width)
						continue;

					if (x < 0)
					{
						xs = -x;
						xd = 0;
						xc = tilingPattern.Tile.Bounds.Width + x;
					}
					else
					{
						xs = 0;
						xd = x;
						xc = tilingPattern.Tile.Bounds.Width;
					}

					if (xd + xc > renderingBounds.Width)
						xc = renderingBounds.Width - xd;
					

					for (int j = b; j <= t; ++j)
					{
						y = (int)(p.TY + j * dy + 0.5) - renderingBounds.Y1;

						if (y + tilingPattern.Tile.Bounds.Height < 0)
							continue;

						if (y >= renderingBounds.Height)
							continue;

						if (y < 0)
						{
							ys = -y;
							yd = 0;
							yc = tilingPattern.Tile.Bounds.Height - ys;
						}
						else
						{
							ys = 0;
							yd = y;
							yc = tilingPattern.Tile.Bounds.Height;
						}

						if (yd + yc > renderingBounds.Height)
							yc = renderingBounds.Height - yd;


						otherProjectProvider.ToggleCondition(tilingSurface, xs, ys, xc, yc,
							xd, yd, null, 0);
					}
				}
			}
			else
			{
				for (int i = l; i <= r; ++i)
				{
					for (int j = b; j <= t; ++j)
					{
						// The step point (i·XStep, j·YStep) is transformed by p and shifted by ox
						// and oy; clipping then works as in the flagged loop but uses Tile.Width
						// and Tile.Height rather than Tile.Bounds.
						double mx = i * tilingPattern.XStep - 0, my = j * tilingPattern.YStep - 0;
						p.TransformPoint(ref mx, ref my);

						x = (int)(mx + ox + 0.5) - renderingBounds.X1;
						if (x + tilingPattern.Tile.Width < 0)
							continue;

						if (x >= renderingBounds.Width)
							continue;

						y = (int)(my + oy + 0.5) - renderingBounds.Y1;
						if (y + tilingPattern.Tile.Height < 0)
							continue;

						if (y >= renderingBounds.Height)
							continue;

						if (x < 0)
						{
							xs = -x;
							xd = 0;
							xc = tilingPattern.Tile.Width + x;
						}
						else
						{
							xs = 0;
							xd = x;
							xc = tilingPattern.Tile.Width;
						}

						if (xd + xc > renderingBounds.Width)
							xc = renderingBounds.Width - xd;


						if (y < 0)
						{
							ys = -y;
							yd = 0;
							yc = tilingPattern.Tile.Height - ys;
						}
						else
						{
							ys = 0;
							yd = y;
							yc = tilingPattern.Tile.Height;
						}

						if (yd + yc > renderingBounds.Height)
							yc = renderingBounds.Height - yd;


						otherProjectProvider.ToggleCondition(tilingSurface, xs, ys, xc, yc,
							xd, yd, null, 0);
					}
				}
			}

			// The alpha byte is applied through Adjust on the top Node's mask before the final
			// copy; when there is no mask, this method applies alpha nowhere else.
			if (currentMask != null)
				currentMask.Adjust((byte)(255 * alpha + 0.5));

			// The offscreen result is copied to the box origin on the target through the top
			// Node's blend implementation and mask.
			ToggleCondition(backgroundImage, 0, 0, backgroundImage.Width, backgroundImage.Height,
				renderingBounds.X1, renderingBounds.Y1, currentMask, 0);
		}

		/// <summary>
		/// Repeats ClonePane's tiling for shadingPattern, reading its Tile, Matrix, Bbox, steps and
		/// ArgbFill in the same way. It differs only in that the box is mapped into pattern space
		/// from 0,0 to its upper corner rather than from X1,Y1.
		/// </summary>
		internal void SortXmlFile(GraphicPattern shadingPattern, double alpha)
		{
			Node lastMachineState = m_backgroundImageBoundaries.Peek();

			if (lastMachineState.colorHeader.urlList.Width == 0 ||
				lastMachineState.colorHeader.urlList.Height == 0)
				return;

			BoundingBox renderingBounds = lastMachineState.colorHeader.urlList;

			var tilingSurface = shadingPattern.Tile;
			var p = new PdfMatrix(m_viewportTmpMatrix);
			p.Multiply(shadingPattern.Matrix);

			bool rotatedOrSheared = false;

			if (shadingPattern.Bbox[0] == 0 && shadingPattern.Bbox[1] == 0)
			{
				if (shadingPattern.Bbox[2] == shadingPattern.XStep)
				{
					if (shadingPattern.Bbox[3] == shadingPattern.YStep)
					{
						if (p.IsScaled() == false && p.Is90Rotated() == false)
						{
							rotatedOrSheared = false;
						}
						else
						{
							rotatedOrSheared = true;
						}
					}
				}
			}

			double[] irect = p.TransformRectangle(shadingPattern.Bbox[0], shadingPattern.Bbox[1], shadingPattern.Bbox[2], shadingPattern.Bbox[3]);
			double dx = irect[2] - irect[0];
			double dy = irect[3] - irect[1];

			int idx = (int)dx;
			int idy = (int)dy;
			if (idx == 0)
				idx = 1;
			if (idy == 0)
				idy = 1;

			var ip = new PdfMatrix(p);
			ip.Invert();
			double[] prect = ip.TransformRectangle(0, 0, renderingBounds.X2, renderingBounds.Y2);

			int l = (int)Math.Floor((prect[0] - shadingPattern.Bbox[2]) / shadingPattern.XStep);
			int r = (int)Math.Ceiling((prect[2] - shadingPattern.Bbox[0]) / shadingPattern.XStep);
			int b = (int)Math.Floor((prect[1] - shadingPattern.Bbox[3]) / shadingPattern.YStep);
			int t = (int)Math.Ceiling((prect[3] - shadingPattern.Bbox[1]) / shadingPattern.YStep);

			if (rotatedOrSheared)
			{
				int vx = (int)(p.TX + 0.5);
				int vy = (int)(p.TY + 0.5);

				int l1 = (renderingBounds.X1 - vx) / idx;
				if (renderingBounds.X1 < vx)
					l1--;

				if (l1 < l)
					l = l1;

				int r1 = (renderingBounds.X2 - vx) / idx;
				if (renderingBounds.X2 <= vx)
					r1--;

				if (r1 > r)
					r = r1;

				int b1 = (renderingBounds.Y1 - vy) / idy;
				if (renderingBounds.Y1 < vy)
					b1--;

				if (b1 < b)
					b = b1;

				int t1 = (renderingBounds.Y2 - vy) / idy;
				if (renderingBounds.Y2 <= vy)
					t1--;

				if (t1 > t)
					t = t1;
			}

			double ox = irect[0] - p.TX;
			double oy = irect[1] - p.TY;

			PdfRenderingSurface backgroundImage = m_pdfRenderingSurface.CreateCompatibleSurface(0, 0, renderingBounds.Width, renderingBounds.Height);

			ProjectProvider otherProjectProvider = new ProjectProvider(backgroundImage, m_viewportSurfaceHeight, m_saveLineCorrectionFactors, m_hostCaptions.urlList);

			if (shadingPattern.ArgbFill != 0)
				tilingSurface.SetColorForOpaquePixels(shadingPattern.ArgbFill);

			// Positions here are offset by the clip origin, so they can be compared directly with
			// the offscreen surface size.
			int x = (int)(p.TX + l * dx + 0.5) - renderingBounds.X1;
			if (x > 0)
				l--;

			int y = (int)(p.TY + b * dy + 0.5) - renderingBounds.Y1;
			if (y > 0)
				b--;

			IMaskRenderingSurface currentMask = lastMachineState.colorHeader.colorHeader;
			int xs, xd, xc, ys, yd, yc;

			if (rotatedOrSheared)
			{
				for (int i = l; i <= r; ++i)
				{
					x = (int)(p.TX + i * dx + 0.5) - renderingBounds.X1;

					if (x + shadingPattern.Tile.Bounds.Width < 0)
						continue;

					if (x >= renderingBounds.Width)
						continue;

					if (x < 0)
					{
						xs = -x;
						xd = 0;
						xc = shadingPattern.Tile.Bounds.Width + x;
					}
					else
					{
						xs = 0;
						xd = x;
						xc = shadingPattern.Tile.Bounds.Width;
					}

					if (xd + xc > renderingBounds.Width)
						xc = renderingBounds.Width - xd;


					for (int j = b; j <= t; ++j)
					{
						y = (int)(p.TY + j * dy + 0.5) - renderingBounds.Y1;

						if (y + shadingPattern.Tile.Bounds.Height < 0)
							continue;

						if (y >= renderingBounds.Height)
							continue;

						if (y < 0)
						{
							ys = -y;
							yd = 0;
							yc = shadingPattern.Tile.Bounds.Height - ys;
						}
						else
						{
							ys = 0;
							yd = y;
							yc = shadingPattern.Tile.Bounds.Height;
						}

						if (yd + yc > renderingBounds.Height)
							yc = renderingBounds.Height - yd;


						otherProjectProvider.ToggleCondition(tilingSurface, xs, ys, xc, yc,
							xd, yd, null, 0);
					}
				}
			}
			else
			{
				for (int i = l; i <= r; ++i)
				{
					for (int j = b; j <= t; ++j)
					{
						double mx = i * shadingPattern.XStep - 0, my = j * shadingPattern.YStep - 0;
						p.TransformPoint(ref mx, ref my);

						x = (int)(mx + ox + 0.5) - renderingBounds.X1;
						if (x + shadingPattern.Tile.Width < 0)
							continue;

						if (x >= renderingBounds.Width)
							continue;

						y = (int)(my + oy + 0.5) - renderingBounds.Y1;
						if (y + shadingPattern.Tile.Height < 0)
							continue;

						if (y >= renderingBounds.Height)
							continue;

						if (x < 0)
						{
							xs = -x;
							xd = 0;
							xc = shadingPattern.Tile.Width + x;
						}
						else
						{
							xs = 0;
							xd = x;
							xc = shadingPattern.Tile.Width;
						}

						if (xd + xc > renderingBounds.Width)
							xc = renderingBounds.Width - xd;


						if (y < 0)
						{
							ys = -y;
							yd = 0;
							yc = shadingPattern.Tile.Height - ys;
						}
						else
						{
							ys = 0;
							yd = y;
							yc = shadingPattern.Tile.Height;
						}

						if (yd + yc > renderingBounds.Height)
							yc = renderingBounds.Height - yd;


						otherProjectProvider.ToggleCondition(tilingSurface, xs, ys, xc, yc,
							xd, yd, null, 0);
					}
				}
			}

			if (currentMask != null)
				currentMask.Adjust((byte)(255 * alpha + 0.5));

			ToggleCondition(backgroundImage, 0, 0, backgroundImage.Width, backgroundImage.Height,
				renderingBounds.X1, renderingBounds.Y1, currentMask, 0);
		}
	}
}
