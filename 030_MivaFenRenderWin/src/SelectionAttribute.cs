/*
 * Pairs a WindowTree built from a stream with several flags, a point array, bounding boxes and an
 * int array, all exposed through plain properties. GenerateDeployment is the factory: it tries to
 * build the WindowTree and records the ClearStub flag. ViewVector returns transformed copies of
 * the stored points.
 */
using MivaFen.GlobalProfilerOptions;
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering.Core;
using System.IO;

namespace MivaFen.Render.Win
{
    internal class SelectionAttribute
    {
        private WindowTree fontProgram;
        private bool wrapperInitialized;
        private bool fontCollection;
        private bool handlerDisposed;
        private double[] points;
        private bool uriLength;
        private BoundingBox[] boundingBoxes;
        private int[] dataInitialized;
        /// <summary>
        /// All fields keep their defaults here: the WindowTree and the arrays are null, and every
        /// flag is false.
        /// </summary>
        public SelectionAttribute()
        {
        }
        internal WindowTree BuildSelection
        {
            get
            {
                return fontProgram;
            }

            set
            {
                fontProgram = value;
            }
        }
        internal bool QuoteRegistry
        {
            get
            {
                return wrapperInitialized;
            }

            set
            {
                wrapperInitialized = value;
            }
        }
        internal bool UncheckConfig
        {
            get
            {
                return fontCollection;
            }

            set
            {
                fontCollection = value;
            }
        }
        internal bool TestEditor
        {
            get
            {
                return handlerDisposed;
            }

            set
            {
                handlerDisposed = value;
            }
        }
        internal double[] BatchBuildWindow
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
        internal bool ClearStub
        {
            get
            {
                return uriLength;
            }

            set
            {
                uriLength = value;
            }
        }
        internal BoundingBox[] InsertDisk
        {
            get
            {
                return boundingBoxes;
            }

            set
            {
                boundingBoxes = value;
            }
        }
        internal int[] ListMethod
        {
            get
            {
                return dataInitialized;
            }

            set
            {
                dataInitialized = value;
            }
        }
        /// <summary>
        /// The index and the incoming result array are not used. The stored points are cloned so
        /// the transform leaves BatchBuildWindow unchanged, and the fresh copy is returned.
        /// BatchBuildWindow must be set first, or the Clone call throws.
        /// </summary>
        internal double[] ViewVector(int index, PdfMatrix matrix, double[] result)
        {
            result = (double[])points.Clone();
            matrix.TransformPoints(result);
            return result;
        }
        /// <summary>
        /// Any exception while building the WindowTree is caught and dropped. The returned object
        /// then has a null BuildSelection, which TemplateEventArgs.RegisterComponent treats as
        /// having no WindowTree. ClearStub is set in either case.
        /// </summary>
        internal static SelectionAttribute GenerateDeployment(Stream stream, string firstName, string secondName, int fontIndex, bool clearStub, bool firstOption, bool secondOption)
        {
            SelectionAttribute attribute = new SelectionAttribute();
            try
            {
                attribute.BuildSelection = WindowTree.OrderSymbol(stream, firstName, secondName, fontIndex, firstOption, secondOption);
            }
            catch
            {
            }
            attribute.ClearStub = clearStub;
            return attribute;
        }
    }
}
