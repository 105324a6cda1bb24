/*
 * Base for the span samplers. It holds the image, the position stepper, the opacity byte and the
 * bytes per pixel. Its empty EditGroup is what each subclass overrides to fill a run of ARGB
 * pixels.
 */
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FormToken
    {
        protected const int idPosition = 256;
        protected const int outputList = 8;
        protected const int addressPosition = 255;

        protected OutlineSerializer cancelPosition;
        protected PdfVisualImage currentCancel;
        protected int idCount;
        protected int nameList;
        protected double captionPosition;
        protected double reasonToken;
        protected int propStoreLength;
        protected byte cancelLength;
        internal FormToken(PdfVisualImage sessionCount, OutlineSerializer activePath, byte filterInitialized)
        {
            currentCancel = sessionCount;
            cancelPosition = activePath;
            cancelLength = filterInitialized;
            // Half-pixel offsets are added to span coordinates before stepping; 0x80 is the same
            // half pixel in 1/256 units.
            captionPosition = reasonToken = 0.5;
            idCount = nameList = 0x80;
        }

        internal OutlineSerializer CheckFunction
        {
            get { return cancelPosition; }
            set { cancelPosition = value; }
        }

        internal PdfVisualImage UpdateAction
        {
            get { return currentCancel; }
        }

        internal virtual void CopyToolbox() { }

        internal virtual void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection) { }
    }
}
