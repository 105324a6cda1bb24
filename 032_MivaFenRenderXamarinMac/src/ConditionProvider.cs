/*
 * Base state for the per-span pixel samplers in this namespace: the source image, the coordinate
 * provider whose BuildLine and ExtractDisk calls step through a span, a constant alpha byte and
 * the sub-pixel offsets that subclasses apply.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConditionProvider
    {
        protected const Int32 outputLength = 1 << 8;
        protected const Int32 firstOutput  = 1 << 3;
        protected const Int32 userDataDisposed = (1 << 8) - 1;
        protected MethodSettings nextHandler;
        protected PdfVisualImage valuesInstance;
        protected Int32 captionMap;
        protected Int32 dataMap;
        protected double nextData;
        protected double rootData;
        protected Int32 format;
        protected Byte  currentContainer;

        internal ConditionProvider(PdfVisualImage image, MethodSettings previousMapper, Byte alpha)
        {
            // Save the parameters
            valuesInstance = image;
            nextHandler = previousMapper;
            currentContainer = alpha;

            // Initialize vars
            nextData = rootData= 0.5;
            captionMap = dataMap = (1 << 7);
        }

        internal MethodSettings CheckGroup
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        internal PdfVisualImage TestContext
        {
            get { return valuesInstance; }
        }

        internal virtual void CloneRegistry() { }
        internal virtual void CheckForm(Int32[] pixels, Int32 offset, Int32 x, Int32 y, Int32 count) { }
    }
}
