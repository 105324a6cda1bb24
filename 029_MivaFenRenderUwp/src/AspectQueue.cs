/*
 * Forwards text-file tables, string and code lookups, and glyph building to a ConditionQueue that
 * is created in FreeDialog. FreeDialog therefore has to run before any other member that reads
 * queue, because queue is null until then. Each FreeDialog call replaces the queue. It also copies
 * the queue's FreeOptions and SearchBitmap into the inherited currentNode and messageToken fields.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Uwp
{
    class AspectQueue : ActivatorSettings
    {
        private ConditionQueue queue;

        public AspectQueue() : base()
        {
        }

        internal override OtfEncodingRecordTable[] BatchBuildTextFile => queue.BatchBuildTextFile;

        internal override string[] AttachTextFile { get => queue.AttachTextFile; set => queue.AttachTextFile = value; }

        internal void FreeDialog(string fontName)
        {
            queue = new ConditionQueue();

            // The name "/Lucida Console" is loaded as "/Courier", and every other name is passed
            // through unchanged.
            if (fontName == "/Lucida Console")
            {
                queue.FreeDialog("/Courier");
            }
            else
            {
                queue.FreeDialog(fontName);
            }

            // The queue then gets a new 256-slot table whose entries all start as null.
            queue.AttachTextFile = new string[256];
            currentNode = queue.FreeOptions;
            messageToken = queue.SearchBitmap;
        }

        internal QueueSet OrderDisk()
        {
            return null;
        }


        internal VectorFactory RemoveOutline => VectorFactory.nodeInitialized;

        internal override int CheckPath(string textValue)
        {
            return queue.CheckPath(textValue);
        }

        internal override int InsertQueue(int code)
        {
            return queue.InsertQueue(code);
        }

        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition OpenWindow(int code, double unitsPerEm)
        {
            // A new converter is built on each call over the current queue, so the glyph comes
            // from the font that FreeDialog loaded last.
            StubConverter stubConverter = new StubConverter(queue);
            return stubConverter.SavePath(code);
        }
    }
}
