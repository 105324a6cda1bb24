/*
 * Holds per-font rendering state: a loaded FunctionSet, several boolean switches, a point array,
 * bounding boxes and an index array, all exposed as plain properties with no validation. The
 * static UnregisterXmlFile builds an instance by loading a FunctionSet from a stream. Delete gives
 * a matrix-transformed copy of the stored points.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class EmulatorManager
    {
        private FunctionSet font;
        public EmulatorManager() { }
        /// <summary>
        /// Clones the stored points and transforms the clone with the matrix. The stored array
        /// keeps its original coordinates while the caller gets the transformed ones. If
        /// DisconnectActivator was never set, the Clone call throws a NullReferenceException.
        /// </summary>
        internal double[] Delete(int index, Graphics.PdfMatrix matrix, double[] result)
        {
            result = (double[])points.Clone();
            matrix.TransformPoints(result);
            return result;
        }

        internal FunctionSet InsertActivator
        {
            get => font;
            set => font = value;
        }

        private bool firstFlag;
        internal bool DisposeComponent
        {
            get => firstFlag;
            set => firstFlag = value;
        }

        private bool secondFlag;
        internal bool SplitStream
        {
            get => secondFlag;
            set => secondFlag = value;
        }

        private bool thirdFlag;
        internal bool BatchBuildMethod
        {
            get => thirdFlag;
            set => thirdFlag = value;
        }

        private double[] points;
        internal double[] DisconnectActivator
        {
            get { return points; }
            set { points = value; }
        }

        private bool contextFlag;
        internal bool DisconnectContext
        {
            get { return contextFlag; }
            set { contextFlag = value; }
        }

        private MivaFen.Rendering.Core.BoundingBox[] boundingBoxes;
        internal MivaFen.Rendering.Core.BoundingBox[] NavigatePage
        {
            get => boundingBoxes;
            set => boundingBoxes = value;
        }

        private int[] indices;
        internal int[] ResolveVector
        {
            get => indices;
            set => indices = value;
        }

        /// <summary>
        /// Any exception thrown by FunctionSet.DisposeForm is swallowed. In that case the manager
        /// is still returned with DisconnectContext set, but InsertActivator stays null, so callers
        /// must check it before use.
        /// </summary>
        internal static EmulatorManager UnregisterXmlFile(Stream stream, string firstName, string secondName, int index, bool contextFlag, bool firstOption, bool secondOption)
        {
            EmulatorManager manager = new EmulatorManager();
            try
            {
                manager.InsertActivator = FunctionSet.DisposeForm(stream, firstName, secondName, index, firstOption, secondOption);
            }
            catch
            {
            }
            manager.DisconnectContext = contextFlag;
            return manager;
        }
    }
}
