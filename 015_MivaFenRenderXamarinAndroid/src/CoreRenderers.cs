/*
 * Turns drawing operations on PDF graphics into render commands for a tile renderer, and supplies
 * the 8-bit channel arithmetic used in compositing. StreamTree holds static integer helpers on
 * channel values in 0..255: products scaled by 1/255 or 1/256, linear interpolation, blend
 * formulas of the multiply, screen, dodge, burn and soft-light forms, and transfers of luminance
 * and spread between RGB triples using weights 77, 151 and 28, which sum to 256. FormLayout
 * receives graphics-state and painting calls and writes each one onto the node held in session:
 * command, bounds, transform, colour, alpha, blend mode, soft mask and stroke settings. It then
 * passes that node, with its stored settings, to a PdfTileRenderer through ProcessWindow. As
 * written here, SelectDevice returns the existing node, so each call overwrites some fields and
 * leaves the rest as the previous command set them.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Static fixed-point helpers on channel values in 0..255; products and factors stay in
    /// integers by shifting by 8 or 16 bits.
    /// </summary>
    internal class StreamTree
    {
        /// <summary>
        /// Stretches 0..255 to 0..256 by adding x &gt;&gt; 7, so 255 becomes 256 and values up to
        /// 127 are unchanged; a later &gt;&gt; 8 can then reach the full scale.
        /// </summary>
        internal static int CopyBitmap(int lockHeader)
        {
            return (lockHeader + (lockHeader >> 7));

        }

        /// <summary>
        /// Multiplies and divides by 256 with a shift, which for 0..255 inputs falls slightly short
        /// of dividing by 255: 255 * 255 &gt;&gt; 8 is 254.
        /// </summary>
        internal static int UnregisterIcon(int lockHeader, int lastVariable)
        {
            return (lockHeader * lastVariable) >> 8;
        }

        /// <summary>
        /// Sums two weighted terms, each divided by 256 and truncated separately, so the total can
        /// be one below scaling the sum once.
        /// </summary>
        internal static int ReduceTeltanex(int lockHeader, int lastVariable, int activeSession, int session)
        {
            return ((lockHeader * lastVariable) >> 8) + ((activeSession * session) >> 8);
        }

        /// <summary>
        /// Mixes two packed 32-bit values byte by byte: each byte of lockHeader is weighted by
        /// lastVariable, the matching byte of activeSession by session, and both are divided by
        /// 256. Example for one byte: 200 and 100, each weighted 128, give 100 + 50 = 150. The byte
        /// cast keeps only the low 8 bits, so weights summing above 256 can wrap a channel instead
        /// of clamping it.
        /// </summary>
        internal static int ProcessToolbar(int lockHeader, int lastVariable, int activeSession, int session)
        {
            // The mask after each shift drops the sign bits that an arithmetic shift copies in
            // when the top byte is 128 or more.
            byte a = (byte)(((((lockHeader >> 24) & 0xFF) * lastVariable) >> 8) + ((((activeSession >> 24) & 0xFF) * session) >> 8));
            byte b = (byte)(((((lockHeader >> 16) & 0xFF) * lastVariable) >> 8) + ((((activeSession >> 16) & 0xFF) * session) >> 8));
            byte c = (byte)(((((lockHeader >> 8) & 0xFF) * lastVariable) >> 8) + ((((activeSession >> 8) & 0xFF) * session) >> 8));
            byte d = (byte)((((lockHeader & 0xFF) * lastVariable) >> 8) + (((activeSession & 0xFF) * session) >> 8));

            // Addition rebuilds the packed value because each byte sits in its own 8 bits; a top
            // byte of 128 or more makes the result negative.
            return ((a << 24) + (b << 16) + (c << 8) + d); 
        }

        /// <summary>
        /// Computes the same per-byte weighted mix as ProcessToolbar, with the same wrapping in the
        /// byte cast.
        /// </summary>
        internal static int FreeToolbar(int lockHeader, int lastVariable, int activeSession, int session)
        {
            byte a = (byte)(((((lockHeader >> 24) & 0xFF) * lastVariable) >> 8) + ((((activeSession >> 24) & 0xFF) * session) >> 8));
            byte b = (byte)(((((lockHeader >> 16) & 0xFF) * lastVariable) >> 8) + ((((activeSession >> 16) & 0xFF) * session) >> 8));
            byte c = (byte)(((((lockHeader >> 8) & 0xFF) * lastVariable) >> 8) + ((((activeSession >> 8) & 0xFF) * session) >> 8));
            byte d = (byte)((((lockHeader & 0xFF) * lastVariable) >> 8) + (((activeSession & 0xFF) * session) >> 8));

            return ((a << 24) + (b << 16) + (c << 8) + d);
        }

        /// <summary>
        /// Linear interpolation with a weight in 0..256: lastVariable + (lockHeader - lastVariable)
        /// * activeSession / 256. Weight 0 yields lastVariable and 256 yields lockHeader. Example:
        /// 200, 100, 128 gives (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int SelectDevice(int lockHeader, int lastVariable, int activeSession)
        {
            return (((lockHeader - lastVariable) * activeSession) + (lastVariable << 8)) >> 8;
        }

        /// <summary>
        /// Multiplies two 0..255 values and divides by 255 with rounding, using shifts only: add
        /// 128, add back the high byte, then shift by 8. Example: 255 * 255 = 65025, plus 128 is
        /// 65153, plus 254 is 65407, and &gt;&gt; 8 gives 255; 128 * 255 gives 128. The blend
        /// helpers below build on this product.
        /// </summary>
        internal static int DisconnectBookmark(int lockHeader, int lastVariable)
        {
            int a = (lockHeader * lastVariable) + (128);
            a += (a >> 8);
            return a >> 8;
        }

        internal static int AddConfig(int lockHeader, int lastVariable)
        {
            // Screen form a + b - a*b/255: 0 leaves the other value unchanged and 255 yields 255.
            return lockHeader + lastVariable - DisconnectBookmark(lockHeader, lastVariable);

        }
        /// <summary>
        /// Hard-light form: a lastVariable up to 127 is doubled and multiplied with lockHeader;
        /// above that, 2 * lastVariable - 255 is screened with it. Example: lastVariable 200
        /// screens lockHeader with 145, and 127 multiplies it by 254.
        /// </summary>
        internal static int CleanDatabase(int lockHeader, int lastVariable)
        {
            var carry = lastVariable << 1;

            if (lastVariable <= 127)
            {
                return DisconnectBookmark(lockHeader, carry);
            }
            else
            {
                return AddConfig(lockHeader, carry - 255);
            }
        }

        /// <summary>
        /// Colour-dodge form lockHeader * 255 / (255 - lastVariable), clamped to 255. Zero is
        /// tested first, so 0 stays 0 even when the divisor is 0. The &gt;= test then sends every
        /// zero divisor to 255 before the division can run.
        /// </summary>
        internal static int ReplaceWindow(int lockHeader, int lastVariable)
        {
            lastVariable = 255 - lastVariable;

            if (lockHeader == 0)
            {
                return 0;
            }
            else if (lockHeader >= lastVariable)
            {
                return 255;
            }
            else
            {
                // (510a + d) / (2d) is 255a / d rounded to nearest. Example: lockHeader 50 and
                // lastVariable 155 give d = 100, and (25500 + 100) / 200 = 128.
                return (((510 * lockHeader) + lastVariable) / (lastVariable << 1));
            }
        }

        /// <summary>
        /// Colour-burn form 255 - (255 - lockHeader) * 255 / lastVariable, clamped to 0. A
        /// lockHeader of 255 returns 255 first, and a lastVariable of 0 always takes the &gt;=
        /// branch, so the division never sees a zero divisor. Example: 200 and 110 give a' = 55,
        /// (14025 + 110) / 220 = 64, and a result of 191.
        /// </summary>
        internal static int LoadSelection(int lockHeader, int lastVariable)
        {
            lockHeader = 255 - lockHeader;

            if (lockHeader == 0)
            {
                return 255;
            }
            else if (lockHeader >= lastVariable)
            {
                return 0;
            }
            else
            {
                return (255 - ((510 * lockHeader) + lastVariable) / (lastVariable << 1));
            }
        }


        /// <summary>
        /// Soft-light form, with lockHeader as the value being changed and lastVariable as the
        /// control. Below 128 it darkens by (255 - 2b) * a * (255 - a) / 255², computed as two
        /// rounded products. Example: 100 and 0 give 100 - 61 = 39.
        /// </summary>
        internal static int UpdatePlugin(int lockHeader, int lastVariable)
        {
            if (lastVariable < 128)
            {
                int a = DisconnectBookmark(255 - (lastVariable << 1), lockHeader);
                return lockHeader - DisconnectBookmark(a, 255 - lockHeader);
            }
            else
            {
                // From 128 up it lightens toward a curve d(a), then adds (2b - 255) * (d - a) /
                // 255. Example: 100 and 255 give d = 159 and 100 + 59 = 159.
                int b;

                if (lockHeader < 64)
                {
                    // This is the polynomial ((16x - 12)x + 4)x on the 0..255 scale; its first
                    // product is negative here, and the shifts in DisconnectBookmark round it
                    // down.
                    int a = DisconnectBookmark((lockHeader << 4) - (12 * 255), lockHeader) + (4 * 255);
                    b = DisconnectBookmark(a, lockHeader);

                }
                else
                {
                    // sqrt(255a) is 255 * sqrt(a / 255) on the same scale, truncated by the cast.
                    b = (int)Math.Sqrt(255 * lockHeader);
                }

                return lockHeader + DisconnectBookmark((lastVariable << 1) - 255, b - lockHeader);
            }
        }

        /// <summary>
        /// Swaps the triples into OrderComponent, so the second triple (session, containerDisposed,
        /// nodeDisposed) keeps its channel differences and takes the luminance of the first.
        /// </summary>
        internal static void ProcessWindow(int lockHeader, int lastVariable, int activeSession, int session, int containerDisposed, int nodeDisposed, out int activeReason, out int wrapperCount, out int valuesMap)
        {
            OrderComponent(session, containerDisposed, nodeDisposed, lockHeader, lastVariable, activeSession, out activeReason, out wrapperCount, out valuesMap);
        }

        /// <summary>
        /// Two stages: the second triple first takes the first triple's luminance. RebuildCondition
        /// then rescales that intermediate around its own luminance so its spread (max minus min)
        /// matches the first triple's, subject to clipping.
        /// </summary>
        internal static void CopyConnection(int lockHeader, int lastVariable, int activeSession, int session, int containerDisposed, int nodeDisposed, out int activeReason, out int wrapperCount, out int valuesMap)
        {
            int rb, rg, rbb;
            OrderComponent(session, containerDisposed, nodeDisposed, lockHeader, lastVariable, activeSession, out rb, out rg, out rbb);
            RebuildCondition(rb, rg, rbb, lockHeader, lastVariable, activeSession, out activeReason, out wrapperCount, out valuesMap);
        }

        /// <summary>
        /// Shifts the first triple by the difference between the two luminances, where luminance is
        /// (77r + 151g + 28b + 128) &gt;&gt; 8. If every channel stays in 0..255 the shift stands.
        /// Otherwise all three are pulled toward the target luminance by one common factor, which
        /// keeps that luminance and the channels' order.
        /// </summary>
        internal static void OrderComponent(int lockHeader, int lastVariable, int activeSession, int session, int containerDisposed, int nodeDisposed, out int activeReason, out int wrapperCount, out int valuesMap)
        {
            // Set the lum
            int l = (((session - lockHeader) * 77) + ((containerDisposed - lastVariable) * 151) + ((nodeDisposed - activeSession) * 28) + 128) >> 8;
            int a;

            int outr = lockHeader + l;
            int outg = lastVariable + l;
            int outb = activeSession + l;

            // If outside of valid range, rescale
            if (((outr | outg | outb) & (256)) != 0)
            {
                // Reached when bit 8 is set in any channel. For inputs in 0..255 the shifted
                // channels lie in -255..510, where that bit marks exactly the values outside
                // 0..255. Example: (250, 10, 10) moved to white's luminance gets l = 173 and red
                // 423, which trips the test.
                int lum = ((session * 77) + (containerDisposed * 151) + (nodeDisposed * 28) + 128) >> 8;

                if (l > 0)
                {

                    // A positive shift can only overflow above 255, so the largest channel is
                    // scaled to land on 255. n exceeds 255 while lum is at most 255, so the
                    // divisor is positive. Example continued: lum 255, n 423, a = 0, and every
                    // channel becomes 255.
                    int n = Math.Max(outr, Math.Max(outg, outb));
                    a = ((255 - lum) << 16) / (n - lum);

                }
                else
                {
                    // A zero or negative shift can only go below 0, so the smallest channel is
                    // scaled to land on 0; n is negative here, so lum - n is positive.
                    int n = Math.Min(outr, Math.Min(outg, outb));
                    a = (lum << 16) / (lum - n);
                }

                // a is a 16.16 factor; adding 32768 before >> 16 rounds the scaled offset to
                // nearest.
                outr = lum + (((outr - lum) * a + 32768) >> 16);
                outg = lum + (((outg - lum) * a + 32768) >> 16);
                outb = lum + (((outb - lum) * a + 32768) >> 16);
            }

            activeReason = outr;
            wrapperCount = outg;
            valuesMap = outb;
        }

        /// <summary>
        /// Rescales the first triple around its luminance by the ratio of the second triple's
        /// spread to its own, in 16.16 fixed point, then pulls it back toward that luminance if any
        /// channel leaves 0..255.
        /// </summary>
        internal static void RebuildCondition(int lockHeader, int lastVariable, int activeSession, int session, int containerDisposed, int nodeDisposed, out int activeReason, out int wrapperCount, out int valuesMap)
        {
            int minb = Math.Min(lockHeader, Math.Min(lastVariable, activeSession));
            int maxb = Math.Max(lockHeader, Math.Max(lastVariable, activeSession));
            // Early out if base has no saturation 
            if (minb == maxb)
            {
                // With all channels equal there is no spread to scale and maxb - minb would be a
                // zero divisor, so the common value is returned and a gray stays gray.
                activeReason = lastVariable;
                wrapperCount = lastVariable;
                valuesMap = lastVariable;
                return;
            }

            int mins = Math.Min(session, Math.Min(containerDisposed, nodeDisposed));
            int maxs = Math.Max(session, Math.Max(containerDisposed, nodeDisposed));
            int a;

            int bu = lockHeader * 77 + lastVariable * 151 + activeSession * 28 + 128 >> 8;
            // Example: base (200, 100, 100) has spread 100 and luminance 130; a second triple with
            // spread 200 gives a = 131072 and scaled channels (270, 70, 70).
            a = ((maxs - mins) << 16) / (maxb - minb);

            int outr = bu + (((lockHeader - bu) * a + 32768) >> 16);
            int outg = bu + (((lastVariable - bu) * a + 32768) >> 16);
            int outb = bu + (((activeSession - bu) * a + 32768) >> 16);
            if (((outr | outg | outb) & (256)) != 0)
            {
                // Separate limits are found for underflow and overflow, and the smaller factor
                // wins, so one common factor brings both extremes into range. Example continued:
                // only 270 exceeds 255, ab = (125 << 16) / 140 = 58514, and the result is (255,
                // 76, 76).
                int minm = Math.Min(outr, Math.Min(outg, outb));
                int maxm = Math.Max(outr, Math.Max(outg, outb));
                int aa, ab;
                if (minm < 0)
                {
                    aa = (bu << 16) / (bu - minm);

                }
                else
                {
                    // 65536 is a factor of 1.0, so a side that stays in range does not limit the
                    // scaling.
                    aa = 65536;
                }

                if (maxm > 255)
                {
                    ab = ((255 - bu) << 16) / (maxm - bu);

                }
                else
                {
                    ab = 65536;
                }

                a = Math.Min(aa, ab);

                outr = bu + (((outr - bu) * a + 32768) >> 16);
                outg = bu + (((outg - bu) * a + 32768) >> 16);
                outb = bu + (((outb - bu) * a + 32768) >> 16);
            }

            activeReason = outr;
            wrapperCount = outg;
            valuesMap = outb;
        }
    }

    /// <summary>
    /// Translates graphics-state and painting calls into PdfRenderNode commands and forwards each
    /// one to a PdfTileRenderer together with fixed renderer settings.
    /// </summary>
    internal class FormLayout : ToolboxToken
    {
        /// <summary>
        /// Stores the renderer and settings and gives the node in session a new StrokeContext.
        /// session must already hold a node when this runs, and the stroke commands later clear and
        /// fill that context.
        /// </summary>
        internal FormLayout(PdfTileRenderer lockHeader, PdfRendererSettings lastVariable)
        {
            this.lastVariable = lastVariable;
            this.activeSession = lockHeader;
            this.session.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
        }
        /// <summary>
        /// Settings passed unchanged with every node sent to the renderer.
        /// </summary>
        PdfRendererSettings lastVariable;
        /// <summary>
        /// Renderer that receives every node through its ProcessWindow.
        /// </summary>
        PdfTileRenderer activeSession;

        /// <summary>
        /// Exposes the renderer this instance forwards to.
        /// </summary>
        internal PdfTileRenderer ConnectComponent
        {
            get { return activeSession; }
        }

        /// <summary>
        /// Sets the command on the existing node and returns that same object, so each caller's
        /// assignment back to session keeps the same node. Any field not rewritten afterwards keeps
        /// the previous command's value, and a receiver that holds the node after ProcessWindow
        /// returns sees later calls overwrite it.
        /// </summary>
        internal virtual PdfRenderNode SelectDevice(PdfRenderCommand lockHeader)
        {
            this.session.Command = lockHeader;
            return this.session;
        }

        /// <summary>
        /// Emits SaveGraphicsState carrying the given state's transform, stroke colour settings,
        /// blend mode and soft mask. Flags is cleared because the reused node may still hold bits
        /// from the previous command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisconnectBookmark(PdfRenderingGraphicsState lockHeader)
        {
            this.session = this.SelectDevice(PdfRenderCommand.SaveGraphicsState);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader.GenerateFile;

            this.session.CTM.UpdateFrom(lockHeader.CTM);

            this.session.ColorSpace = lockHeader.StrokeColorSpace;
            this.session.Color = lockHeader.StrokeColor;
            this.session.Alpha = lockHeader.StrokeAlpha;
            this.session.Pattern = lockHeader.StrokePattern;


            this.session.BlendMode = lockHeader.BlendMode;
            this.session.SoftMask = lockHeader.EnableEditor;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits RestoreGraphicsState with the same fields as the save command, copied from the
        /// state passed here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddConfig(PdfRenderingGraphicsState lockHeader)
        {
            this.session = this.SelectDevice(PdfRenderCommand.RestoreGraphicsState);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader.GenerateFile;

            this.session.CTM.UpdateFrom(lockHeader.CTM);

            this.session.ColorSpace = lockHeader.StrokeColorSpace;
            this.session.Color = lockHeader.StrokeColor;
            this.session.Alpha = lockHeader.StrokeAlpha;
            this.session.Pattern = lockHeader.StrokePattern;

            this.session.BlendMode = lockHeader.BlendMode;
            this.session.SoftMask = lockHeader.EnableEditor;


            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits SetBlendMode and updates only the transform and blend mode; colour, alpha, soft
        /// mask and bounds keep the previous command's values.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanDatabase(PdfRenderingGraphicsState lockHeader)
        {
            this.session = this.SelectDevice(PdfRenderCommand.SetBlendMode);
            this.session.Flags = 0;

            this.session.CTM.UpdateFrom(lockHeader.CTM);

            this.session.BlendMode = lockHeader.BlendMode;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits StrokePath. The path's bounding box is widened by half the line width on each
        /// side, because the stroke reaches that far beyond the centre line, and is then mapped to
        /// device space. Example: box (0,0)-(10,10) with line width 2 becomes (-1,-1)-(11,11)
        /// before the transform. Flags becomes 1 when the third argument is true.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReplaceWindow(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, bool activeSession)
        {
            this.session = this.SelectDevice(PdfRenderCommand.StrokePath);
            this.session.Flags = 0;

            // The path writes its box through the refs, so the node's coordinate fields hold user
            // space until the transform below replaces them.
            lockHeader.AddConfig(ref this.session.LLX, ref this.session.LLY, ref this.session.URX, ref this.session.URY);

            double llx, lly;

            // The padding is added in user space, before the transform, so the CTM scales it along
            // with the path.
            double width = (lastVariable.LineWidth / 2.0);

            this.session.LLX -= width;
            this.session.LLY -= width;
            this.session.URX += width;
            this.session.URY += width;

            lastVariable.CTM.TransformPoint(this.session.LLX, this.session.LLY, out llx, out lly);

            double urx, ury;
            lastVariable.CTM.TransformPoint(this.session.URX, this.session.URY, out urx, out ury);

            // All four corners are transformed, so the device box also holds under rotation or
            // skew. Min and max restore LL as the lower-left corner.
            double ulx, uly;
            lastVariable.CTM.TransformPoint(this.session.LLX, this.session.URY, out ulx, out uly);
            double lrx, lry;
            lastVariable.CTM.TransformPoint(this.session.URX, this.session.LLY, out lrx, out lry);
            this.session.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            this.session.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            this.session.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            this.session.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));


            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            if (activeSession)
                this.session.Flags = 1;


            this.session.ColorSpace = lastVariable.StrokeColorSpace;
            this.session.Color = lastVariable.StrokeColor;
            this.session.Alpha = lastVariable.StrokeAlpha;
            this.session.Pattern = lastVariable.StrokePattern;

            // The StrokeContext is shared with every earlier stroke command, so its Beg and Seg
            // arrays are zeroed and Sn, Bn, IsDot, Toggle, Offset and Phase are reset before the
            // new path's settings go in.
            Array.Clear(this.session.StrokeCtx.Beg, 0, this.session.StrokeCtx.Beg.Length);
            Array.Clear(this.session.StrokeCtx.Seg, 0, this.session.StrokeCtx.Seg.Length);


            this.session.StrokeCtx.LineJoin = lastVariable.LineJoin;
            this.session.StrokeCtx.LineCap = lastVariable.LineCap;
            this.session.StrokeCtx.LineWidth = lastVariable.LineWidth;
            this.session.StrokeCtx.MiterLimit = lastVariable.MiterLimit;
            this.session.StrokeCtx.Sn = 0;
            this.session.StrokeCtx.Bn = 0;
            this.session.StrokeCtx.IsDot = false;
            this.session.StrokeCtx.DashPattern = lastVariable.DashPattern;
            this.session.StrokeCtx.DashPhase = lastVariable.DashPhase;

            this.session.StrokeCtx.Toggle = false;
            this.session.StrokeCtx.Offset = 0;
            this.session.StrokeCtx.Phase = 0.0;

            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits FillPath with a device-space box taken from all four transformed corners, without
        /// stroke padding, plus the fill colour settings. Flags adds 1 when the last argument is
        /// true and 2 for even-odd filling, giving 3 when both apply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void LoadSelection(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {
            this.session = this.SelectDevice(PdfRenderCommand.FillPath);
            this.session.Flags = 0;

            lockHeader.AddConfig(ref this.session.LLX, ref this.session.LLY, ref this.session.URX, ref this.session.URY);

            double llx, lly;

            lastVariable.CTM.TransformPoint(this.session.LLX, this.session.LLY, out llx, out lly);
            double urx, ury;

            lastVariable.CTM.TransformPoint(this.session.URX, this.session.URY, out urx, out ury);
            double ulx, uly;
            lastVariable.CTM.TransformPoint(this.session.LLX, this.session.URY, out ulx, out uly);
            double lrx, lry;
            lastVariable.CTM.TransformPoint(this.session.URX, this.session.LLY, out lrx, out lry);

            // Min and max over the four corners give the device box even under rotation or skew,
            // as in the stroke command.
            this.session.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            this.session.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            this.session.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            this.session.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));


            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.ColorSpace = lastVariable.FillColorSpace;
            this.session.Color = lastVariable.FillColor;
            this.session.Alpha = lastVariable.FillAlpha;
            this.session.Pattern = lastVariable.FillPattern;


            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;

            // Flags is rebuilt from zero so the two bits can be added independently.
            this.session.Flags = 0;

            if (session)
            {
                this.session.Flags += 1;
            }

            if (activeSession == PdfFillMode.WindingEvenOdd)
            {
                this.session.Flags += 2;
            }

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits ClipPath after incrementing ClipDepth on the caller's state, a change that
        /// persists after return. No bounding box is written, so the node's box fields keep the
        /// previous command's values. Flags adds 2 for even-odd and, when the last argument is
        /// true, 1 plus the low byte of DisablePage in bits 24..31.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdatePlugin(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {
            lastVariable.ClipDepth = lastVariable.ClipDepth + 1;

            this.session = this.SelectDevice(PdfRenderCommand.ClipPath);
            this.session.Flags = 0;


            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.ColorSpace = lastVariable.FillColorSpace;
            this.session.Color = lastVariable.FillColor;
            this.session.Alpha = lastVariable.FillAlpha;


            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;

            this.session.Flags = 0;


            if (activeSession == PdfFillMode.WindingEvenOdd)
            {
                this.session.Flags += 2;
            }

            if (session)
            {
                this.session.Flags += 1;


                // Masking to the low 8 bits before the shift keeps the value in the top byte,
                // clear of bits 0 and 1. Example: DisablePage 0x1234 adds 0x34000000.
                uint first = (uint)lastVariable.DisablePage;
                first &= 0x000000FF;
                this.session.Flags += (uint)(first << 24);
            }

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits ClipStrokePath, also incrementing ClipDepth on the given state. It carries stroke
        /// colour and a freshly reset stroke context as StrokePath does, with no box, pattern or
        /// flag bits.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessWindow(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            lastVariable.ClipDepth = lastVariable.ClipDepth + 1;

            this.session = this.SelectDevice(PdfRenderCommand.ClipStrokePath);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.ColorSpace = lastVariable.StrokeColorSpace;
            this.session.Color = lastVariable.StrokeColor;
            this.session.Alpha = lastVariable.StrokeAlpha;



            Array.Clear(this.session.StrokeCtx.Beg, 0, this.session.StrokeCtx.Beg.Length);
            Array.Clear(this.session.StrokeCtx.Seg, 0, this.session.StrokeCtx.Seg.Length);

            this.session.StrokeCtx.LineJoin = lastVariable.LineJoin;
            this.session.StrokeCtx.LineCap = lastVariable.LineCap;
            this.session.StrokeCtx.LineWidth = lastVariable.LineWidth;
            this.session.StrokeCtx.MiterLimit = lastVariable.MiterLimit;
            this.session.StrokeCtx.Sn = 0;
            this.session.StrokeCtx.Bn = 0;
            this.session.StrokeCtx.IsDot = false;
            this.session.StrokeCtx.DashPattern = lastVariable.DashPattern;
            this.session.StrokeCtx.DashPhase = lastVariable.DashPhase;
            this.session.StrokeCtx.Toggle = false;
            this.session.StrokeCtx.Offset = 0;
            this.session.StrokeCtx.Phase = 0.0;




            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;


            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits FillShading. Alpha is the stroke alpha when the last argument is true and the fill
        /// alpha otherwise; Flags gets 4 when the third argument is true.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CopyConnection(GraphicShading lockHeader, PdfRenderingGraphicsState lastVariable, bool activeSession, bool session)
        {
            this.session = this.SelectDevice(PdfRenderCommand.FillShading);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.Alpha = session == true ? lastVariable.StrokeAlpha : lastVariable.FillAlpha;

            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;


            if (activeSession)
            {
                this.session.Flags += 4;
            }


            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits FillImage with fill alpha only. Flags always ends as 0x10 because it is cleared
        /// just before.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderComponent(GraphicImage lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            this.session = this.SelectDevice(PdfRenderCommand.FillImage);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.Alpha = lastVariable.FillAlpha;

            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;


            this.session.Flags |= 0x10;


            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits FillImageMask with the full fill colour, colour space and pattern, unlike
        /// FillImage, which carries only alpha.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RebuildCondition(GraphicImage lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            this.session = this.SelectDevice(PdfRenderCommand.FillImageMask);
            this.session.Flags = 0;
        
            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.ColorSpace = lastVariable.FillColorSpace;
            this.session.Color = lastVariable.FillColor;
            this.session.Alpha = lastVariable.FillAlpha;
            this.session.Pattern = lastVariable.FillPattern;

            this.session.BlendMode = lastVariable.BlendMode;
            this.session.SoftMask = lastVariable.EnableEditor;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits BeginPatternTile with the pattern, transform and soft mask; alpha and blend mode
        /// are not written, so they keep earlier values.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckDevice(GraphicPattern lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            this.session = this.SelectDevice(PdfRenderCommand.BeginPatternTile);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader;

            this.session.CTM.UpdateFrom(lastVariable.CTM);

            this.session.SoftMask = lastVariable.EnableEditor;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits EndPatternTile. The node's CTM is replaced by a newly constructed PdfMatrix rather
        /// than copied into with UpdateFrom, so later UpdateFrom calls write into this new object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchPane(GraphicPattern lockHeader)
        {
            this.session = this.SelectDevice(PdfRenderCommand.EndPatternTile);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader;

            this.session.CTM = new PdfMatrix();

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits RenderPattern with DisplayItem holding the path and either the stroke or the fill
        /// pattern. When the last argument is true it uses the stroke pattern and alpha and sets
        /// Flags to 8; otherwise it uses the fill pattern and alpha and Flags is 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderContext(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfMatrix activeSession, bool session)
        {
            this.session = this.SelectDevice(PdfRenderCommand.RenderPattern);
            this.session.DisplayItem = new object[] { lockHeader, session == true ? lastVariable.StrokePattern : lastVariable.FillPattern };

            this.session.CTM.UpdateFrom(lastVariable.CTM);
            this.session.Flags = (uint)(session == true ? 8 : 0);

            this.session.Alpha = session == true ? lastVariable.StrokeAlpha : lastVariable.FillAlpha;
            this.session.SoftMask = lastVariable.EnableEditor;


            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }


        /// <summary>
        /// Emits BeginSoftMask only when the state has a soft mask; with none, nothing reaches the
        /// renderer. DisplayItem pairs the mask with the double array argument.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void JoinConfig(double[] lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            if (lastVariable.EnableEditor != null)
            {
                this.session = this.SelectDevice(PdfRenderCommand.BeginSoftMask);
                this.session.Flags = 0;

                this.session.DisplayItem = new object[] { lastVariable.EnableEditor, lockHeader };

                this.session.SoftMask = lastVariable.EnableEditor;
                this.session.CTM.UpdateFrom(lastVariable.CTM);

                this.activeSession.ProcessWindow(this.session, this.lastVariable);
            }
        }

        /// <summary>
        /// Emits EndSoftMask under the same null check, so whether begin and end both reach the
        /// renderer depends on the state holding a mask at both calls.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TestResource(PdfRenderingGraphicsState lockHeader)
        {
            if (lockHeader.EnableEditor != null)
            {
                this.session = this.SelectDevice(PdfRenderCommand.EndSoftMask);
                this.session.Flags = 0;

                this.session.DisplayItem = lockHeader.EnableEditor;

                this.session.SoftMask = lockHeader.EnableEditor;
                this.session.CTM.UpdateFrom(lockHeader.CTM);

                this.activeSession.ProcessWindow(this.session, this.lastVariable);
            }
        }

        /// <summary>
        /// Emits SetSoftMask with no null check, so a state without a mask still sends a node whose
        /// DisplayItem and SoftMask are null.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateLine(PdfRenderingGraphicsState lockHeader)
        {
            this.session = this.SelectDevice(PdfRenderCommand.SetSoftMask);
            this.session.Flags = 0;

            this.session.DisplayItem = lockHeader.EnableEditor;

            this.session.SoftMask = lockHeader.EnableEditor;
            this.session.CTM.UpdateFrom(lockHeader.CTM);

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits BeginTransparencyGroup with DisplayItem ordered as group, second array, first
        /// array. The group's fill alpha, blend mode and soft mask go on the node. The caller's
        /// state is then reset to alpha 1, Normal and no mask, in line with the PDF rule that these
        /// apply when the finished group is composited, not to each object inside it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ShowOutline(double[] lockHeader, Double[] lastVariable, PdfRenderingGraphicsState activeSession, PdfTransparencyGroup session)
        {
            this.session = this.SelectDevice(PdfRenderCommand.BeginTransparencyGroup);
            this.session.Flags = 0;

            this.session.DisplayItem = new object[] { session, lastVariable, lockHeader };

            this.session.CTM.UpdateFrom(activeSession.CTM);

            this.session.Alpha = activeSession.FillAlpha;

            this.session.BlendMode = activeSession.BlendMode;
            this.session.SoftMask = activeSession.EnableEditor;

            // These writes change the state object passed in, so drawing after this call uses the
            // neutral values until the caller sets them again.
            activeSession.FillAlpha = 1.0;
            activeSession.StrokeAlpha = 1.0;
            activeSession.BlendMode = PdfBlendMode.Normal;
            activeSession.EnableEditor = null;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }

        /// <summary>
        /// Emits EndTransparencyGroup with the group and a new PdfMatrix as CTM. Alpha, blend mode
        /// and mask are read from the state passed here, not from the node filled at begin, since
        /// that node has been reused in between.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExtractResource(PdfRenderingGraphicsState lockHeader, PdfTransparencyGroup lastVariable)
        {
            this.session = this.SelectDevice(PdfRenderCommand.EndTransparencyGroup);
            this.session.Flags = 0;

            this.session.DisplayItem = lastVariable;


            this.session.CTM = new PdfMatrix();
            this.session.Alpha = lockHeader.FillAlpha;

            this.session.BlendMode = lockHeader.BlendMode;
            this.session.SoftMask = lockHeader.EnableEditor;

            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }
     
        /// <summary>
        /// Emits ParseComplete on a newly constructed node assigned to session instead of the
        /// reused one. This class sets no StrokeContext on that node, and any later SelectDevice
        /// call reuses it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReplaceBookmark()
        {
            this.session = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.activeSession.ProcessWindow(this.session, this.lastVariable);
        }
    }
}
