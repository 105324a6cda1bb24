/*
 * PathSettings and TreeNodeProvider are independent of each other. PathSettings runs one
 * background thread per instance, which takes PartitionProvider commands from a concurrent queue
 * and passes each one to the renderer it was given. A caller constructs it, may name the thread
 * through CheckBookmark, adds commands with DisposeStub and starts the thread with
 * ExtractSelection. The worker sets the supplied finishedEvent when it stops, either on a
 * ParseComplete command or on the first exception, which it then exposes through OpenImage.
 * TreeNodeProvider holds static blending math for 8-bit channels, with 255 as full intensity, and
 * uses rounded integer arithmetic except for one square root.
 */
using System.Runtime;
using System;
namespace MivaFen.Render.Xamarin.Android
{
    internal class PathSettings
    {
        private int pageIndex;
        private MivaFen.Rendering.PdfTileRenderer renderer;
        private MivaFen.Rendering.PdfRendererSettings settings;
        private System.Threading.Thread workerThread;
        private System.Collections.Concurrent.ConcurrentQueue<PartitionProvider> commandQueue;
        /// <summary>
        /// Supplied by the caller; this class only ever sets it and never resets it.
        /// </summary>
        private System.Threading.ManualResetEventSlim finishedEvent;
        /// <summary>
        /// Stays null until a render call throws; it then holds the page index, the worker's
        /// managed thread id and the exception text.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingError renderingError;
        internal PathSettings(MivaFen.Rendering.PdfTileRenderer renderer, int pageIndex, MivaFen.Rendering.PdfRendererSettings settings, System.Threading.ManualResetEventSlim finishedEvent)
        {
            this.renderer = renderer;
            this.pageIndex = pageIndex;
            this.settings = settings;
            // The thread is created here but not started; ExtractSelection starts it, and because
            // it is a background thread it does not keep the process alive.
            this.workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(SortCommand));
            this.workerThread.IsBackground = true;
            commandQueue = new System.Collections.Concurrent.ConcurrentQueue<PartitionProvider>();
            this.finishedEvent = finishedEvent;
            renderingError = null;
        }

        internal MivaFen.Rendering.PdfTileRenderer SearchImage
        {
            get
            {
                return renderer;
            }
        }

        internal MivaFen.Rendering.PdfRenderingError OpenImage
        {
            get
            {
                return renderingError;
            }
        }

        internal string CheckBookmark
        {
            get
            {
                return workerThread.Name;
            }

            set
            {
                workerThread.Name = value;
            }
        }

        internal void ExtractSelection()
        {
            workerThread.Start();
        }

        /// <summary>
        /// Commands may be added before or after the worker starts, and the worker takes them in
        /// first-in, first-out order.
        /// </summary>
        internal void DisposeStub(PartitionProvider command)
        {
            commandQueue.Enqueue(command);
        }

        internal void SortCommand()
        {
            // The loop keeps polling while the queue is empty and ends only through one of its two
            // breaks, so finishedEvent is set once per run.
            while (true)
            {
                PartitionProvider command;
                if (commandQueue.TryDequeue(out command))
                {
                    // ParseComplete acts as a stop marker: it is not rendered, ExitTreeNode is not
                    // called on it, and any commands queued after it stay in the queue.
                    if (command.Command == MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete)
                        break;
                    try
                    {
                        renderer.DisposeStub(command, settings);
                    }
                    catch(Exception ex)
                    {
                        // The first failure ends the worker; the failing command gets no
                        // ExitTreeNode call and the rest of the queue is left unprocessed.
                        renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, string.Format(PackageDesigner.EditDockingPane(30767), System.Threading.Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }
                    // This line is reached only after a render that did not throw.
                    command.ExitTreeNode();
                }
            }
            finishedEvent.Set();
        }
    }

    internal class TreeNodeProvider
    {
        public TreeNodeProvider()
        {
        }

