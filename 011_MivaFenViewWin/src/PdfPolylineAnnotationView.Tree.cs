using MivaFen.Graphics;


namespace MivaFen.View.Win
{
    // represents the class that handles the polyline annotation selecting with the arrow mouse button
    class StoreDesigner : ToolboxTree
    {
        // initialize new instance of StoreDesigner class
        internal StoreDesigner(MivaFen.View.Annotations.PdfVisualPolylineAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity
        protected override int DeleteAddin()
        {
            // Always 0, whatever the lock state.
            return 0;
        }
    }
}
