/*
 * Turns the two scale factors of the interpolator's transform into integer filter parameters.
 * Prepare bounds the factors, then sets managerEnabled and idAvailable in proportion to them and
 * rootWindow and sessionDisposed in inverse proportion. Within this class those four fields are
 * assigned only in Prepare, so they hold zero until it runs.
 */
namespace MivaFen.Inspector {
    internal class ViewManager : PdfSpanGenerator {

        protected CommandManager nextWrapper;

        protected int managerEnabled;
        protected int idAvailable;
        protected int rootWindow;

        protected int sessionDisposed;
        private double firstPath;
        private double lineHeader;
        private double reasonPosition;

        internal ViewManager(StubDictionary lineAvailable, SpanInterpolator managerInitialized, CommandManager activeMessage, byte lastPropStore)
            : base(lineAvailable, managerInitialized, lastPropStore) {

            rootUri = PaneManagerContextEditor.SaveLine(48653);
            // lineHeader and reasonPosition multiply the bounded factors and are set to 1.0 here;
            // firstPath caps each factor and the test on their product.
            lineHeader = reasonPosition = 1.0;
            firstPath = 65536.0;

            nextWrapper = activeMessage;
        }
        internal override void Prepare() {
            double imageGenerate = interpolator.Transform.AttachNetwork;
            double whiteRef = interpolator.Transform.ReduceDialog;

            // When the area product exceeds the limit, both factors shrink by the same ratio,
            // taken from the product before either is reduced.
            if (imageGenerate * whiteRef > firstPath) {
                // Example: factors 512 and 256 give 131072, so both are scaled by 65536 / 131072 =
                // 0.5 and become 256 and 128.
                double areaProduct = imageGenerate * whiteRef;
                imageGenerate = imageGenerate * firstPath / areaProduct;
                whiteRef = whiteRef * firstPath / areaProduct;
            }

            if (imageGenerate < 1) imageGenerate = 1;
            if (whiteRef < 1) whiteRef = 1;


            if (imageGenerate > firstPath) imageGenerate = firstPath;
            if (whiteRef > firstPath) whiteRef = firstPath;

            imageGenerate *= lineHeader;
            whiteRef *= reasonPosition;

            // This second lower bound keeps both factors at 1 or more after the multipliers, so
            // the divisions below never divide by less than one.
            if (imageGenerate < 1) imageGenerate = 1;
            if (whiteRef < 1) whiteRef = 1;

            managerEnabled = (int)(imageGenerate * PaneManagerContextEditor.AttachDrive(48573) + PaneManagerContextEditor.AttachDrive(48581));
            rootWindow = (int)(PaneManagerContextEditor.AttachDrive(48589) / imageGenerate * PaneManagerContextEditor.AttachDrive(48597) + PaneManagerContextEditor.AttachDrive(48605));

            idAvailable = (int)(whiteRef * PaneManagerContextEditor.AttachDrive(48613) + PaneManagerContextEditor.AttachDrive(48621));
            sessionDisposed = (int)(PaneManagerContextEditor.AttachDrive(48629) / whiteRef * PaneManagerContextEditor.AttachDrive(48637) + PaneManagerContextEditor.AttachDrive(48645));
        }
    }
}
