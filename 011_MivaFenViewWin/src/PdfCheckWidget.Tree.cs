using System.Collections.Generic;


namespace MivaFen.View.Win
{
    // represents a class that handles the check widgets selecting with arrow mouse button
    class ProjectTree : MenuService
    {
        // initialize new instance of ProjectTree class
        internal ProjectTree(MivaFen.View.Forms.PdfVisualCheckWidget widget, ActivatorStream pageHost)
            : base(widget, pageHost)
        {
        }

        // Get the count of the check widgets state (2).
        internal override int DisposeFile
        {
            get
            {
                return 2;
            }
        }

        // creates one cache per widget state
        protected override void DetachCondition()
        {
            // One dictionary per state, indexed by DeployBuilder: index 0 for unchecked and 1 for
            // checked, so the two looks are cached apart.
            dataPosition = new Dictionary<long, ProjectContext>[DisposeFile];

            for (int index = 0; index < dataPosition.Length; index++)
            {
                dataPosition[index] = new Dictionary<long, ProjectContext>();
            }
        }

        // returns the current state of the check widget
        internal override int DeployBuilder()
        {
            // The value must stay below DisposeFile (2), since it is used as an index into the
            // per-state cache array.
            return (childVersion as MivaFen.View.Forms.PdfVisualCheckWidget).Checked ? 1 : 0;
        }
    }
}
