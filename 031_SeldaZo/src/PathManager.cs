/*
 * Bundles a RegistryHelper read from a stream with several flags, a coordinate array, bounding
 * boxes and an int array, each exposed unchanged through a get/set property. The static factory
 * RemovePlugin creates the instance, tries to load the RegistryHelper and stores the reduce flag.
 * Callers then fill the arrays through the properties. ExitServer reads the stored coordinate
 * array, so JoinDialog must be set before it is called.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using MediaColor = System.Windows.Media.Color;
using MediaColors = System.Windows.Media.Colors;
using MediaPoint = System.Windows.Point;
using MediaRect = System.Windows.Rect;
using MediaVector = System.Windows.Vector;
using MediaMatrix = System.Windows.Media.Matrix;
using PdfColor = MivaFen.Graphics.PdfColor;
using PdfMatrix = MivaFen.Graphics.PdfMatrix;
using PdfPoint = MivaFen.Graphics.PdfPoint;
using PdfRect = MivaFen.Graphics.PdfRect;
using BoundingBox = MivaFen.Rendering.Core.BoundingBox;

namespace SeldaZo
{
    internal class PathManager
    {
        #region Fields

        /// <summary>
        /// Null until RemovePlugin loads it successfully or the IncreasePackage setter assigns it.
        /// </summary>
        private RegistryHelper m_ownerModel;
        private bool m_hlrWorker;

        private bool s_renderCoordinator;
        private bool ms_emitter;

        /// <summary>
        /// Flat coordinate array read by ExitServer, which transforms a copy and never writes back
        /// to this field.
        /// </summary>
        private double[] ms_Assets;
        private bool ms_pump;
        private BoundingBox[] ms_subMenu;

        private int[] ms_arrived;

        #endregion Fields

        #region Constructors

        public PathManager() { }

        #endregion Constructors

        #region  Properties

        internal RegistryHelper IncreasePackage
        {
            get
            {
                return m_ownerModel;
            }
            set
            {
                m_ownerModel = value;
            }
        }

        internal bool SplitAspect
        {
            get
            {
                return m_hlrWorker;
            }
            set
            {
                m_hlrWorker = value;
            }
        }

        internal bool SaveOutline
        {
            get
            {
                return s_renderCoordinator;
            }
            set
            {
                s_renderCoordinator = value;
            }
        }

        internal bool UncheckBookmark
        {
            get
            {
                return ms_emitter;
            }
            set
            {
                ms_emitter = value;
            }
        }

        internal double[] JoinDialog
        {
            get
            {
                return ms_Assets;
            }
            set
            {
                ms_Assets = value;
            }
        }

        internal bool ReduceServer
        {
            get
            {
                return ms_pump;
            }
            set
            {
                ms_pump = value;
            }
        }

        internal BoundingBox[] AddSolution
        {
            get
            {
                return ms_subMenu;
            }
            set
            {
                ms_subMenu = value;
            }
        }

        internal int[] DisposeMemory
        {
            get
            {
                return ms_arrived;
            }
            set
            {
                ms_arrived = value;
            }
        }

        /// <summary>
        /// Clones JoinDialog and passes the clone to matrix.TransformPoints, so the stored array
        /// itself is never handed to the matrix. The incoming points array is replaced by the clone
        /// and index is not read. A null JoinDialog makes Clone throw NullReferenceException.
        /// </summary>
        internal double[] ExitServer(int index, PdfMatrix matrix, double[] points)
        {
            points = (double[])ms_Assets.Clone();
            matrix.TransformPoints(points);

            return points;
        }

        #endregion  Properties

        #region

        /// <summary>
        /// Forwards the stream, both names, number and both options to
        /// RegistryHelper.IncreaseDirectory. The reduce flag is not forwarded and is only stored in
        /// ReduceServer.
        /// </summary>
        internal static PathManager RemovePlugin(
            Stream input,
            string firstName,
            string secondName,
            int number,
            bool reduce,
            bool firstOption,
            bool secondOption)
        {
            PathManager diagram = new PathManager();

            // Any exception from loading is swallowed. The caller still gets an instance, but
            // IncreasePackage stays null, so check it before use.
            try
            {
                diagram.IncreasePackage = RegistryHelper.IncreaseDirectory(input, firstName, secondName, number, firstOption, secondOption);
            }
            catch (Exception)
            { }
            // Set after the try block so the flag is kept even when loading failed.
            diagram.ReduceServer = reduce;

            return diagram;
        }
        #endregion
    }
}
