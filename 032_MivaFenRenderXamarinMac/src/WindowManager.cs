/*
 * Hands out ReferenceStream commands and takes them back once every holder has released them. Each
 * command goes out with its count reset to the pool's holder count and its command type set.
 * ReferenceStream.TestCommand returns it here through TestCommand when the count reaches zero.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    // object pool for render commands
    internal class WindowManager
    {
        private int referenceCount;
        private ConcurrentQueue<ReferenceStream> commands;
        internal WindowManager(int referenceCount)
        {
            this.commands = new ConcurrentQueue<ReferenceStream>();
            this.referenceCount = referenceCount;
            // The pool starts with one ready command that carries a fresh matrix and stroke
            // context.
            ReferenceStream command = new ReferenceStream(MivaFen.Rendering.Core.PdfRenderCommand.None, this, referenceCount);
            command.CTM = new Graphics.PdfMatrix();
            command.StrokeCtx = new StrokeContext();
            this.commands.Enqueue(command);
        }

        internal ReferenceStream RemoveXmlFile(MivaFen.Rendering.Core.PdfRenderCommand renderCommand)
        {
            ReferenceStream command;
            if (!this.commands.TryDequeue(out command))
            {
                // Creates a new node when none are free; it gets a matrix but no stroke context
                // yet.
                command = new ReferenceStream(renderCommand, this, this.referenceCount);
                command.CTM = new Graphics.PdfMatrix();
            }
            // Reused nodes keep their earlier matrix and stroke context objects; only the count
            // and the command type are reset here.
            command.RemoveXmlFile = this.referenceCount;
            command.Command = renderCommand;
            switch (renderCommand)
            {
                case MivaFen.Rendering.Core.PdfRenderCommand.StrokePath:
                case MivaFen.Rendering.Core.PdfRenderCommand.FillAndStrokePath:
                case MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath:
                    {
                        // Stroke commands need a stroke context, which is created on first use and
                        // kept across reuse.
                        if (command.StrokeCtx == null)
                        {
                            command.StrokeCtx = new StrokeContext();
                        }
                        break;
                    }
            }
            return command;
        }
        internal void TestCommand(ReferenceStream command)
        {
            this.commands.Enqueue(command);
        }
    }

}
