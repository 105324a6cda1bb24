/*
 * Turns drawing callbacks (save and restore state, stroke, fill, clip, shading, image, pattern,
 * soft mask, transparency group, end of parse) into render nodes and passes each one to the tile
 * renderer along with the settings. Every override first calls TestIcon to stamp a command on the
 * single node inherited from DirectoryQueue. It then copies the needed parts of the graphics state
 * onto that node, encodes options as bit flags, and calls keywordsMap.FindXmlFile(node,
 * urlDisposed). The same node instance is reused, so any field a command does not set keeps the
 * value the previous command left. Clip and transparency-group callbacks also write back into the
 * caller's graphics state.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DialogManager : DirectoryQueue
	{
		/// <summary>
		/// Settings object handed unchanged to the renderer with every node this class emits.
		/// </summary>
		private PdfRendererSettings urlDisposed;
		/// <summary>
		/// Renderer that receives each finished node through FindXmlFile; GeneratePlugin also
		/// exposes it.
		/// </summary>
		private PdfTileRenderer keywordsMap;

		internal DialogManager(PdfTileRenderer activeValues, PdfRendererSettings urlDisposed)
		{
			keywordsMap = activeValues;
			this.urlDisposed = urlDisposed;
			// The base constructor has already created the shared node, so the stroke context is
			// attached once here. Every stroke and stroke-clip command reuses it, clearing its
			// arrays and counters instead of allocating a new one.
			versionSet.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer GeneratePlugin
		{
			get
			{
				return keywordsMap;
			}
		}

		/// <summary>
		/// Does not allocate: it only swaps the command on the shared node and returns that same
		/// instance, so each callback overwrites what the previous one built. It is virtual, so a
		/// subclass can return a different node.
		/// </summary>
		internal virtual PdfRenderNode TestIcon(PdfRenderCommand activeValues)
		{
			versionSet.Command = activeValues;
			return versionSet;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal override void OpenPlugin(PdfRenderingGraphicsState activeValues)
		{
			// Save and restore copy exactly the same fields (stroke colour state, CTM, blend mode,
			// soft mask) and differ only in the command, so a field added to one should be added
			// to the other.
			versionSet = TestIcon(PdfRenderCommand.SaveGraphicsState);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues.SaveTeltanex;
			versionSet.CTM.UpdateFrom(activeValues.CTM);
			versionSet.ColorSpace = activeValues.StrokeColorSpace;
			versionSet.Color = activeValues.StrokeColor;
			versionSet.Alpha = activeValues.StrokeAlpha;
			versionSet.Pattern = activeValues.StrokePattern;
			versionSet.BlendMode = activeValues.BlendMode;
			versionSet.SoftMask = activeValues.NavigateMemory;
			keywordsMap.FindXmlFile(versionSet, urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void ReplaceToolbar(PdfRenderingGraphicsState activeValues)
		{
			versionSet = TestIcon(PdfRenderCommand.RestoreGraphicsState);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues.SaveTeltanex;
			versionSet.CTM.UpdateFrom(activeValues.CTM);
			versionSet.ColorSpace = activeValues.StrokeColorSpace;
			versionSet.Color = activeValues.StrokeColor;
			versionSet.Alpha = activeValues.StrokeAlpha;
			versionSet.Pattern = activeValues.StrokePattern;
			versionSet.BlendMode = activeValues.BlendMode;
			versionSet.SoftMask = activeValues.NavigateMemory;
			keywordsMap.FindXmlFile(versionSet, urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void OpenContext(PdfRenderingGraphicsState activeValues)
		{
			// Only the CTM and the blend mode are refreshed; colour, alpha and the other fields
			// still hold whatever the previous command left on the shared node.
			versionSet = TestIcon(PdfRenderCommand.SetBlendMode);
			versionSet.Flags = 0u;
			versionSet.CTM.UpdateFrom(activeValues.CTM);
			versionSet.BlendMode = activeValues.BlendMode;
			keywordsMap.FindXmlFile(versionSet, urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void RemoveDirectory(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, bool keywordsMap)
		{
			versionSet = TestIcon(PdfRenderCommand.StrokePath);
			versionSet.Flags = 0u;
			// The path writes its box straight into the node's LLX, LLY, URX and URY through the
			// ref arguments.
			activeValues.ReplaceToolbar(ref versionSet.LLX, ref versionSet.LLY, ref versionSet.URX, ref versionSet.URY);
			// Half the line width is added on every side because a stroke reaches that far past
			// the outline. For example, width 4 turns (0,0)-(10,10) into (-2,-2)-(12,12) before
			// the transform.
			double num = urlDisposed.LineWidth / 2.0;
			versionSet.LLX -= num;
			versionSet.LLY -= num;
			versionSet.URX += num;
			versionSet.URY += num;
			double x;
			double y;
			// All four corners are transformed. The min/max that follows puts the box
			// back in order when the CTM flips an axis, and a rotated CTM still gives a box that
			// covers the whole stroke.
			urlDisposed.CTM.TransformPoint(versionSet.LLX, versionSet.LLY, out x, out y);
			double x2;
			double y2;
			urlDisposed.CTM.TransformPoint(versionSet.URX, versionSet.URY, out x2, out y2);
			double x3;
			double y3;
			urlDisposed.CTM.TransformPoint(versionSet.LLX, versionSet.URY, out x3, out y3);
			double x4;
			double y4;
			urlDisposed.CTM.TransformPoint(versionSet.URX, versionSet.LLY, out x4, out y4);
			versionSet.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			versionSet.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			versionSet.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			versionSet.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			versionSet.DisplayItem = activeValues;
			versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			// Value 1 carries the boolean option and is the only flag a stroke sets.
			if (keywordsMap)
			{
				versionSet.Flags = 1u;
			}
			versionSet.ColorSpace = urlDisposed.StrokeColorSpace;
			versionSet.Color = urlDisposed.StrokeColor;
			versionSet.Alpha = urlDisposed.StrokeAlpha;
			versionSet.Pattern = urlDisposed.StrokePattern;
			// The stroke context is shared between commands, so its segment arrays are zeroed in
			// place (their lengths are kept). Every per-stroke counter, the dot and dash toggles,
			// the offset and the phase are also reset, or the previous stroke's state would carry
			// into this one.
			Array.Clear(versionSet.StrokeCtx.Beg, 0, versionSet.StrokeCtx.Beg.Length);
			Array.Clear(versionSet.StrokeCtx.Seg, 0, versionSet.StrokeCtx.Seg.Length);
			versionSet.StrokeCtx.LineJoin = urlDisposed.LineJoin;
			versionSet.StrokeCtx.LineCap = urlDisposed.LineCap;
			versionSet.StrokeCtx.LineWidth = urlDisposed.LineWidth;
			versionSet.StrokeCtx.MiterLimit = urlDisposed.MiterLimit;
			versionSet.StrokeCtx.Sn = 0;
			versionSet.StrokeCtx.Bn = 0;
			versionSet.StrokeCtx.IsDot = false;
			versionSet.StrokeCtx.DashPattern = urlDisposed.DashPattern;
			versionSet.StrokeCtx.DashPhase = urlDisposed.DashPhase;
			versionSet.StrokeCtx.Toggle = false;
			versionSet.StrokeCtx.Offset = 0;
			versionSet.StrokeCtx.Phase = 0.0;
			versionSet.BlendMode = urlDisposed.BlendMode;
			versionSet.SoftMask = urlDisposed.NavigateMemory;
			this.keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void ShowActivity(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfFillMode keywordsMap, bool versionSet)
		{
			this.versionSet = TestIcon(PdfRenderCommand.FillPath);
			this.versionSet.Flags = 0u;
			// Uses the same box and four-corner transform as the stroke case, but without
			// line-width padding, since a fill stays inside the outline.
			activeValues.ReplaceToolbar(ref this.versionSet.LLX, ref this.versionSet.LLY, ref this.versionSet.URX, ref this.versionSet.URY);
			double x;
			double y;
			urlDisposed.CTM.TransformPoint(this.versionSet.LLX, this.versionSet.LLY, out x, out y);
			double x2;
			double y2;
			urlDisposed.CTM.TransformPoint(this.versionSet.URX, this.versionSet.URY, out x2, out y2);
			double x3;
			double y3;
			urlDisposed.CTM.TransformPoint(this.versionSet.LLX, this.versionSet.URY, out x3, out y3);
			double x4;
			double y4;
			urlDisposed.CTM.TransformPoint(this.versionSet.URX, this.versionSet.LLY, out x4, out y4);
			this.versionSet.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			this.versionSet.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			this.versionSet.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			this.versionSet.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			this.versionSet.DisplayItem = activeValues;
			this.versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			this.versionSet.ColorSpace = urlDisposed.FillColorSpace;
			this.versionSet.Color = urlDisposed.FillColor;
			this.versionSet.Alpha = urlDisposed.FillAlpha;
			this.versionSet.Pattern = urlDisposed.FillPattern;
			this.versionSet.BlendMode = urlDisposed.BlendMode;
			this.versionSet.SoftMask = urlDisposed.NavigateMemory;
			// Flags are rebuilt from zero. Value 1 marks the boolean option and 2 marks Alternate
			// fill mode, so both together give 3; these are separate bits and can be tested
			// independently.
			this.versionSet.Flags = 0u;
			if (versionSet)
			{
				this.versionSet.Flags++;
			}
			if (keywordsMap == PdfFillMode.Alternate)
			{
				this.versionSet.Flags += 2u;
			}
			this.keywordsMap.FindXmlFile(this.versionSet, this.urlDisposed);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal override void FindXmlFile(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfFillMode keywordsMap, bool versionSet)
		{
			// The caller's ClipDepth rises by one for each clip, before the node is built; the
			// stroke-clip variant does the same. No box is computed here, so LLX through URY keep
			// the previous command's values.
			urlDisposed.ClipDepth++;
			this.versionSet = TestIcon(PdfRenderCommand.ClipPath);
			this.versionSet.Flags = 0u;
			this.versionSet.DisplayItem = activeValues;
			this.versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			this.versionSet.ColorSpace = urlDisposed.FillColorSpace;
			this.versionSet.Color = urlDisposed.FillColor;
			this.versionSet.Alpha = urlDisposed.FillAlpha;
			this.versionSet.BlendMode = urlDisposed.BlendMode;
			this.versionSet.SoftMask = urlDisposed.NavigateMemory;
			this.versionSet.Flags = 0u;
			if (keywordsMap == PdfFillMode.Alternate)
			{
				this.versionSet.Flags += 2u;
			}
			if (versionSet)
			{
				this.versionSet.Flags++;
				// When the boolean option is set, the low byte of GeneratePartition is packed into
				// bits 24 to 31 above the low flags. For example, 0x1234 with Alternate mode gives
				// 2 + 1 + 0x34000000 = 0x34000003. Only those 8 bits survive the mask.
				uint num = (uint)(urlDisposed.GeneratePartition & 0xFF);
				this.versionSet.Flags += num << 24;
			}
			this.keywordsMap.FindXmlFile(this.versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void ExtractImage(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed)
		{
			urlDisposed.ClipDepth++;
			// Stroke-clip carries stroke colour and a freshly reset stroke context, like a stroke,
			// but no bounding box and no pattern.
			versionSet = TestIcon(PdfRenderCommand.ClipStrokePath);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues;
			versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			versionSet.ColorSpace = urlDisposed.StrokeColorSpace;
			versionSet.Color = urlDisposed.StrokeColor;
			versionSet.Alpha = urlDisposed.StrokeAlpha;
			Array.Clear(versionSet.StrokeCtx.Beg, 0, versionSet.StrokeCtx.Beg.Length);
			Array.Clear(versionSet.StrokeCtx.Seg, 0, versionSet.StrokeCtx.Seg.Length);
			versionSet.StrokeCtx.LineJoin = urlDisposed.LineJoin;
			versionSet.StrokeCtx.LineCap = urlDisposed.LineCap;
			versionSet.StrokeCtx.LineWidth = urlDisposed.LineWidth;
			versionSet.StrokeCtx.MiterLimit = urlDisposed.MiterLimit;
			versionSet.StrokeCtx.Sn = 0;
			versionSet.StrokeCtx.Bn = 0;
			versionSet.StrokeCtx.IsDot = false;
			versionSet.StrokeCtx.DashPattern = urlDisposed.DashPattern;
			versionSet.StrokeCtx.DashPhase = urlDisposed.DashPhase;
			versionSet.StrokeCtx.Toggle = false;
			versionSet.StrokeCtx.Offset = 0;
			versionSet.StrokeCtx.Phase = 0.0;
			versionSet.BlendMode = urlDisposed.BlendMode;
			versionSet.SoftMask = urlDisposed.NavigateMemory;
			keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void JoinVector(GraphicShading activeValues, PdfRenderingGraphicsState urlDisposed, bool keywordsMap, bool versionSet)
		{
			this.versionSet = TestIcon(PdfRenderCommand.FillShading);
			this.versionSet.Flags = 0u;
			this.versionSet.DisplayItem = activeValues;
			this.versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			// Alpha follows the second boolean: stroke alpha when it is true, fill alpha
			// otherwise. Flag 4 marks the first boolean.
			this.versionSet.Alpha = (versionSet ? urlDisposed.StrokeAlpha : urlDisposed.FillAlpha);
			this.versionSet.BlendMode = urlDisposed.BlendMode;
			this.versionSet.SoftMask = urlDisposed.NavigateMemory;
			if (keywordsMap)
			{
				this.versionSet.Flags += 4u;
			}
			this.keywordsMap.FindXmlFile(this.versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void EditIcon(GraphicImage activeValues, PdfRenderingGraphicsState urlDisposed)
		{
			versionSet = TestIcon(PdfRenderCommand.FillImage);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues;
			versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			versionSet.Alpha = urlDisposed.FillAlpha;
			versionSet.BlendMode = urlDisposed.BlendMode;
			versionSet.SoftMask = urlDisposed.NavigateMemory;
			// Bit 16 is the only flag an image sets; the image-mask variant below sets none and
			// carries fill colour and pattern instead.
			versionSet.Flags |= 16u;
			keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void PublishTreeNode(GraphicImage activeValues, PdfRenderingGraphicsState urlDisposed)
		{
			versionSet = TestIcon(PdfRenderCommand.FillImageMask);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues;
			versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			versionSet.ColorSpace = urlDisposed.FillColorSpace;
			versionSet.Color = urlDisposed.FillColor;
			versionSet.Alpha = urlDisposed.FillAlpha;
			versionSet.Pattern = urlDisposed.FillPattern;
			versionSet.BlendMode = urlDisposed.BlendMode;
			versionSet.SoftMask = urlDisposed.NavigateMemory;
			keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void ExtractDeployment(GraphicPattern activeValues, PdfRenderingGraphicsState urlDisposed)
		{
			versionSet = TestIcon(PdfRenderCommand.BeginPatternTile);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues;
			versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			versionSet.SoftMask = urlDisposed.NavigateMemory;
			keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void CheckTextFile(GraphicPattern activeValues)
		{
			versionSet = TestIcon(PdfRenderCommand.EndPatternTile);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues;
			// A new PdfMatrix replaces the node's CTM rather than copying the state's CTM. That
			// matrix then stays on the shared node, so later UpdateFrom calls write into it.
			versionSet.CTM = new PdfMatrix();
			keywordsMap.FindXmlFile(versionSet, urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void SearchActivity(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfMatrix keywordsMap, bool versionSet)
		{
			this.versionSet = TestIcon(PdfRenderCommand.RenderPattern);
			// A two-element array carries the path first, then the stroke pattern when the flag is
			// true or the fill pattern otherwise; flag value 8 marks the stroke case.
			this.versionSet.DisplayItem = new object[2] { activeValues, versionSet ? urlDisposed.StrokePattern : urlDisposed.FillPattern };
			this.versionSet.CTM.UpdateFrom(urlDisposed.CTM);
			this.versionSet.Flags = (versionSet ? 8u : 0u);
			this.versionSet.Alpha = (versionSet ? urlDisposed.StrokeAlpha : urlDisposed.FillAlpha);
			this.versionSet.SoftMask = urlDisposed.NavigateMemory;
			this.keywordsMap.FindXmlFile(this.versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void IncreaseTextFile(double[] activeValues, PdfRenderingGraphicsState urlDisposed)
		{
			// Nothing is emitted without a soft mask. SaveProcess has the same guard, while
			// BatchBuildEditor emits even when the mask is null.
			if (urlDisposed.NavigateMemory != null)
			{
				versionSet = TestIcon(PdfRenderCommand.BeginSoftMask);
				versionSet.Flags = 0u;
				// Pairs the mask with the caller's number array, mask first.
				versionSet.DisplayItem = new object[2] { urlDisposed.NavigateMemory, activeValues };
				versionSet.SoftMask = urlDisposed.NavigateMemory;
				versionSet.CTM.UpdateFrom(urlDisposed.CTM);
				keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void SaveProcess(PdfRenderingGraphicsState activeValues)
		{
			if (activeValues.NavigateMemory != null)
			{
				versionSet = TestIcon(PdfRenderCommand.EndSoftMask);
				versionSet.Flags = 0u;
				versionSet.DisplayItem = activeValues.NavigateMemory;
				versionSet.SoftMask = activeValues.NavigateMemory;
				versionSet.CTM.UpdateFrom(activeValues.CTM);
				keywordsMap.FindXmlFile(versionSet, urlDisposed);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void BatchBuildEditor(PdfRenderingGraphicsState activeValues)
		{
			versionSet = TestIcon(PdfRenderCommand.SetSoftMask);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = activeValues.NavigateMemory;
			versionSet.SoftMask = activeValues.NavigateMemory;
			versionSet.CTM.UpdateFrom(activeValues.CTM);
			keywordsMap.FindXmlFile(versionSet, urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void JoinLine(double[] activeValues, double[] urlDisposed, PdfRenderingGraphicsState keywordsMap, PdfTransparencyGroup versionSet)
		{
			this.versionSet = TestIcon(PdfRenderCommand.BeginTransparencyGroup);
			this.versionSet.Flags = 0u;
			// A three-element array in the order group, second number array, first number array,
			// which is not the argument order.
			this.versionSet.DisplayItem = new object[3] { versionSet, urlDisposed, activeValues };
			this.versionSet.CTM.UpdateFrom(keywordsMap.CTM);
			// Alpha, blend mode and soft mask are copied onto the node before the caller's state
			// is reset to alpha 1, Normal and no mask. Reversing that order would record the reset
			// values. Anything drawn afterwards through this state object sees only the neutral
			// values.
			this.versionSet.Alpha = keywordsMap.FillAlpha;
			this.versionSet.BlendMode = keywordsMap.BlendMode;
			this.versionSet.SoftMask = keywordsMap.NavigateMemory;
			keywordsMap.FillAlpha = 1.0;
			keywordsMap.StrokeAlpha = 1.0;
			keywordsMap.BlendMode = PdfBlendMode.Normal;
			keywordsMap.NavigateMemory = null;
			this.keywordsMap.FindXmlFile(this.versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void HideServer(PdfRenderingGraphicsState activeValues, PdfTransparencyGroup urlDisposed)
		{
			versionSet = TestIcon(PdfRenderCommand.EndTransparencyGroup);
			versionSet.Flags = 0u;
			versionSet.DisplayItem = urlDisposed;
			// Like the pattern-tile end, this gets a new PdfMatrix. Alpha, blend mode and soft
			// mask come from the state as it stands at this call.
			versionSet.CTM = new PdfMatrix();
			versionSet.Alpha = activeValues.FillAlpha;
			versionSet.BlendMode = activeValues.BlendMode;
			versionSet.SoftMask = activeValues.NavigateMemory;
			keywordsMap.FindXmlFile(versionSet, this.urlDisposed);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal override void ClearConfig()
		{
			// A new node is created and becomes the current one instead of reusing the shared
			// node. GenerateDeployment still returns the original, and the new node lacks the
			// stroke context the constructor attached.
			versionSet = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			keywordsMap.FindXmlFile(versionSet, urlDisposed);
		}
	}
}
