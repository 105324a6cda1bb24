/*
 * Holds a MethodLoader built from a stream, together with flags, a point array, bounding boxes and
 * an int array that callers set and read. DisconnectDomain is the factory: it tries to build the
 * loader and records one flag. ReduceAssistant returns the stored points transformed by a matrix.
 * ServerManager.SplitAssembly only maps codes through EnablePath when the loader is present.
 */
using MivaFen.Implementation;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Internal.Native.Mono;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class TreeNodeTable
    {
        /// <summary>
        /// Stays null when loading fails in DisconnectDomain, and ServerManager then leaves codes
        /// unmapped.
        /// </summary>
        private MethodLoader loader;
        private bool firstFlag;
        private bool secondFlag;
        private bool thirdFlag;
        private double[] points;
        private bool fourthFlag;
        private BoundingBox[] boxes;
        private int[] values;
        public TreeNodeTable()
        {
        }
        internal MethodLoader EnablePath
        {
            get
            {
                return loader;
            }
            set
            {
                loader = value;
            }
        }
        internal bool UpdateTreeNode
        {
            get
            {
                return firstFlag;
            }
            set
            {
                firstFlag = value;
            }
        }
        internal bool LoadPath
        {
            get
            {
                return secondFlag;
            }
            set
            {
                secondFlag = value;
            }
        }
        internal bool ListOutline
        {
            get
            {
                return thirdFlag;
            }
            set
            {
                thirdFlag = value;
            }
        }
        internal double[] RemoveFunction
        {
            get
            {
                return points;
            }
            set
            {
                points = value;
            }
        }
        internal bool ExtractTemplate
        {
            get
            {
                return fourthFlag;
            }
            set
            {
                fourthFlag = value;
            }
        }
        internal BoundingBox[] IncreaseCommand
        {
            get
            {
                return boxes;
            }
            set
            {
                boxes = value;
            }
        }
        internal int[] ToggleAspect
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }
        /// <summary>
        /// Clones points so the stored array is never changed by the transform. The returned array
        /// is a new one rather than the result passed in, and points must be non-null.
        /// </summary>
        internal double[] ReduceAssistant(int index, PdfMatrix matrix, double[] result)
        {
            result = (double[])points.Clone();
            matrix.TransformPoints(result);
            return result;
        }
        /// <summary>
        /// Always returns a table, even when the stream cannot be read. flag is stored as
        /// ExtractTemplate, and the two options are passed only to the loader.
        /// </summary>
        internal static TreeNodeTable DisconnectDomain(Stream stream, string firstName, string secondName, int index, bool flag, bool firstOption, bool secondOption)
        {
            TreeNodeTable table = new TreeNodeTable();
            // Any exception from OrderCommand is swallowed, which leaves EnablePath null instead
            // of failing the whole construction.
            try { table.EnablePath = MethodLoader.OrderCommand(stream, firstName, secondName, index, firstOption, secondOption); }
            catch { }
            table.ExtractTemplate = flag;
            return table;
        }
    }
}
