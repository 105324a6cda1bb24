/*
 * Records drawing operations into a linked display list rather than drawing them. Each override
 * builds one PdfRenderNode tagged with a PdfRenderCommand and takes from the graphics state the
 * members that command needs, such as a new matrix from the CTM, colour space, colour, alpha,
 * pattern, blend mode, soft mask or stroke settings. It then links the node after the tail kept in
 * the base class, so nodes sit in call order. Path nodes also get a device-space bounding box. The
 * clip overrides raise the state's ClipDepth, and starting a transparency group resets the state's
 * appearance, so these calls change the caller's state as well as the list.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Code reads the recorded result by walking from SplitProcess through each node's Next up to
	/// SortFile.
	/// </summary>
	internal class ProjectFactory : AddinSite
	{
		//list should be empty, so sentinel should be provided
		internal ProjectFactory(PdfRenderNode rootPath)
		{
			// The base constructor has already built its own sentinel, which is replaced here by
			// the caller's node. When null is passed, a fresh None node is used instead, and this
			// line assigns it no CTM.
			lockHandle = rootPath ?? new PdfRenderNode(PdfRenderCommand.None);
			// The tail starts at the given node itself, not at the end of any chain behind it, so
			// the first append overwrites that node's Next.
			nextWrapper = lockHandle;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneView(PdfRenderingGraphicsState rootPath)
		{
			// Records a SaveGraphicsState node whose payload is the state's DisconnectEditor
			// value. It keeps the stroke-side colour members, blend mode and soft mask as they
			// stand when the call is made.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = rootPath.DisconnectEditor;
			// A new PdfMatrix is built from the CTM, so the node does not hold the same matrix
			// instance as the state.
			node.CTM = new PdfMatrix(rootPath.CTM);
			//pdf specs list all these members for SaveGraphics drawing operator
			//clip path is passed via DisplayItem, so we do not respect this specs for performance reasons
			node.ColorSpace = rootPath.StrokeColorSpace;
			node.Color = rootPath.StrokeColor;
			node.Alpha = rootPath.StrokeAlpha;
			node.Pattern = rootPath.StrokePattern;
			node.BlendMode = rootPath.BlendMode;
			node.SoftMask = rootPath.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			// The tail moves only after the old tail's Next is set. Swapping the two lines would
			// link the node to itself and leave it out of the chain reached from the head.
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateImage(PdfRenderingGraphicsState rootPath)
		{
			// Takes the same members as CloneView, read from the state as it is when the restore
			// is recorded.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = rootPath.DisconnectEditor;
			node.CTM = new PdfMatrix(rootPath.CTM);
			//pdf specs list all these members for RestoreGraphics drawing operator
			//clip path is passed via DisplayItem, so we do not respect this specs for performance reasons
			node.ColorSpace = rootPath.StrokeColorSpace;
			node.Color = rootPath.StrokeColor;
			node.Alpha = rootPath.StrokeAlpha;
			node.Pattern = rootPath.StrokePattern;
			node.BlendMode = rootPath.BlendMode;
			node.SoftMask = rootPath.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchBitmap(PdfRenderingGraphicsState rootPath)
		{
			// A blend mode change records only the matrix and the new blend mode; colour, alpha
			// and mask are not set here.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(rootPath.CTM);
			node.BlendMode = rootPath.BlendMode;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateProject(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, bool addressHeader)
		{
			// The node's LLX..URY fields first receive the path bounds from NavigateImage, in the
			// path's own coordinates, and are then turned into a device-space box.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			rootPath.NavigateImage(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY); 
			//expand bounds by half of the line width
			double addition = captionCollection.LineWidth / 2.0;
			// Half the line width extends past each side of the path: bounds 0,0 to 10,10 with
			// LineWidth 2 become -1,-1 to 11,11.
			node.LLX -= addition;
			node.LLY -= addition;
			node.URX += addition;
			node.URY += addition; 
			//map lower left to device space
			double x0;
			double y0;
			// Each corner of the widened box is mapped through the current CTM, because under a
			// rotation or skew any corner can end up at an extreme.
			captionCollection.CTM.TransformPoint(node.LLX, node.LLY, out x0, out y0);
			//map upper right to device space
			double x1;
			double y1;
			captionCollection.CTM.TransformPoint(node.URX, node.URY, out x1, out y1);
			//map the other two corners to device space
			double x2;
			double y2;
			captionCollection.CTM.TransformPoint(node.LLX, node.URY, out x2, out y2);
			double x3;
			double y3;
			captionCollection.CTM.TransformPoint(node.URX, node.LLY, out x3, out y3);
			//assign transformed bounds
			node.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
			node.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
			node.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
			node.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));

			// The payload is what the path's UpdateDirectory returns, not the path object.
			node.DisplayItem = rootPath.UpdateDirectory();
			node.CTM = new PdfMatrix(captionCollection.CTM);
			// Flags becomes 1 only when addressHeader is true. Otherwise it keeps the value the
			// node was constructed with.
			if (addressHeader)
			{
				node.Flags = 1;
			}
			node.ColorSpace = captionCollection.StrokeColorSpace;
			node.Color = captionCollection.StrokeColor;
			node.Alpha = captionCollection.StrokeAlpha;
			node.Pattern = captionCollection.StrokePattern;
			//allocate stroke context
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = captionCollection.LineJoin;
			node.StrokeCtx.LineCap = captionCollection.LineCap;
			node.StrokeCtx.LineWidth = captionCollection.LineWidth;
			node.StrokeCtx.MiterLimit = captionCollection.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = captionCollection.DashPattern;
			node.StrokeCtx.DashPhase = captionCollection.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0.0;
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplacePane(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfFillMode addressHeader, bool lockHandle)
		{
			// Same box calculation as AllocateProject but without widening, since a fill has no
			// line width. It takes the fill-side colour members, alpha and pattern.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			rootPath.NavigateImage(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			//map lower left to device space
			double x0;
			double y0;
			captionCollection.CTM.TransformPoint(node.LLX, node.LLY, out x0, out y0);
			//map upper right to device space
			double x1;
			double y1;
			captionCollection.CTM.TransformPoint(node.URX, node.URY, out x1, out y1);
			//map the other two corners to device space
			double x2;
			double y2;
			captionCollection.CTM.TransformPoint(node.LLX, node.URY, out x2, out y2);
			double x3;
			double y3;
			captionCollection.CTM.TransformPoint(node.URX, node.LLY, out x3, out y3);
			//assign transformed bounds
			node.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
			node.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
			node.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
			node.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));

			node.DisplayItem = rootPath.UpdateDirectory();
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.ColorSpace = captionCollection.FillColorSpace;
			node.Color = captionCollection.FillColor;
			node.Alpha = captionCollection.FillAlpha;
			node.Pattern = captionCollection.FillPattern;
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//initialize fill type
			node.Flags = 0;
			//set evenodd fill
			if (lockHandle)
			{
				// Bit value 1 is added when lockHandle is true.
				node.Flags++;
			}
			//set glyph
			if (addressHeader == PdfFillMode.Invert)
			{
				// Bit value 2 is added for PdfFillMode.Invert, so an even-odd Invert fill ends
				// with Flags 3, and a fill with neither ends with 0.
				node.Flags += 2;
			}
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConnectDrive(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfFillMode addressHeader, bool lockHandle)
		{
			//bump clipping depth
			captionCollection.ClipDepth = captionCollection.ClipDepth + 1;
			//create node
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
			// ClipDepth on the caller's state has already risen by one before the node exists, and
			// nothing in this class lowers it.
			node.DisplayItem = rootPath.UpdateDirectory();
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.ColorSpace = captionCollection.FillColorSpace;
			node.Color = captionCollection.FillColor;
			node.Alpha = captionCollection.FillAlpha;
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//initialize fill type
			node.Flags = 0;
			//set glyph
			if (addressHeader == PdfFillMode.Invert)
			{
				// Bit value 2 for Invert matches the meaning it has in ReplacePane.
				node.Flags += 2;
			}
			//set state
			if (lockHandle)
			{
				//enable clipping
				node.Flags++;
				//store the low byte in the upper 8 bits
				uint lowByte = (uint)captionCollection.CloneDomain & 0xFF;
				// Masking keeps the low 8 bits of CloneDomain, and shifting by 24 places them in
				// bits 24 to 31, clear of the low flag bits. CloneDomain 0x1A5 with Invert and
				// lockHandle true gives Flags 0xA5000003.
				node.Flags += lowByte << 24;
			}
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowBuilder(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection)
		{
			//bump clipping depth
			captionCollection.ClipDepth = captionCollection.ClipDepth + 1;
			//create node
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			// Raises ClipDepth as ConnectDrive does, but takes the stroke-side members and a full
			// StrokeContext as AllocateProject does. No bounding box or pattern is recorded.
			node.DisplayItem = rootPath.UpdateDirectory();
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.ColorSpace = captionCollection.StrokeColorSpace;
			node.Color = captionCollection.StrokeColor;
			node.Alpha = captionCollection.StrokeAlpha;
			//allocate stroke context
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = captionCollection.LineJoin;
			node.StrokeCtx.LineCap = captionCollection.LineCap;
			node.StrokeCtx.LineWidth = captionCollection.LineWidth;
			node.StrokeCtx.MiterLimit = captionCollection.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = captionCollection.DashPattern;
			node.StrokeCtx.DashPhase = captionCollection.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0.0;
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableDirectory(GraphicShading rootPath, PdfRenderingGraphicsState captionCollection, bool addressHeader, bool lockHandle)
		{
			// The shading object itself is the payload. lockHandle picks stroke alpha over fill
			// alpha, and addressHeader adds bit value 4 to Flags.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = rootPath;
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.Alpha = lockHandle ? captionCollection.StrokeAlpha : captionCollection.FillAlpha;
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//initialize glyph
			if (addressHeader)
			{
				node.Flags += 4;
			}
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewOutline(GraphicImage rootPath, PdfRenderingGraphicsState captionCollection)
		{
			// Uses fill alpha and records no colour or colour space. Bit value 16 is set with OR,
			// so it is present once whatever Flags started as.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = rootPath;
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.Alpha = captionCollection.FillAlpha; //always fill alpha
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//colorspace is not copied for image
			node.Flags |= 16;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteActivator(GraphicImage rootPath, PdfRenderingGraphicsState captionCollection)
		{
			// An image mask, unlike FillImage, takes the full fill colour members and pattern,
			// since the mask is painted with the current fill.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = rootPath;
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.ColorSpace = captionCollection.FillColorSpace;
			node.Color = captionCollection.FillColor;
			node.Alpha = captionCollection.FillAlpha;
			node.Pattern = captionCollection.FillPattern;
			node.BlendMode = captionCollection.BlendMode;
			node.SoftMask = captionCollection.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceReference(GraphicPattern rootPath, PdfRenderingGraphicsState captionCollection)
		{
			// BeginPatternTile records only the pattern, the CTM and the soft mask. PrintFile
			// records EndPatternTile for a pattern.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = rootPath;
			node.CTM = new PdfMatrix(captionCollection.CTM);
			node.SoftMask = captionCollection.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintFile(GraphicPattern rootPath)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = rootPath;
			// The end node's matrix is built with no arguments and does not depend on any graphics
			// state.
			node.CTM = new PdfMatrix(); //identity matrix
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateNetwork(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfMatrix addressHeader, bool lockHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// The payload is a two-element array: the path's UpdateDirectory result, then the
			// stroke pattern when lockHandle is true or the fill pattern otherwise.
			node.DisplayItem = new Object[] { rootPath.UpdateDirectory(), lockHandle ? captionCollection.StrokePattern : captionCollection.FillPattern };
			node.CTM = new PdfMatrix(captionCollection.CTM);
			// Bit value 8 marks the stroke case.
			node.Flags = lockHandle ? 8u : 0u;
			//create stroke context
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = captionCollection.LineWidth;
			node.StrokeCtx.MiterLimit = captionCollection.MiterLimit;
			node.Alpha = lockHandle ? captionCollection.StrokeAlpha : captionCollection.FillAlpha;
			node.SoftMask = captionCollection.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertTeltanex(double[] rootPath, PdfRenderingGraphicsState captionCollection)
		{
			//if mask exists
			if (captionCollection.ReduceAspect != null)
			{
				//create node
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				// Nothing is appended when the state has no soft mask. Otherwise the payload pairs
				// the mask with the rootPath numbers.
				node.DisplayItem = new Object[] { captionCollection.ReduceAspect, rootPath };
				node.SoftMask = captionCollection.ReduceAspect;
				node.CTM = new PdfMatrix(captionCollection.CTM);
				//append node
				nextWrapper.Next = node;
				nextWrapper = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteConfig(PdfRenderingGraphicsState rootPath)
		{
			//if mask exists
			if (rootPath.ReduceAspect != null)
			{
				//create node
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				// EndSoftMask uses the same null check, so a begin and an end recorded under one
				// non-null mask stay paired. If the mask changes to or from null between the two
				// calls, only one of them is recorded.
				node.DisplayItem = rootPath.ReduceAspect;
				node.SoftMask = rootPath.ReduceAspect;
				node.CTM = new PdfMatrix(rootPath.CTM);
				//append node
				nextWrapper.Next = node;
				nextWrapper = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FormatSymbol(PdfRenderingGraphicsState rootPath)
		{
			//create node
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			// Unlike the begin and end calls, SetSoftMask is appended even when ReduceAspect is
			// null, so a null mask is recorded too.
			node.DisplayItem = rootPath.ReduceAspect;
			node.SoftMask = rootPath.ReduceAspect;
			node.CTM = new PdfMatrix(rootPath.CTM);
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeNetwork(double[] rootPath, double[] captionCollection, PdfRenderingGraphicsState addressHeader, PdfTransparencyGroup lockHandle)
		{
			//create node
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The payload holds the group, then captionCollection, then rootPath, which reverses
			// the parameter order.
			node.DisplayItem = new Object[] { lockHandle, captionCollection, rootPath };
			node.CTM = new PdfMatrix(addressHeader.CTM);
			// Alpha, blend mode and mask are read before the reset below, so the node keeps the
			// appearance that applies to the group as a whole.
			node.Alpha = addressHeader.FillAlpha;
			node.BlendMode = addressHeader.BlendMode;
			node.SoftMask = addressHeader.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;

			//reset appearance
			addressHeader.FillAlpha = 1.0;
			// The state is left with full opacity, Normal blending and no mask, so operations
			// recorded inside the group do not apply the group's appearance a second time. These
			// changes stay on the caller's state after the call returns.
			addressHeader.StrokeAlpha = 1.0;
			addressHeader.BlendMode = PdfBlendMode.Normal;
			addressHeader.ReduceAspect = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanIcon(PdfRenderingGraphicsState rootPath, PdfTransparencyGroup captionCollection)
		{
			//create node
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			// Alpha, blend mode and mask are read from the state as it is now. Nothing here
			// restores the values DisposeNetwork cleared, so the state must hold the wanted values
			// when this is called.
			node.DisplayItem = captionCollection;
			node.CTM = new PdfMatrix();
			node.Alpha = rootPath.FillAlpha;
			node.BlendMode = rootPath.BlendMode;
			node.SoftMask = rootPath.ReduceAspect;
			//append node
			nextWrapper.Next = node;
			nextWrapper = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintQueue()
		{
			//create node
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			//append node
			nextWrapper.Next = node;
			// The ParseComplete node carries no state and becomes the new tail.
			nextWrapper = node;
		}
	}
}
