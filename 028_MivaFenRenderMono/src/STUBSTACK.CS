using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Abstract class that do colors convertion from one colorspace to another.
    // A converter contain a configuration used by a renderer to do a pixel conversion.
    // this class doesn't deal with strides of images.
    // it read one input unit or more depending on the converter design and produce one output unit or more depending on converter design.
    // so this converter is mainly configured as per image stride attributes.
    internal class StubStack
    {
        protected const int urlCache = 256;
        protected const int outputCache = 8;
        protected const int firstVariable = 0xFF;

        protected AssemblyLoader urlToken;

        protected PdfVisualImage linePosition;

        protected int lastWrapper;
        protected int syncObjectCache;

        protected double reasonInstance;
        protected double colorMap;

        protected int reason;

        protected byte timerSet;

        internal StubStack(PdfVisualImage colorType, AssemblyLoader urlToken, byte timerSet)
        {
            linePosition = colorType;
            this.urlToken = urlToken;
            this.timerSet = timerSet; // overlayPage Opacity.
            reasonInstance = colorMap = 0.5;
            lastWrapper = syncObjectCache = 128;
        }

        internal AssemblyLoader RebuildView
        {
            get
            {
                return urlToken;
            }
            set
            {
                urlToken = value;
            }
        }

        internal PdfVisualImage IncreaseDockingPane
        {
            get
            {
                return linePosition;
            }
        }

        internal virtual void ListDrive()
        {
            // no setup done for default;
        }
        internal virtual void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            // no conversion done for default;
        }
    }
}
