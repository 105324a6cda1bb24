/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them at once. Each override builds one node tagged with a PdfRenderCommand and fills it from the
 * graphics state it is passed: a new CTM matrix, color, alpha, pattern, blend mode, soft mask and,
 * where needed, a device-space bounding box, stroke settings or Flags bits. It then links the node
 * after the current tail and makes it the new tail. The list order is therefore the order of the
 * calls, and ReduceMenu appends the ParseComplete node that closes it.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// urlHandle and lockHeader come from DiskInvoker; here urlHandle keeps the first node of the
	/// list and lockHeader the node new entries are linked after.
	/// </summary>
	internal class AddinTable : DiskInvoker
	{
		/// <summary>
		/// With a null argument, a fresh None node becomes the head, so appends always have a node
		/// to link after. When a node is given, the first append overwrites its Next.
		/// </summary>
		internal AddinTable(PdfRenderNode addressInstance)
		{
			urlHandle = addressInstance == null ? new PdfRenderNode(PdfRenderCommand.None) : addressInstance;
			lockHeader = urlHandle;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintServer(PdfRenderingGraphicsState addressInstance)
		{
			// Only the stroke-side color, alpha and pattern are copied into the save node; the
			// fill-side values are not recorded here.
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

			a.DisplayItem = addressInstance.TestAssistant;
			a.CTM = new PdfMatrix(addressInstance.CTM);
			a.ColorSpace = addressInstance.StrokeColorSpace;
			a.Color = addressInstance.StrokeColor;
			a.Alpha = addressInstance.StrokeAlpha;
			a.Pattern = addressInstance.StrokePattern;
			a.BlendMode = addressInstance.BlendMode;
			a.SoftMask = addressInstance.ResolveControl;

			// Linking then advancing the tail is how every method here appends; skipping the
			// second step would make the next append replace this node.
			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ConnectActivity(PdfRenderingGraphicsState addressInstance)
		{
			// The restore node records the values in the state object as they are at the time of
			// this call.
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

			a.DisplayItem = addressInstance.TestAssistant;
			a.CTM = new PdfMatrix(addressInstance.CTM);
			a.ColorSpace = addressInstance.StrokeColorSpace;
			a.Color = addressInstance.StrokeColor;
			a.Alpha = addressInstance.StrokeAlpha;
			a.Pattern = addressInstance.StrokePattern;
			a.BlendMode = addressInstance.BlendMode;
			a.SoftMask = addressInstance.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessLine(PdfRenderingGraphicsState addressInstance)
		{
			// This node carries only the CTM and blend mode; color, alpha and soft mask stay at
			// whatever the node constructor gives them.
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

			a.CTM = new PdfMatrix(addressInstance.CTM);
			a.BlendMode = addressInstance.BlendMode;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildActivity(ExtensibleGraphicPath addressInstance, PdfRenderingGraphicsState queryHeader, bool currentCategory)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// The path writes its own bounds straight into the node's LLX, LLY, URX and URY fields
			// through the ref arguments.
			addressInstance.ConnectActivity(ref a.LLX, ref a.LLY, ref a.URX, ref a.URY);

			// fattening the bounding box
			double b = queryHeader.LineWidth / 2;

			// Half the line width is added on each side because a stroke extends that far from the
			// path. With LineWidth 2, bounds (0,0)-(10,10) become (-1,-1)-(11,11).
			a.LLX -= b;
			a.LLY -= b;
			a.URX += b;
			a.URY += b;

			// transforming the bounding box
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			// Only the two stored corners are mapped through the CTM; the box that results is in
			// the CTM's output space.
			queryHeader.CTM.TransformPoint(a.LLX, a.LLY, ref x1, ref y1);
			queryHeader.CTM.TransformPoint(a.URX, a.URY, ref x2, ref y2);

			// making sure LL is lower-left, and UR is upper-right
			a.LLX = Math.Min(x1, x2);
			// The CTM can swap the corners. For example, under y → 100 − y, (-1,-1) maps to
			// (-1,101) and (11,11) maps to (11,89), and min/max gives LL (-1,89) and UR (11,101).
			a.LLY = Math.Min(y1, y2);
			a.URX = Math.Max(x1, x2);
			a.URY = Math.Max(y1, y2);

			a.DisplayItem = addressInstance.OpenStream();
			a.CTM = new PdfMatrix(queryHeader.CTM);

			if (currentCategory)
			{
				// Bit 0x01 is the only flag a stroke node gets, and only when currentCategory is
				// true.
				a.Flags = 1;
			}

			a.ColorSpace = queryHeader.StrokeColorSpace;
			a.Color = queryHeader.StrokeColor;
			a.Alpha = queryHeader.StrokeAlpha;
			a.Pattern = queryHeader.StrokePattern;
			// A new StrokeContext is built for each node, with the dash and line settings copied
			// and the Sn, Bn, Toggle, Offset and Phase counters starting at zero.
			a.StrokeCtx = new StrokeContext();
			a.StrokeCtx.LineJoin = queryHeader.LineJoin;
			a.StrokeCtx.LineCap = queryHeader.LineCap;
			a.StrokeCtx.LineWidth = queryHeader.LineWidth;
			a.StrokeCtx.MiterLimit = queryHeader.MiterLimit;
			a.StrokeCtx.Sn = 0;
			a.StrokeCtx.Bn = 0;
			a.StrokeCtx.IsDot = false;
			a.StrokeCtx.DashPattern = queryHeader.DashPattern;
			a.StrokeCtx.DashPhase = queryHeader.DashPhase;
			a.StrokeCtx.Toggle = false;
			a.StrokeCtx.Offset = 0;
			a.StrokeCtx.Phase = 0;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectCommand(ExtensibleGraphicPath addressInstance, PdfRenderingGraphicsState queryHeader, PdfFillMode currentCategory, bool urlHandle)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.FillPath);

			// The fill box is not widened, unlike the stroke box; only the path bounds are
			// transformed.
			addressInstance.ConnectActivity(ref a.LLX, ref a.LLY, ref a.URX, ref a.URY);

			// transforming the bounding box
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			queryHeader.CTM.TransformPoint(a.LLX, a.LLY, ref x1, ref y1);
			queryHeader.CTM.TransformPoint(a.URX, a.URY, ref x2, ref y2);

			// making sure LL is lower-left, and UR is upper-right
			a.LLX = Math.Min(x1, x2);
			a.LLY = Math.Min(y1, y2);
			a.URX = Math.Max(x1, x2);
			a.URY = Math.Max(y1, y2);

			a.DisplayItem = addressInstance.OpenStream();
			a.CTM = new PdfMatrix(queryHeader.CTM);
			a.ColorSpace = queryHeader.FillColorSpace;
			a.Color = queryHeader.FillColor;
			a.Alpha = queryHeader.FillAlpha;
			a.Pattern = queryHeader.FillPattern;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;
			// Flags is cleared and then built from bits: 0x01 when urlHandle is true, and 2 for
			// even-odd filling. A true urlHandle with EvenOdd gives 3.
			a.Flags = 0;

			if (urlHandle == true)
			{
				a.Flags = a.Flags + 0x01;
			}

			if (currentCategory == PdfFillMode.EvenOdd)
			{
				a.Flags = a.Flags + 2;
			}

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectPlugin(ExtensibleGraphicPath addressInstance, PdfRenderingGraphicsState queryHeader, PdfFillMode currentCategory, bool urlHandle)
		{
			// Clip depth is raised on the shared state object passed in, before the node is built,
			// so later code that reads queryHeader sees the deeper clip.
			queryHeader.ClipDepth = queryHeader.ClipDepth + 1;

			// Clip nodes get no bounding box, so LLX..URY keep whatever the node constructor sets.
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.ClipPath);

			a.DisplayItem = addressInstance.OpenStream();
			a.CTM = new PdfMatrix(queryHeader.CTM);
			a.ColorSpace = queryHeader.FillColorSpace;
			a.Color = queryHeader.FillColor;
			a.Alpha = queryHeader.FillAlpha;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;
			a.Flags = 0;

			if (currentCategory == PdfFillMode.EvenOdd)
			{
				a.Flags = a.Flags + 2;
			}

			if (urlHandle == true)
			{
				a.Flags = a.Flags + 0x01;

				// When urlHandle is true, the low byte of LoadToolbox goes into bits 24–31 of
				// Flags. LoadToolbox 0x1F3 with EvenOdd gives 0xF3 << 24 plus 3, which is
				// 0xF3000003.
				uint b = (uint)(queryHeader.LoadToolbox & 0xff);

				a.Flags = a.Flags + (b << 24);
			}

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ListDatabase(ExtensibleGraphicPath addressInstance, PdfRenderingGraphicsState queryHeader)
		{
			// As with ClipPath, the stroke clip raises ClipDepth on the passed state by one.
			queryHeader.ClipDepth = queryHeader.ClipDepth + 1;

			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			a.DisplayItem = addressInstance.OpenStream();
			a.CTM = new PdfMatrix(queryHeader.CTM);
			a.ColorSpace = queryHeader.StrokeColorSpace;
			a.Color = queryHeader.StrokeColor;
			a.Alpha = queryHeader.StrokeAlpha;
			a.StrokeCtx = new StrokeContext();
			a.StrokeCtx.LineJoin = queryHeader.LineJoin;
			a.StrokeCtx.LineCap = queryHeader.LineCap;
			a.StrokeCtx.LineWidth = queryHeader.LineWidth;
			a.StrokeCtx.MiterLimit = queryHeader.MiterLimit;
			a.StrokeCtx.Sn = 0;
			a.StrokeCtx.Bn = 0;
			a.StrokeCtx.IsDot = false;
			a.StrokeCtx.DashPattern = queryHeader.DashPattern;
			a.StrokeCtx.DashPhase = queryHeader.DashPhase;
			a.StrokeCtx.Toggle = false;
			a.StrokeCtx.Offset = 0;
			a.StrokeCtx.Phase = 0;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PrintActivity(GraphicShading addressInstance, PdfRenderingGraphicsState queryHeader, bool currentCategory, bool urlHandle)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.FillShading);
			a.DisplayItem = addressInstance;
			a.CTM = new PdfMatrix(queryHeader.CTM);
			// A true urlHandle takes the stroke alpha; otherwise the fill alpha is used.
			a.Alpha = urlHandle == false ? queryHeader.FillAlpha : queryHeader.StrokeAlpha;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;

			if (currentCategory == true)
			{
				// 4 is added to the value Flags has from the node constructor; it is not cleared
				// first.
				a.Flags += 4;
			}

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void TestStub(GraphicImage addressInstance, PdfRenderingGraphicsState queryHeader)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.FillImage);
			a.DisplayItem = addressInstance;
			a.CTM = new PdfMatrix(queryHeader.CTM);
			a.Alpha = queryHeader.FillAlpha;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;
			// Image nodes are marked with bit 16, ORed onto the starting Flags value.
			a.Flags = a.Flags | 16;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ToggleForm(GraphicImage addressInstance, PdfRenderingGraphicsState queryHeader)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.FillImageMask);

			a.DisplayItem = addressInstance;
			a.CTM = new PdfMatrix(queryHeader.CTM);
			a.ColorSpace = queryHeader.FillColorSpace;
			a.Color = queryHeader.FillColor;
			a.Alpha = queryHeader.FillAlpha;
			a.Pattern = queryHeader.FillPattern;
			a.BlendMode = queryHeader.BlendMode;
			a.SoftMask = queryHeader.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AllocateResource(GraphicPattern addressInstance, PdfRenderingGraphicsState queryHeader)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			a.DisplayItem = addressInstance;
			a.CTM = new PdfMatrix(queryHeader.CTM);
			a.SoftMask = queryHeader.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AllocateReference(GraphicPattern addressInstance)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

			a.DisplayItem = addressInstance;
			// The end-of-tile node gets a default-constructed matrix rather than one built from a
			// current CTM.
			a.CTM = new PdfMatrix();

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableMemory(ExtensibleGraphicPath addressInstance, PdfRenderingGraphicsState queryHeader, PdfMatrix currentCategory, bool urlHandle)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.RenderPattern);

			// DisplayItem is a two-element array: the path stream first, then the fill pattern, or
			// the stroke pattern when urlHandle is true.
			a.DisplayItem = new object[] { addressInstance.OpenStream(), urlHandle == false ? queryHeader.FillPattern : queryHeader.StrokePattern };
			a.CTM = new PdfMatrix(queryHeader.CTM);
			// Flags is 8 for a stroke-pattern node and 0 for a fill-pattern node, and urlHandle
			// also picks the alpha below.
			a.Flags = (uint)(urlHandle == false ? 0 : 8);
			a.StrokeCtx = new StrokeContext();
			a.StrokeCtx.LineWidth = queryHeader.LineWidth;
			a.StrokeCtx.MiterLimit = queryHeader.MiterLimit;
			a.Alpha = urlHandle == false ? queryHeader.FillAlpha : queryHeader.StrokeAlpha;
			a.SoftMask = queryHeader.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BatchBuildTemplate(double[] addressInstance, PdfRenderingGraphicsState queryHeader)
		{
			// No node is appended when there is no soft mask, so BeginSoftMask and EndSoftMask
			// nodes only pair up if ResolveControl is set at both calls.
			if (queryHeader.ResolveControl != null)
			{
				PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				a.DisplayItem = new object[] { queryHeader.ResolveControl, addressInstance };
				a.SoftMask = queryHeader.ResolveControl;
				a.CTM = new PdfMatrix(queryHeader.CTM);

				lockHeader.Next = a;
				lockHeader = a;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateConnection(PdfRenderingGraphicsState addressInstance)
		{
			// Mirrors BatchBuildTemplate: with a null ResolveControl the call appends nothing.
			if (addressInstance.ResolveControl != null)
			{
				PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				a.DisplayItem = addressInstance.ResolveControl;
				a.SoftMask = addressInstance.ResolveControl;
				a.CTM = new PdfMatrix(addressInstance.CTM);

				lockHeader.Next = a;
				lockHeader = a;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CloseResource(PdfRenderingGraphicsState addressInstance)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			a.DisplayItem = addressInstance.ResolveControl;
			a.SoftMask = addressInstance.ResolveControl;
			a.CTM = new PdfMatrix(addressInstance.CTM);

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessMenu(double[] addressInstance, double[] queryHeader, PdfRenderingGraphicsState currentCategory, PdfTransparencyGroup urlHandle)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The group comes first and the two arrays follow in reverse parameter order:
			// queryHeader, then addressInstance.
			a.DisplayItem = new object[] { urlHandle, queryHeader, addressInstance };
			a.CTM = new PdfMatrix(currentCategory.CTM);
			a.Alpha = currentCategory.FillAlpha;
			a.BlendMode = currentCategory.BlendMode;
			a.SoftMask = currentCategory.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;

			// The group's alpha, blend mode and soft mask were captured in the node above;
			// resetting them on the state afterward means content inside the group is recorded
			// with alpha 1, Normal blending and no soft mask. Swapping these steps would put the
			// neutral values on the node.
			currentCategory.FillAlpha = 1.0;
			currentCategory.StrokeAlpha = 1.0;
			currentCategory.BlendMode = PdfBlendMode.Normal;
			currentCategory.ResolveControl = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildConnection(PdfRenderingGraphicsState addressInstance, PdfTransparencyGroup queryHeader)
		{
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			a.DisplayItem = queryHeader;
			// The end node takes alpha, blend mode and soft mask from the state as passed in at
			// the end of the group, with a default-constructed matrix.
			a.CTM = new PdfMatrix();
			a.Alpha = addressInstance.FillAlpha;
			a.BlendMode = addressInstance.BlendMode;
			a.SoftMask = addressInstance.ResolveControl;

			lockHeader.Next = a;
			lockHeader = a;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReduceMenu()
		{
			// ParseComplete carries no state data; it only marks the end of the recorded list.
			PdfRenderNode a = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			lockHeader.Next = a;
			lockHeader = a;
		}
	}
}
