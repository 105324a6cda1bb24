/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands, appending one node
 * per call. The head is the node given to the constructor or a fresh empty-command node, and the
 * tail field versionInitialized advances on every append. Each method copies into its node the
 * parts of the supplied PdfRenderingGraphicsState its command needs: CTM, stroke or fill colour,
 * alpha, pattern, blend mode, and ShowForm stored as SoftMask. Path paints also store a
 * CTM-transformed bounding box, clips raise the state's ClipDepth, and SearchToolbox resets parts
 * of the state. SelectServer appends the closing ParseComplete node.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
namespace SeldaZo
{
	/// <summary style="Assign-Power">
	/// Internal use only.
	/// </summary>
	internal class MemoryType : Memory
	{
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		internal MemoryType(PdfRenderNode generator)
			: base()
		{
			// The base constructor has already built a head node with a new CTM; it is replaced
			// here, and a fallback head created on this line gets no CTM. Setting the tail to the
			// head means the first append writes head.Next.
			fontHandle = generator ?? new PdfRenderNode(PdfRenderCommand.None);
			versionInitialized = fontHandle;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceControl(PdfRenderingGraphicsState generator)
		{
			// Appends a SaveGraphicsState marker carrying the stroke-side colour settings, blend
			// mode and soft mask; ClosePage appends the RestoreGraphicsState counterpart with the
			// same fields.
			PdfRenderNode devCapabilities = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			devCapabilities.DisplayItem = generator.CheckMenu;
			// Each node gets its own new PdfMatrix built from the state's CTM rather than the
			// state's instance, as in every method here.
			devCapabilities.CTM = new PdfMatrix(generator.CTM);
			devCapabilities.ColorSpace = generator.StrokeColorSpace;
			devCapabilities.Color = generator.StrokeColor;
			devCapabilities.Alpha = generator.StrokeAlpha;
			devCapabilities.Pattern = generator.StrokePattern;
			devCapabilities.BlendMode = generator.BlendMode;
			devCapabilities.SoftMask = generator.ShowForm;
			// Append step shared by every method: link the node after the tail, then move the tail
			// to it; reversing these two lines would make the node point to itself.
			versionInitialized.Next = devCapabilities;
			versionInitialized = devCapabilities;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClosePage(PdfRenderingGraphicsState generator)
		{
			PdfRenderNode displayIt = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			displayIt.DisplayItem = generator.CheckMenu;
			displayIt.CTM = new PdfMatrix(generator.CTM);
			displayIt.ColorSpace = generator.StrokeColorSpace;
			displayIt.Color = generator.StrokeColor;
			displayIt.Alpha = generator.StrokeAlpha;
			displayIt.Pattern = generator.StrokePattern;
			displayIt.BlendMode = generator.BlendMode;
			displayIt.SoftMask = generator.ShowForm;
			versionInitialized.Next = displayIt;
			versionInitialized = displayIt;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectOutline(PdfRenderingGraphicsState generator)
		{
			// Only the blend mode and CTM are recorded; colour, alpha and soft mask are not set on
			// this node.
			PdfRenderNode pdfMatrix = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			pdfMatrix.CTM = new PdfMatrix(generator.CTM);
			pdfMatrix.BlendMode = generator.BlendMode;
			versionInitialized.Next = pdfMatrix;
			versionInitialized = pdfMatrix;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildActivity(ExtensibleGraphicPath generator, PdfRenderingGraphicsState currentManager, bool parentAddress)
		{
			PdfRenderNode thePath = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// The four bound fields are passed to RemoveStream by reference and are then treated
			// as the path's box in its own coordinates.
			generator.RemoveStream(ref thePath.LLX, ref thePath.LLY, ref thePath.URX, ref thePath.URY);
			// Half the line width is added on every side so the box reaches the stroke's outer
			// edge, e.g. box (10,10)-(20,20) with LineWidth 4 becomes (8,8)-(22,22).
			double producer = currentManager.LineWidth / 2;
			thePath.LLX -= producer;
			thePath.LLY -= producer;
			thePath.URX += producer;
			thePath.URY += producer;
			double m;
			double m1;
			// All four corners are transformed, so under rotation or skew the box still covers
			// the true bounds.
			currentManager.CTM.TransformPoint(thePath.LLX, thePath.LLY, out m, out m1);
			double m2;
			double m3;
			currentManager.CTM.TransformPoint(thePath.URX, thePath.URY, out m2, out m3);
			double m4;
			double m5;
			currentManager.CTM.TransformPoint(thePath.LLX, thePath.URY, out m4, out m5);
			double m6;
			double m7;
			currentManager.CTM.TransformPoint(thePath.URX, thePath.LLY, out m6, out m7);
			// Padding is applied before this transform, so it is scaled too: under a CTM that
			// doubles both axes with no offset, the padded (8,8)-(22,22) becomes (16,16)-(44,44).
			thePath.LLX = Math.Min(Math.Min(m, m2), Math.Min(m4, m6));
			thePath.LLY = Math.Min(Math.Min(m1, m3), Math.Min(m5, m7));
			thePath.URX = Math.Max(Math.Max(m, m2), Math.Max(m4, m6));
			thePath.URY = Math.Max(Math.Max(m1, m3), Math.Max(m5, m7));
			thePath.DisplayItem = generator.CleanPath();
			thePath.CTM = new PdfMatrix(currentManager.CTM);
			// Flag value 1 is set only when parentAddress is true; otherwise Flags keeps the new
			// node's starting value.
			if (parentAddress)
			{
				thePath.Flags = 1;
			}
			thePath.ColorSpace = currentManager.StrokeColorSpace;
			thePath.Color = currentManager.StrokeColor;
			thePath.Alpha = currentManager.StrokeAlpha;
			thePath.Pattern = currentManager.StrokePattern;
			// A new StrokeContext is built per node; line settings come from the state, while Sn,
			// Bn, IsDot, Toggle, Offset and Phase are explicitly zero or false.
			thePath.StrokeCtx = new StrokeContext();
			thePath.StrokeCtx.LineJoin = currentManager.LineJoin;
			thePath.StrokeCtx.LineCap = currentManager.LineCap;
			thePath.StrokeCtx.LineWidth = currentManager.LineWidth;
			thePath.StrokeCtx.MiterLimit = currentManager.MiterLimit;
			thePath.StrokeCtx.Sn = 0;
			thePath.StrokeCtx.Bn = 0;
			thePath.StrokeCtx.IsDot = false;
			thePath.StrokeCtx.DashPattern = currentManager.DashPattern;
			thePath.StrokeCtx.DashPhase = currentManager.DashPhase;
			thePath.StrokeCtx.Toggle = false;
			thePath.StrokeCtx.Offset = 0;
			thePath.StrokeCtx.Phase = 0;
			thePath.BlendMode = currentManager.BlendMode;
			thePath.SoftMask = currentManager.ShowForm;
			versionInitialized.Next = thePath;
			versionInitialized = thePath;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectImage(ExtensibleGraphicPath generator, PdfRenderingGraphicsState currentManager, PdfFillMode parentAddress, bool syncObjectLength)
		{
			// Unlike RebuildActivity, the fill box gets no line-width padding; the raw bounds are
			// only transformed through the CTM at all four corners.
			PdfRenderNode tcp = new PdfRenderNode(PdfRenderCommand.FillPath);
			generator.RemoveStream(ref tcp.LLX, ref tcp.LLY, ref tcp.URX, ref tcp.URY);
			double upDir;
			double temp;
			currentManager.CTM.TransformPoint(tcp.LLX, tcp.LLY, out upDir, out temp);
			double downDir;
			double boardSearch;
			currentManager.CTM.TransformPoint(tcp.URX, tcp.URY, out downDir, out boardSearch);
			double m4;
			double m5;
			currentManager.CTM.TransformPoint(tcp.LLX, tcp.URY, out m4, out m5);
			double m6;
			double m7;
			currentManager.CTM.TransformPoint(tcp.URX, tcp.LLY, out m6, out m7);
			tcp.LLX = Math.Min(Math.Min(upDir, downDir), Math.Min(m4, m6));
			tcp.LLY = Math.Min(Math.Min(temp, boardSearch), Math.Min(m5, m7));
			tcp.URX = Math.Max(Math.Max(upDir, downDir), Math.Max(m4, m6));
			tcp.URY = Math.Max(Math.Max(temp, boardSearch), Math.Max(m5, m7));
			tcp.DisplayItem = generator.CleanPath();
			tcp.CTM = new PdfMatrix(currentManager.CTM);
			tcp.ColorSpace = currentManager.FillColorSpace;
			tcp.Color = currentManager.FillColor;
			tcp.Alpha = currentManager.FillAlpha;
			tcp.Pattern = currentManager.FillPattern;
			tcp.BlendMode = currentManager.BlendMode;
			tcp.SoftMask = currentManager.ShowForm;
			// Flags is rebuilt from zero as a bit set: 1 when syncObjectLength is true, 2 for the
			// even-odd rule, so both give 3 and neither gives 0.
			tcp.Flags = 0;
			if (syncObjectLength)
			{
				tcp.Flags++;
			}
			if (parentAddress == PdfFillMode.EvenOdd)
			{
				tcp.Flags += 2;
			}
			versionInitialized.Next = tcp;
			versionInitialized = tcp;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectVector(ExtensibleGraphicPath generator, PdfRenderingGraphicsState currentManager, PdfFillMode parentAddress, bool syncObjectLength)
		{
			// ClipDepth is raised on the caller's state object before the node is built, so the
			// caller sees the change; clip nodes store no bounding box.
			currentManager.ClipDepth++;
			PdfRenderNode protection = new PdfRenderNode(PdfRenderCommand.ClipPath);
			protection.DisplayItem = generator.CleanPath();
			protection.CTM = new PdfMatrix(currentManager.CTM);
			protection.ColorSpace = currentManager.FillColorSpace;
			protection.Color = currentManager.FillColor;
			protection.Alpha = currentManager.FillAlpha;
			protection.BlendMode = currentManager.BlendMode;
			protection.SoftMask = currentManager.ShowForm;
			// Bit 2 marks even-odd; with syncObjectLength, bit 1 is set and the low byte of
			// BuildDialog goes into bits 24 to 31, the mask to 255 keeping the shift within 32
			// bits. Example: even-odd, sync true, BuildDialog 0x1FF gives 2 + 1 + (0xFF << 24) =
			// 0xFF000003.
			protection.Flags = 0;
			if (parentAddress == PdfFillMode.EvenOdd)
			{
				protection.Flags += 2;
			}
			if (syncObjectLength)
			{
				protection.Flags++;
				uint type = (uint)(currentManager.BuildDialog & 255);
				protection.Flags += type << 24;
			}
			versionInitialized.Next = protection;
			versionInitialized = protection;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearPane(ExtensibleGraphicPath generator, PdfRenderingGraphicsState currentManager)
		{
			// Stroke-based clip: like SelectVector it raises ClipDepth and records no bounds, but
			// carries the stroke colour and a full StrokeContext and sets no Pattern or Flags.
			currentManager.ClipDepth++;
			PdfRenderNode hdWallets = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			hdWallets.DisplayItem = generator.CleanPath();
			hdWallets.CTM = new PdfMatrix(currentManager.CTM);
			hdWallets.ColorSpace = currentManager.StrokeColorSpace;
			hdWallets.Color = currentManager.StrokeColor;
			hdWallets.Alpha = currentManager.StrokeAlpha;
			hdWallets.StrokeCtx = new StrokeContext();
			hdWallets.StrokeCtx.LineJoin = currentManager.LineJoin;
			hdWallets.StrokeCtx.LineCap = currentManager.LineCap;
			hdWallets.StrokeCtx.LineWidth = currentManager.LineWidth;
			hdWallets.StrokeCtx.MiterLimit = currentManager.MiterLimit;
			hdWallets.StrokeCtx.Sn = 0;
			hdWallets.StrokeCtx.Bn = 0;
			hdWallets.StrokeCtx.IsDot = false;
			hdWallets.StrokeCtx.DashPattern = currentManager.DashPattern;
			hdWallets.StrokeCtx.DashPhase = currentManager.DashPhase;
			hdWallets.StrokeCtx.Toggle = false;
			hdWallets.StrokeCtx.Offset = 0;
			hdWallets.StrokeCtx.Phase = 0;
			hdWallets.BlendMode = currentManager.BlendMode;
			hdWallets.SoftMask = currentManager.ShowForm;
			versionInitialized.Next = hdWallets;
			versionInitialized = hdWallets;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditSolution(GraphicShading generator, PdfRenderingGraphicsState currentManager, bool parentAddress, bool syncObjectLength)
		{
			// Shading nodes get no colour space or colour; the shading object itself is the
			// DisplayItem.
			PdfRenderNode file = new PdfRenderNode(PdfRenderCommand.FillShading);
			file.DisplayItem = generator;
			file.CTM = new PdfMatrix(currentManager.CTM);
			// syncObjectLength selects stroke alpha over fill alpha, e.g. StrokeAlpha 0.5 and
			// FillAlpha 1 give 0.5 when it is true.
			file.Alpha = syncObjectLength ? currentManager.StrokeAlpha : currentManager.FillAlpha;
			file.BlendMode = currentManager.BlendMode;
			file.SoftMask = currentManager.ShowForm;
			if (parentAddress)
			{
				// Flags is added to rather than assigned, so 4 goes onto the node's starting
				// value.
				file.Flags += 4;
			}
			versionInitialized.Next = file;
			versionInitialized = file;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanPath(GraphicImage generator, PdfRenderingGraphicsState currentManager)
		{
			// An image draw records fill alpha, blend mode and soft mask but no colour.
			PdfRenderNode bitmap = new PdfRenderNode(PdfRenderCommand.FillImage);
			bitmap.DisplayItem = generator;
			bitmap.CTM = new PdfMatrix(currentManager.CTM);
			bitmap.Alpha = currentManager.FillAlpha;
			bitmap.BlendMode = currentManager.BlendMode;
			bitmap.SoftMask = currentManager.ShowForm;
			// Bit 16 is ORed in without disturbing other bits the node carries.
			bitmap.Flags |= 16;
			versionInitialized.Next = bitmap;
			versionInitialized = bitmap;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListBitmap(GraphicImage generator, PdfRenderingGraphicsState currentManager)
		{
			// Unlike CleanPath's image, an image mask also records the fill colour space, colour
			// and pattern.
			PdfRenderNode isdir = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			isdir.DisplayItem = generator;
			isdir.CTM = new PdfMatrix(currentManager.CTM);
			isdir.ColorSpace = currentManager.FillColorSpace;
			isdir.Color = currentManager.FillColor;
			isdir.Alpha = currentManager.FillAlpha;
			isdir.Pattern = currentManager.FillPattern;
			isdir.BlendMode = currentManager.BlendMode;
			isdir.SoftMask = currentManager.ShowForm;
			versionInitialized.Next = isdir;
			versionInitialized = isdir;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterStore(GraphicPattern generator, PdfRenderingGraphicsState currentManager)
		{
			// Opens a pattern tile section; DetachDrive appends the EndPatternTile node for the
			// same pattern object.
			PdfRenderNode intPtr = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			intPtr.DisplayItem = generator;
			intPtr.CTM = new PdfMatrix(currentManager.CTM);
			intPtr.SoftMask = currentManager.ShowForm;
			versionInitialized.Next = intPtr;
			versionInitialized = intPtr;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachDrive(GraphicPattern generator)
		{
			PdfRenderNode errCodePtr = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			errCodePtr.DisplayItem = generator;
			// With no graphics state passed in, the end marker gets a default-constructed matrix.
			errCodePtr.CTM = new PdfMatrix();
			versionInitialized.Next = errCodePtr;
			versionInitialized = errCodePtr;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceDirectory(ExtensibleGraphicPath generator, PdfRenderingGraphicsState currentManager, PdfMatrix parentAddress, bool syncObjectLength)
		{
			PdfRenderNode devInfo = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path with its pattern; syncObjectLength selects stroke
			// pattern, flag 8 and stroke alpha, otherwise fill pattern, flag 0 and fill alpha.
			devInfo.DisplayItem = new object[] { generator.CleanPath(), syncObjectLength ? currentManager.StrokePattern : currentManager.FillPattern };
			devInfo.CTM = new PdfMatrix(currentManager.CTM);
			devInfo.Flags = syncObjectLength ? 8u : 0;
			// Only line width and miter limit are copied; join, cap and dash settings are left
			// unset.
			devInfo.StrokeCtx = new StrokeContext();
			devInfo.StrokeCtx.LineWidth = currentManager.LineWidth;
			devInfo.StrokeCtx.MiterLimit = currentManager.MiterLimit;
			devInfo.Alpha = syncObjectLength ? currentManager.StrokeAlpha : currentManager.FillAlpha;
			devInfo.SoftMask = currentManager.ShowForm;
			versionInitialized.Next = devInfo;
			versionInitialized = devInfo;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisableGroup(double[] generator, PdfRenderingGraphicsState currentManager)
		{
			// Without a ShowForm value nothing is appended; if it is still null when SaveConfig
			// runs, that method's matching check appends nothing either.
			if (currentManager.ShowForm == null)
			{
				return;
			}
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
			pdfRenderNode.DisplayItem = new object[] { currentManager.ShowForm, generator };
			pdfRenderNode.SoftMask = currentManager.ShowForm;
			pdfRenderNode.CTM = new PdfMatrix(currentManager.CTM);
			versionInitialized.Next = pdfRenderNode;
			versionInitialized = pdfRenderNode;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveConfig(PdfRenderingGraphicsState generator)
		{
			if (generator.ShowForm == null)
			{
				return;
			}
			PdfRenderNode bitmapFormat = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
			bitmapFormat.DisplayItem = generator.ShowForm;
			bitmapFormat.SoftMask = generator.ShowForm;
			bitmapFormat.CTM = new PdfMatrix(generator.CTM);
			versionInitialized.Next = bitmapFormat;
			versionInitialized = bitmapFormat;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinDisk(PdfRenderingGraphicsState generator)
		{
			// Unlike DisableGroup and SaveConfig there is no null check, so a SetSoftMask node is
			// appended even when ShowForm is null.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			pdfRenderNode.DisplayItem = generator.ShowForm;
			pdfRenderNode.SoftMask = generator.ShowForm;
			pdfRenderNode.CTM = new PdfMatrix(generator.CTM);
			versionInitialized.Next = pdfRenderNode;
			versionInitialized = pdfRenderNode;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchToolbox(double[] generator, double[] currentManager, PdfRenderingGraphicsState parentAddress, PdfTransparencyGroup syncObjectLength)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The array order is group, currentManager, generator, not the parameter order.
			pdfRenderNode.DisplayItem = new object[] { syncObjectLength, currentManager, generator };
			pdfRenderNode.CTM = new PdfMatrix(parentAddress.CTM);
			pdfRenderNode.Alpha = parentAddress.FillAlpha;
			pdfRenderNode.BlendMode = parentAddress.BlendMode;
			pdfRenderNode.SoftMask = parentAddress.ShowForm;
			versionInitialized.Next = pdfRenderNode;
			versionInitialized = pdfRenderNode;
			// The node captures alpha, blend mode and soft mask before they are reset on the
			// caller's state; swapping the order would record 1, Normal and null instead.
			parentAddress.FillAlpha = 1;
			parentAddress.StrokeAlpha = 1;
			parentAddress.BlendMode = PdfBlendMode.Normal;
			parentAddress.ShowForm = null;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleAssistant(PdfRenderingGraphicsState generator, PdfTransparencyGroup currentManager)
		{
			// Alpha, blend mode and soft mask are read from the state as it stands now; nothing
			// here undoes SearchToolbox's reset.
			PdfRenderNode userRole = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			userRole.DisplayItem = currentManager;
			userRole.CTM = new PdfMatrix();
			userRole.Alpha = generator.FillAlpha;
			userRole.BlendMode = generator.BlendMode;
			userRole.SoftMask = generator.ShowForm;
			versionInitialized.Next = userRole;
			versionInitialized = userRole;
		}
		/// <summary style="Assign-Power">
		/// Internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectServer()
		{
			// Terminal marker with no state or CTM attached.
			PdfRenderNode displayObject = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			versionInitialized.Next = displayObject;
			versionInitialized = displayObject;
		}
	}
}
