/*
 * Holds per-item rendering state: a ControlHelper built from a stream, several flags, domain
 * points, bounding boxes and an index array, all behind plain properties. DeletePage is the
 * factory that creates an instance, and ConnectAssembly maps the stored domain points through a
 * matrix.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.IO;
namespace MivaFen.Render.Xamarin.Android
{
    internal class AddinTree
    {
        ControlHelper deleteDockingPane;
        bool exitIcon;
        bool disableFile;
        bool joinOptions;
        double[] loadDomain;
        bool navigateSymbol;
        MivaFen.Rendering.Core.BoundingBox[] sortBuilder;
        int[] replaceStub;
        internal ControlHelper DeleteDockingPane { get { return deleteDockingPane; } set { deleteDockingPane = value; } }
        internal bool ExitIcon { get { return exitIcon; } set { exitIcon = value; } }
        internal bool DisableFile { get { return disableFile; } set { disableFile = value; } }
        internal bool JoinOptions { get { return joinOptions; } set { joinOptions = value; } }
        internal double[] LoadDomain { get { return loadDomain; } set { loadDomain = value; } }
        internal bool NavigateSymbol { get { return navigateSymbol; } set { navigateSymbol = value; } }
        internal MivaFen.Rendering.Core.BoundingBox[] SortBuilder { get { return sortBuilder; } set { sortBuilder = value; } }
        internal int[] ReplaceStub { get { return replaceStub; } set { replaceStub = value; } }
        /// <summary>
        /// Returns a new copy of loadDomain run through the matrix, so the stored points keep their
        /// values; loadDomain must be set first or Clone throws NullReferenceException.
        /// </summary>
        internal double[] ConnectAssembly(int index, PdfMatrix matrix, double[] points)
        {
            points = (double[])(loadDomain.Clone());
            matrix.TransformPoints(points);
            return points;
        }
        internal static AddinTree DeletePage(Stream stream, string firstText, string secondText, int number, bool navigate, bool firstOption, bool secondOption)
        {
            AddinTree tree = new AddinTree();
            // Any exception from TestDeployment is swallowed, so the returned tree can have a null
            // DeleteDockingPane and callers must check it.
            try
            {
                tree.DeleteDockingPane = ControlHelper.TestDeployment(stream, firstText, secondText, number, firstOption, secondOption);
            }
            catch
            {
            }
            // The navigate flag is stored even when building the helper failed.
            tree.NavigateSymbol = navigate;
            return tree;
        }
    }
}