        /// <summary>
        /// Widens a 0..255 alpha to 0..256, so that a following &gt;&gt;8 leaves a value unchanged
        /// at full alpha: 255 gives 256, 128 gives 129, and 127 stays 127.
        /// </summary>
        internal static int ExtractActivator(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Scales value by alpha/256 and truncates: 200 with alpha 256 stays 200, but with alpha
        /// 255 it gives 199.
        /// </summary>
        internal static int EditDockingPane(int value, int alpha)
        {
            return (value * alpha) >> 8;
        }

        /// <summary>
        /// Adds two values scaled this way; there is no clamp, so weights that total more than 256
        /// can exceed the input range.
        /// </summary>
        internal static int ReplaceVector(int first, int firstAlpha, int second, int secondAlpha)
        {
            return ((first * firstAlpha) >> 8) + ((second * secondAlpha) >> 8);
        }

        /// <summary>
        /// Applies the same weighted sum to each of the four bytes of two packed 32-bit colors. The
        /// byte cast keeps only the low 8 bits, so a channel whose sum exceeds 255 wraps around
        /// instead of saturating. ProcessVector has an identical body.
        /// </summary>
        internal static int ExitTreeNode(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
        {
            byte byte3 = (byte)((((firstColor >> 24) & 0xff) * firstAlpha >> 8) + (((secondColor >> 24) & 0xff) * secondAlpha >> 8));
            byte byte2 = (byte)((((firstColor >> 16) & 0xff) * firstAlpha >> 8) + (((secondColor >> 16) & 0xff) * secondAlpha >> 8));
            byte byte1 = (byte)((((firstColor >> 8) & 0xff) * firstAlpha >> 8) + (((secondColor >> 8) & 0xff) * secondAlpha >> 8));
            byte byte0 = (byte)(((firstColor & 0xff) * firstAlpha >> 8) + ((secondColor & 0xff) * secondAlpha >> 8));
            return (byte3 << 24) + (byte2 << 16) + (byte1 << 8) + byte0;
        }

        internal static int ProcessVector(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
        {
            byte byte3 = (byte)((((firstColor >> 24) & 0xff) * firstAlpha >> 8) + (((secondColor >> 24) & 0xff) * secondAlpha >> 8));
            byte byte2 = (byte)((((firstColor >> 16) & 0xff) * firstAlpha >> 8) + (((secondColor >> 16) & 0xff) * secondAlpha >> 8));
            byte byte1 = (byte)((((firstColor >> 8) & 0xff) * firstAlpha >> 8) + (((secondColor >> 8) & 0xff) * secondAlpha >> 8));
            byte byte0 = (byte)(((firstColor & 0xff) * firstAlpha >> 8) + ((secondColor & 0xff) * secondAlpha >> 8));
            return (byte3 << 24) + (byte2 << 16) + (byte1 << 8) + byte0;
        }

        /// <summary>
        /// Interpolates linearly from backdrop toward source by alpha/256: source 200, backdrop 100
        /// and alpha 128 give (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int RemoveVector(int source, int backdrop, int alpha)
        {
            return (((((source - backdrop) * alpha) + (backdrop << 8)) >> 8));
        }

        /// <summary>
        /// Computes first*second/255, rounded, without a division: 128*128 plus 128 is 16512,
        /// adding 64 gives 16576, and shifting gives 64; 255*255 gives exactly 255.
        /// </summary>
        internal static int ViewServer(int first, int second)
        {
            int t = first * second + 0x80;
            t += t >> 8;
            return t >> 8;
        }

        /// <summary>
        /// Computes a + b minus their rounded product over 255: 128 and 128 give 256 - 64 = 192.
        /// </summary>
        internal static int SearchImage(int first, int second)
        {
            return first + second - ViewServer(first, second);
        }

        /// <summary>
        /// Chooses by the source's half: up to 127 it multiplies backdrop by 2*source, and above
        /// that it applies SearchImage with 2*source - 255, so source 200 uses 145.
        /// </summary>
        internal static int OpenImage(int backdrop, int source)
        {
            int doubleTime = source << 1;
            if (source <= 0x7F)
            {
                return ViewServer(backdrop, doubleTime);
            }

            return SearchImage(backdrop, doubleTime - 255);
        }

        /// <summary>
        /// After inverting source to s, backdrop 0 gives 0 and backdrop &gt;= s gives 255. The
        /// second test also covers s = 0, so there is never a division by zero. Otherwise the
        /// result is 255*backdrop/s rounded: backdrop 100 and source 55 give s 200 and (51000 +
        /// 200) / 400 = 128.
        /// </summary>
        internal static int CheckBookmark(int backdrop, int source)
        {
            source = 0xFF - source;
            if (backdrop == 0)
            {
                return 0x00;
            }

            if (backdrop >= source)
            {
                return 0xFF;
            }

            return (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Works like CheckBookmark on the inverted backdrop. Backdrop 255 gives 255, and an
        /// inverted backdrop &gt;= source gives 0, which also covers source 0. Otherwise, backdrop
        /// 200 and source 100 give inverted 55, (28050 + 100) / 200 = 140, and a result of 115.
        /// </summary>
        internal static int ExtractSelection(int backdrop, int source)
        {
            backdrop = 0xFF - backdrop;
            if (backdrop == 0)
            {
                return 0xFF;
            }

            if (backdrop >= source)
            {
                return 0x00;
            }

            return 0xFF - (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Below source 128 the result darkens: source 0 with backdrop 128 gives 128 -
        /// ViewServer(128, 127) = 64. From 128 upward it moves backdrop toward adjusted by
        /// (2*source - 255)/255; adjusted is a cubic below 64 and sqrt(255*backdrop) from 64 on,
        /// and backdrop 255 with source 255 stays 255.
        /// </summary>
        internal static int DisposeStub(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - ViewServer(ViewServer(255 - (source << 1), backdrop), 255 - backdrop);
            }

            int adjusted;
            if (backdrop < 64)
            {
                // Evaluates ((16x - 12)x + 4)x with x = backdrop/255 in 0..255 units, rescaling
                // each product with ViewServer.
                adjusted = ViewServer(ViewServer(backdrop * 16 - 12 * 255, backdrop) + 4 * 255, backdrop);
            }
            else
            {
                adjusted = (int)Math.Sqrt(255d * backdrop);
            }

            return backdrop + ViewServer((source << 1) - 255, adjusted - backdrop);
        }

        /// <summary>
        /// Moves the source color to the backdrop's weighted luminance by passing the backdrop as
        /// the luminance target of RegisterComponent.
        /// </summary>
        internal static void SortCommand(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            RegisterComponent(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
            return;
        }

        /// <summary>
        /// First moves the source to the backdrop's luminance. ToggleDisk then rescales the chroma
        /// of the result to the backdrop's max-min spread around that luminance.
        /// </summary>
        internal static void SelectCondition(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int t1, t2, t3;
            RegisterComponent(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out t1, out t2, out t3);
            ToggleDisk(t1, t2, t3, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void RegisterComponent(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // The weights 77, 151 and 28 sum to 256, so dec is the rounded luminance difference
            // between the target and the input, and adding it to each channel moves the color to
            // the target luminance.
            int dec = ((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 128 >> 8;
            int mult;
            int r = red + dec;
            int g = green + dec;
            int b = blue + dec;
            // For channels in -256..511, bit 256 is set exactly when the value lies outside
            // 0..255, so this catches both values above 255 and negative values.
            if (((r | g | b) & 256) != 0)
            {
                int grayIntensity = ((lumRed) * 77) + ((lumGreen) * 151) + ((lumBlue) * 28) + 128 >> 8;
                if (dec > 0)
                {
                    int max = Math.Max(r, Math.Max(g, b));
                    // This 16.16 fixed-point factor brings the largest channel down to 255 while
                    // the gray level stays fixed.
                    mult = ((255 - grayIntensity) << 16) / (max - grayIntensity);
                }
                else
                {
                    int min = Math.Min(r, Math.Min(g, b));
                    mult = (grayIntensity << 16) / (grayIntensity - min);
                }

                // For example, (255, 0, 0) moved toward gray 128 gets dec 51, giving (306, 51,
                // 51), which is then scaled about 128 to (255, 73, 73).
                r = grayIntensity + (((r - grayIntensity) * mult) + 0x8000 >> 16);
                g = grayIntensity + (((g - grayIntensity) * mult) + 0x8000 >> 16);
                b = grayIntensity + (((b - grayIntensity) * mult) + 0x8000 >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }

        internal static void ToggleDisk(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min = Math.Min(red, Math.Min(green, blue));
            int max = Math.Max(red, Math.Max(green, blue));
            // A gray input has no chroma to scale and would cause a division by zero below, so all
            // three channels take green, which here equals the others.
            if (min == max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int min1 = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int max1 = Math.Max(satRed, Math.Max(satGreen, satBlue));
            int mult;
            // The ratio of the target's max-min spread to the input's, in 16.16 fixed point; the
            // channels are then scaled by it about the input's luminance, mult.
            int resultChroma = ((max1 - min1) << 16) / (max - min);
            mult = red * 77 + green * 151 + blue * 28 + 128 >> 8;
            int r = mult + (((red - mult) * resultChroma) + 0x8000 >> 16);
            int g = mult + (((green - mult) * resultChroma) + 0x8000 >> 16);
            int b = mult + (((blue - mult) * resultChroma) + 0x8000 >> 16);
            if (((r | g | b) & 256) != 0)
            {
                int newMinRGB = Math.Min(r, Math.Min(g, b));
                int newMaxRGB = Math.Max(r, Math.Max(g, b));
                int newFactor1;
                if (newMinRGB < 0)
                {
                    newFactor1 = (mult << 16) / (mult - newMinRGB);
                }
                else
                {
                    newFactor1 = 1 << 16;
                }

                int newFactor2;
                if (newMaxRGB > 0xff)
                {
                    newFactor2 = ((0xff - mult) << 16) / (newMaxRGB - mult);
                }
                else
                {
                    newFactor2 = 1 << 16;
                }

                // Taking the smaller factor fits both the low end and the high end into 0..255
                // while leaving mult unchanged.
                resultChroma = Math.Min(newFactor1, newFactor2);
                r = mult + (((r - mult) * resultChroma) + 0x8000 >> 16);
                g = mult + (((g - mult) * resultChroma) + 0x8000 >> 16);
                b = mult + (((b - mult) * resultChroma) + 0x8000 >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }
    }
}
