namespace MivaFen.Render.Uwp
{
    class NodeEditor
    {
        ReferenceScope storeOptions;
        bool deploymentFlag;
        bool uncheckFlag;
        bool menuItemFlag;
        double[] aspectPoints;
        bool templateFlag;
        MivaFen.Rendering.Core.BoundingBox[] lineBoxes;
        int[] editorIndices;
        internal ReferenceScope Allocate { get => storeOptions; set => storeOptions = value; }
        internal bool PrintDeployment { get => deploymentFlag; set => deploymentFlag = value; }
        internal bool UncheckOptions { get => uncheckFlag; set => uncheckFlag = value; }
        internal bool InsertMenuItem { get => menuItemFlag; set => menuItemFlag = value; }
        internal double[] ReduceAspect { get => aspectPoints; set => aspectPoints = value; }
        internal bool RegisterTemplate { get => templateFlag; set => templateFlag = value; }
        internal MivaFen.Rendering.Core.BoundingBox[] IncreaseLine { get => lineBoxes; set => lineBoxes = value; }
        internal int[] SearchEditor { get => editorIndices; set => editorIndices = value; }

        /// <summary>
        /// The index and incoming points arguments are never read; the result is always a fresh
        /// copy of ReduceAspect transformed by the matrix.
        /// </summary>
        internal double[] QuoteRegistry(int index, MivaFen.Graphics.PdfMatrix matrix, double[] points)
        {
            // Cloning keeps the stored points unchanged, since TransformPoints writes into the
            // array it is given.
            points = (double[])aspectPoints.Clone();
            matrix.TransformPoints(points);
            return points;
        }
        internal static NodeEditor UncheckAssembly(System.IO.Stream stream, string firstText, string secondText, int number, bool templateFlag, bool firstOption, bool secondOption)
        {
            var site = new NodeEditor();
            try
            {
                site.Allocate = ReferenceScope.ViewProcess(stream, firstText, secondText, number, firstOption, secondOption);
            }
            catch { }
            // Set after the try block, so this flag is kept even when opening fails.
            site.RegisterTemplate = templateFlag;
            return site;
        }
    }
}
