/*
 * Holds a StoreOptions value, three flags, a point array, bounding boxes and an index array, each
 * exposed through a property. RemoveDrive builds an instance by loading StoreOptions from a
 * stream, and BatchBuildPane returns the stored points mapped through a matrix.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android {
    internal class TreeNodeList {
        private StoreOptions storeOptions;
        private bool firstFlag;
        private bool secondFlag;
        private bool thirdFlag;
        private double[] points;
        private bool selectFlag;
        private BoundingBox[] boundingBoxes;
        private int[] indices;
        public TreeNodeList() {
        }
        internal StoreOptions OpenImage { get { return storeOptions; } set { storeOptions = value; } }
        internal bool CheckBookmark { get { return firstFlag; } set { firstFlag = value; } }
        internal bool ExtractSelection { get { return secondFlag; } set { secondFlag = value; } }
        internal bool DisposeStub { get { return thirdFlag; } set { thirdFlag = value; } }
        internal double[] SortCommand { get { return points; } set { points = value; } }
        internal bool SelectCondition { get { return selectFlag; } set { selectFlag = value; } }
        internal BoundingBox[] RegisterComponent { get { return boundingBoxes; } set { boundingBoxes = value; } }
        internal int[] ToggleDisk { get { return indices; } set { indices = value; } }
        internal double[] BatchBuildPane(int index, PdfMatrix matrix, double[] output) {
            // Cloning lets the matrix transform a copy, so the stored points stay untransformed
            // across repeated calls; the passed-in output array is replaced, not filled.
            output = (double[])points.Clone();
            matrix.TransformPoints(output);
            return output;
        }
        internal static TreeNodeList RemoveDrive(Stream stream, string firstText, string secondText, int number, bool select, bool firstOption, bool secondOption) {
            TreeNodeList result = new TreeNodeList();
            // An exception from HideDialog is swallowed, leaving OpenImage null, while the select
            // flag is still set and the instance returned.
            try {
                result.OpenImage = StoreOptions.HideDialog(stream, firstText, secondText, number, firstOption, secondOption);
            } catch {
            }
            result.SelectCondition = select;
            return result;
        }
    }
}
