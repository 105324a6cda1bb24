/*
 * Bundles an EditorCollection loaded from a stream with flags and point data. CheckStore builds an
 * instance, and AddinContext.ExtractActivity checks SaveView before using it.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentSite
    {
        internal EditorCollection SaveView { get; set; }
        internal bool ReduceAssistant { get; set; }
        internal bool DisableDisk { get; set; }
        internal bool FindControl { get; set; }
        internal double[] DisableForm { get; set; }
        internal bool SortResource { get; set; }
        internal MivaFen.Rendering.Core.BoundingBox[] CloneTeltanex { get; set; }
        internal int[] CopyImage { get; set; }
        internal double[] CloseQueue(int valueA, MivaFen.Graphics.PdfMatrix valueB, double[] points)
        {
            // Works on a copy of DisableForm so the transform leaves the stored points untouched.
            // The caller's points argument is replaced.
            points = (double[]) DisableForm.Clone();
            valueB.TransformPoints(points);
            return points;
        }
        internal static DeploymentSite CheckStore(System.IO.Stream valueA, string valueB, string valueC, int valueD, bool valueE, bool valueF, bool valueG)
        {
            DeploymentSite site;
            site = new DeploymentSite();
            // Any failure while loading is swallowed, so SaveView stays null and the site is still
            // returned with SortResource set.
            try
            {
                site.SaveView = EditorCollection.OpenFunction(valueA, valueB, valueC, valueD, valueF, valueG);
            }
            catch
            { }
            site.SortResource = valueE;
            return site;
        }
        public DeploymentSite()
        { }
    }
}
