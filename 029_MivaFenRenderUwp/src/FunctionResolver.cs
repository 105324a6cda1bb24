/*
 * Turns graphics-state callbacks into render nodes for a tile renderer. Each override picks a
 * PdfRenderCommand and copies the matching parts of the current PdfRenderingGraphicsState into a
 * node: matrix, colour, alpha, pattern, blend mode, soft mask and stroke style. It then sets flag
 * bits and passes the node with the stored settings to renderer.ExtractSelection. DeleteNetwork
 * allocates nothing; it relabels and returns the one shared idToken node. So each call overwrites
 * that object, and any field a method leaves unassigned keeps the previous command's value. Stroke
 * and fill nodes also get a device-space bounding box, and clip commands raise state.ClipDepth
 * first.
 */
using System;
using System.ComponentModel;using System.Runtime.CompilerServices;
namespace MivaFen.Render.Uwp { 
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using System.Runtime.InteropServices; internal class FunctionResolver : PartitionFactory {
/// <summary>
/// Stores the tile renderer and settings passed with every node. The StrokeContext attached here is
/// cleared and refilled by each stroke command rather than replaced.
/// </summary>
private PdfRendererSettings settings; private PdfTileRenderer renderer; internal FunctionResolver(PdfTileRenderer tileRenderer, PdfRendererSettings settings) { renderer = tileRenderer; this.settings = settings; idToken.StrokeCtx = new StrokeContext(); }
internal PdfTileRenderer SortPackage { get { return renderer; } }
/// <summary>
/// Changes only Command and returns the same idToken object. Callers must assign every field they
/// depend on. Every override except SelectEmulator gets its node here.
/// </summary>
internal virtual PdfRenderNode DeleteNetwork(PdfRenderCommand command) { idToken.Command = command; return idToken; }
/// <summary>
/// Sends the stroke-side paint (stroke colour space, colour, alpha and pattern) plus blend mode and
/// soft mask, with the state's ToggleBuilder as the display item.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void NavigateEditor(PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.SaveGraphicsState); idToken.Flags = 0; idToken.DisplayItem = state.ToggleBuilder; idToken.CTM.UpdateFrom(state.CTM); idToken.ColorSpace = state.StrokeColorSpace; idToken.Color = state.StrokeColor; idToken.Alpha = state.StrokeAlpha; idToken.Pattern = state.StrokePattern; idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain; renderer.ExtractSelection(idToken, settings); }
/// <summary>
/// Matches the save node field for field; only the command differs, so both ends of a save/restore
/// pair carry the same kind of snapshot.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void FreeQueue(PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.RestoreGraphicsState); idToken.Flags = 0; idToken.DisplayItem = state.ToggleBuilder; idToken.CTM.UpdateFrom(state.CTM); idToken.ColorSpace = state.StrokeColorSpace; idToken.Color = state.StrokeColor; idToken.Alpha = state.StrokeAlpha; idToken.Pattern = state.StrokePattern; idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain; renderer.ExtractSelection(idToken, settings); }
/// <summary>
/// Refreshes only CTM and BlendMode. Colour, alpha, pattern and soft mask stay as the previous
/// command left them on the shared node.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void JoinToolbox(PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.SetBlendMode); idToken.Flags = 0; idToken.CTM.UpdateFrom(state.CTM); idToken.BlendMode = state.BlendMode; renderer.ExtractSelection(idToken, settings); }
/// <summary>
/// Emits a StrokePath node, and a true flag sets Flags to 1. The stroke style goes into the reused
/// StrokeContext after its arrays and counters are reset, so nothing from an earlier stroke carries
/// over.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void CopyImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) {
// Flags starts at 0 here. Example of the bounds below: path bounds (0,0)-(10,4) with LineWidth 2
// widen to (-1,-1)-(11,5), and a CTM that scales by 2 turns them into (-2,-2)-(22,10).
idToken = DeleteNetwork(PdfRenderCommand.StrokePath); idToken.Flags = 0;
// Widens the path bounds by half the line width before transforming, so strokes are not clipped at
// their edges. All four corners are transformed, so under rotation the box covers the whole
// shape.
path.FreeQueue(ref idToken.LLX, ref idToken.LLY, ref idToken.URX, ref idToken.URY); var width = state.LineWidth / 2; idToken.LLX -= width; idToken.LLY -= width; idToken.URX += width; idToken.URY += width; double x0, y0; state.CTM.TransformPoint(idToken.LLX, idToken.LLY, out x0, out y0); double x1, y1; state.CTM.TransformPoint(idToken.URX, idToken.URY, out x1, out y1); double x2, y2; state.CTM.TransformPoint(idToken.LLX, idToken.URY, out x2, out y2); double x3, y3; state.CTM.TransformPoint(idToken.URX, idToken.LLY, out x3, out y3); idToken.LLX = System.Math.Min(System.Math.Min(x0, x1), System.Math.Min(x2, x3)); idToken.LLY = System.Math.Min(System.Math.Min(y0, y1), System.Math.Min(y2, y3)); idToken.URX = System.Math.Max(System.Math.Max(x0, x1), System.Math.Max(x2, x3)); idToken.URY = System.Math.Max(System.Math.Max(y0, y1), System.Math.Max(y2, y3));
idToken.DisplayItem = path; idToken.CTM.UpdateFrom(state.CTM); if (flag) { idToken.Flags = 1; } idToken.ColorSpace = state.StrokeColorSpace; idToken.Color = state.StrokeColor; idToken.Alpha = state.StrokeAlpha; idToken.Pattern = state.StrokePattern;
// Beg and Seg are zeroed in place rather than reallocated. Sn, Bn, IsDot, Toggle, Offset and Phase
// are reset alongside them, while the style fields come from the state.
System.Array.Clear(idToken.StrokeCtx.Beg, 0, idToken.StrokeCtx.Beg.Length); System.Array.Clear(idToken.StrokeCtx.Seg, 0, idToken.StrokeCtx.Seg.Length); idToken.StrokeCtx.LineJoin = state.LineJoin; idToken.StrokeCtx.LineCap = state.LineCap; idToken.StrokeCtx.LineWidth = state.LineWidth; idToken.StrokeCtx.MiterLimit = state.MiterLimit; idToken.StrokeCtx.Sn = 0; idToken.StrokeCtx.Bn = 0; idToken.StrokeCtx.IsDot = false; idToken.StrokeCtx.DashPattern = state.DashPattern; idToken.StrokeCtx.DashPhase = state.DashPhase; idToken.StrokeCtx.Toggle = false; idToken.StrokeCtx.Offset = 0; idToken.StrokeCtx.Phase = 0;
idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain;
this.renderer.ExtractSelection(idToken, this.settings); }
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void CheckEmulator(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {
// Emits a FillPath node with the untransformed path. Its device-space box is built like the stroke
// box but without widening, because no line width is involved.
this.idToken = DeleteNetwork(PdfRenderCommand.FillPath); this.idToken.Flags = 0;
path.FreeQueue(ref this.idToken.LLX, ref this.idToken.LLY, ref this.idToken.URX, ref this.idToken.URY); double x0, y0; state.CTM.TransformPoint(this.idToken.LLX, this.idToken.LLY, out x0, out y0); double x1, y1; state.CTM.TransformPoint(this.idToken.URX, this.idToken.URY, out x1, out y1); double x2, y2; state.CTM.TransformPoint(this.idToken.LLX, this.idToken.URY, out x2, out y2); double x3, y3; state.CTM.TransformPoint(this.idToken.URX, this.idToken.LLY, out x3, out y3); this.idToken.LLX = System.Math.Min(System.Math.Min(x0, x1), System.Math.Min(x2, x3)); this.idToken.LLY = System.Math.Min(System.Math.Min(y0, y1), System.Math.Min(y2, y3)); this.idToken.URX = System.Math.Max(System.Math.Max(x0, x1), System.Math.Max(x2, x3)); this.idToken.URY = System.Math.Max(System.Math.Max(y0, y1), System.Math.Max(y2, y3));
this.idToken.DisplayItem = path; this.idToken.CTM.UpdateFrom(state.CTM); this.idToken.ColorSpace = state.FillColorSpace; this.idToken.Color = state.FillColor; this.idToken.Alpha = state.FillAlpha; this.idToken.Pattern = state.FillPattern;
this.idToken.BlendMode = state.BlendMode; this.idToken.SoftMask = state.DisconnectDomain;
// Value 1 comes from flag and value 2 marks EvenOddPreserve; every other fill mode leaves value 2
// clear. Example: flag true with EvenOddPreserve gives Flags 3.
this.idToken.Flags = 0; if (flag) { this.idToken.Flags++; } if (fillMode == PdfFillMode.EvenOddPreserve) { this.idToken.Flags += 2; }
this.renderer.ExtractSelection(this.idToken, this.settings); }
/// <summary>
/// Increments state.ClipDepth before building the node, so the depth already counts this clip when
/// the renderer receives it. The node uses fill-side colour and alpha; no bounding box is computed.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void ExtractSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { state.ClipDepth = state.ClipDepth + 1; this.idToken = DeleteNetwork(PdfRenderCommand.ClipPath); this.idToken.Flags = 0; this.idToken.DisplayItem = path; this.idToken.CTM.UpdateFrom(state.CTM); this.idToken.ColorSpace = state.FillColorSpace; this.idToken.Color = state.FillColor; this.idToken.Alpha = state.FillAlpha; this.idToken.BlendMode = state.BlendMode; this.idToken.SoftMask = state.DisconnectDomain;
this.idToken.Flags = 0; if (fillMode == PdfFillMode.EvenOddPreserve) { this.idToken.Flags += 2; } if (flag) { this.idToken.Flags++; var id = (uint)(state.ViewFunction & 0xFF); this.idToken.Flags += (id << 24); }
this.renderer.ExtractSelection(this.idToken, this.settings); }
/// <summary>
/// Stroke counterpart of the clip. It also raises ClipDepth and sends the stroke paint with a
/// freshly reset StrokeContext holding the style the ClipStrokePath command carries.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void DeployAddin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { state.ClipDepth = state.ClipDepth + 1; idToken = DeleteNetwork(PdfRenderCommand.ClipStrokePath); idToken.Flags = 0; idToken.DisplayItem = path; idToken.CTM.UpdateFrom(state.CTM); idToken.ColorSpace = state.StrokeColorSpace; idToken.Color = state.StrokeColor; idToken.Alpha = state.StrokeAlpha;
System.Array.Clear(idToken.StrokeCtx.Beg, 0, idToken.StrokeCtx.Beg.Length); System.Array.Clear(idToken.StrokeCtx.Seg, 0, idToken.StrokeCtx.Seg.Length); idToken.StrokeCtx.LineJoin = state.LineJoin; idToken.StrokeCtx.LineCap = state.LineCap; idToken.StrokeCtx.LineWidth = state.LineWidth; idToken.StrokeCtx.MiterLimit = state.MiterLimit; idToken.StrokeCtx.Sn = 0; idToken.StrokeCtx.Bn = 0; idToken.StrokeCtx.IsDot = false; idToken.StrokeCtx.DashPattern = state.DashPattern; idToken.StrokeCtx.DashPhase = state.DashPhase; idToken.StrokeCtx.Toggle = false; idToken.StrokeCtx.Offset = 0; idToken.StrokeCtx.Phase = 0;
idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain;
renderer.ExtractSelection(idToken, this.settings); }
/// <summary>
/// Sends a FillShading node with the shading as display item. ColorSpace, Color and Pattern are not
/// assigned here.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void SplitTemplate(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStrokeAlpha) { this.idToken = DeleteNetwork(PdfRenderCommand.FillShading); this.idToken.Flags = 0; this.idToken.DisplayItem = shading;
this.idToken.CTM.UpdateFrom(state.CTM);
// Takes stroke alpha when useStrokeAlpha is set, otherwise fill alpha.
this.idToken.Alpha = !useStrokeAlpha ? state.FillAlpha : state.StrokeAlpha;
this.idToken.BlendMode = state.BlendMode; this.idToken.SoftMask = state.DisconnectDomain;
// Value 4 is the only flag bit this command sets.
if (flag) { this.idToken.Flags += 4; }
this.renderer.ExtractSelection(this.idToken, this.settings); }
/// <summary>
/// FillImage nodes set no colour space, colour or pattern, and every one carries flag value 16.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void UncheckNetwork(GraphicImage image, PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.FillImage); idToken.Flags = 0; idToken.DisplayItem = image; idToken.CTM.UpdateFrom(state.CTM); idToken.Alpha = state.FillAlpha; idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain; idToken.Flags |= 16; renderer.ExtractSelection(idToken, this.settings); }
/// <summary>
/// Unlike a plain image, an image mask takes the fill colour space, colour and pattern, because the
/// mask only decides where that paint lands.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void QuoteResource(GraphicImage image, PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.FillImageMask); idToken.Flags = 0; idToken.DisplayItem = image; idToken.CTM.UpdateFrom(state.CTM); idToken.ColorSpace = state.FillColorSpace; idToken.Color = state.FillColor; idToken.Alpha = state.FillAlpha; idToken.Pattern = state.FillPattern; idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain; renderer.ExtractSelection(idToken, this.settings); }
/// <summary>
/// Opens a pattern tile with the pattern, current CTM and soft mask. OrderPage emits the matching
/// EndPatternTile.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void BatchBuildComponent(GraphicPattern pattern, PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.BeginPatternTile); idToken.Flags = 0; idToken.DisplayItem = pattern; idToken.CTM.UpdateFrom(state.CTM); idToken.SoftMask = state.DisconnectDomain; renderer.ExtractSelection(idToken, this.settings); }
/// <summary>
/// Has no state to copy from, so it gives the node a new PdfMatrix object instead of the state's
/// CTM. Later UpdateFrom calls then write into that new matrix.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void OrderPage(GraphicPattern pattern) { idToken = DeleteNetwork(PdfRenderCommand.EndPatternTile); idToken.Flags = 0; idToken.DisplayItem = pattern; idToken.CTM = new PdfMatrix(); renderer.ExtractSelection(idToken, settings); }
/// <summary>
/// DisplayItem pairs the path with either the stroke or the fill pattern in a two-element array.
/// isStroke chooses the pattern and alpha together and sets Flags to 8.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void SearchPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke) { this.idToken = DeleteNetwork(PdfRenderCommand.RenderPattern); this.idToken.DisplayItem = new object[] { path, isStroke ? state.StrokePattern : state.FillPattern }; this.idToken.CTM.UpdateFrom(state.CTM); this.idToken.Flags = (uint)(isStroke ? 8 : 0); this.idToken.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha; this.idToken.SoftMask = state.DisconnectDomain; this.renderer.ExtractSelection(this.idToken, this.settings); }
/// <summary>
/// Emits BeginSoftMask only when the state has a soft mask (DisconnectDomain); otherwise nothing is
/// sent. DisplayItem holds the mask and the backdrop array.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void BuildActivator(double[] backdrop, PdfRenderingGraphicsState state) { if (state.DisconnectDomain != null) { idToken = DeleteNetwork(PdfRenderCommand.BeginSoftMask); idToken.Flags = 0; idToken.DisplayItem = new object[] { state.DisconnectDomain, backdrop }; idToken.SoftMask = state.DisconnectDomain; idToken.CTM.UpdateFrom(state.CTM); renderer.ExtractSelection(idToken, this.settings); } }
/// <summary>
/// Uses the same null guard as BuildActivator, so EndSoftMask is sent only when a soft mask is
/// present at this call.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void UpdateFile(PdfRenderingGraphicsState state) { if (state.DisconnectDomain != null) { idToken = DeleteNetwork(PdfRenderCommand.EndSoftMask); idToken.Flags = 0; idToken.DisplayItem = state.DisconnectDomain; idToken.SoftMask = state.DisconnectDomain; idToken.CTM.UpdateFrom(state.CTM); renderer.ExtractSelection(idToken, settings); } }
/// <summary>
/// Unlike the begin/end pair, SetSoftMask is emitted even when DisconnectDomain is null, so a null
/// mask is passed on too.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void SelectFile(PdfRenderingGraphicsState state) { idToken = DeleteNetwork(PdfRenderCommand.SetSoftMask); idToken.Flags = 0; idToken.DisplayItem = state.DisconnectDomain; idToken.SoftMask = state.DisconnectDomain; idToken.CTM.UpdateFrom(state.CTM); renderer.ExtractSelection(idToken, settings); }
/// <summary>
/// The node captures the group's alpha, blend mode and soft mask first. Only then is the state
/// reset to alpha 1, Normal blend and no soft mask, so objects inside the group start from those
/// neutral values. Reversing the two steps would send the neutral values on the node instead.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void DisposeClient(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { this.idToken = DeleteNetwork(PdfRenderCommand.BeginTransparencyGroup); this.idToken.Flags = 0; this.idToken.DisplayItem = new object[] { group, matrix, bounds }; this.idToken.CTM.UpdateFrom(state.CTM); this.idToken.Alpha = state.FillAlpha; this.idToken.BlendMode = state.BlendMode; this.idToken.SoftMask = state.DisconnectDomain; state.FillAlpha = 1; state.StrokeAlpha = 1; state.BlendMode = PdfBlendMode.Normal; state.DisconnectDomain = null; this.renderer.ExtractSelection(this.idToken, this.settings); }
/// <summary>
/// Reads alpha, blend mode and soft mask from the state as it stands at the group's end. It uses a
/// new PdfMatrix instead of the state's CTM.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void OrderDevice(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { idToken = DeleteNetwork(PdfRenderCommand.EndTransparencyGroup); idToken.Flags = 0; idToken.DisplayItem = group; idToken.CTM = new PdfMatrix(); idToken.Alpha = state.FillAlpha; idToken.BlendMode = state.BlendMode; idToken.SoftMask = state.DisconnectDomain; renderer.ExtractSelection(idToken, this.settings); }
/// <summary>
/// Marks the end of parsing. It is the one command that allocates its own node, and idToken points
/// at that node afterwards.
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
internal override void SelectEmulator() { idToken = new PdfRenderNode(PdfRenderCommand.ParseComplete); renderer.ExtractSelection(idToken, settings); } } }
