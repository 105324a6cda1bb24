/*
 * Holds the state of one clipping attribute: a DirectorySite built from a stream, several boolean
 * flags, a coordinate array and two arrays of bounds and integers. TestTeltanex creates an
 * instance, builds its DirectorySite from the source stream and stores externalId as HideStub.
 * ProcessConnection reads SelectPane, so that array must be assigned through its property first.
 * The other fields are only stored and returned by their properties.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Provides clipping attribute for the ClippingPanel.
    /// </summary>
    internal class DatabaseAttribute
    {
        #region Private Fields
        DirectorySite _OpenDialog;
        bool _RemoveDrive;
        bool _ReplaceTeltanex;        
        bool _DeployAspect;
        /// <summary>
        /// Flat array of path coordinates that ProcessConnection copies and transforms; it stays
        /// null until SelectPane is set.
        /// </summary>
        double[] _SelectPane;

        bool _HideStub;

        #region Independent System.Windows.Shapes.Path fields

        BoundingBox[] _LoadMenuItem;
        int[] _ToggleVector;
        
        #endregion

        #endregion

        #region MivaFen Add-Ons


        /// <summary>
        ///  Transforms points.
        /// </summary>
        /// <param name="p">Path point index.</param>
        /// <param name="transform">Transform matrix.</param>
        /// <param name="points">Buffer that is replaced by a copy of the path points before they are transformed.</param>
        /// <returns>The transformed copy of the path points.</returns>
        internal double[] ProcessConnection(int p, PdfMatrix transform, double[] points)
        {
            // Cloning leaves the stored _SelectPane untouched, so repeated calls each start from
            // the original points; a null _SelectPane throws NullReferenceException here.
            points = (double[])_SelectPane.Clone();
            transform.TransformPoints(points);

            return points;
        }

        /// <summary>
        /// Creates <see cref="DatabaseAttribute"/> from source data.
        /// </summary>
        internal static DatabaseAttribute TestTeltanex(Stream sourceStream, string histogramId, string projectionKey, int boundsEPSG,
            bool externalId, bool spatialReference, bool interior)
        {
            DatabaseAttribute attribute = new DatabaseAttribute();

            // Any exception from GenerateBuilder is caught and ignored, so the attribute is still
            // returned, with OpenDialog left null; callers have to check for that.
            try
            {
                attribute._OpenDialog = DirectorySite.GenerateBuilder(sourceStream, histogramId, projectionKey, boundsEPSG, spatialReference, interior);
            }
            catch
            {
            }

            // externalId is stored whether or not the build succeeded; RemoveDrive,
            // ReplaceTeltanex and DeployAspect keep their default of false.
            attribute._HideStub = externalId;

            return attribute;
        }

        internal DirectorySite OpenDialog
        {
            get { return _OpenDialog; }
            set { _OpenDialog = value; }
        }

        internal bool RemoveDrive
        {
            get { return _RemoveDrive; }
            set { _RemoveDrive = value; }
        }

        internal bool ReplaceTeltanex
        {
            get { return _ReplaceTeltanex; }
            set { _ReplaceTeltanex = value; }
        }

        internal bool DeployAspect
        {
            get { return _DeployAspect; }
            set { _DeployAspect = value; }
        }

        /// <summary>
        /// The setter keeps the caller's array reference rather than a copy, so later changes to
        /// that array show up in ProcessConnection results.
        /// </summary>
        internal double[] SelectPane
        {
            get { return _SelectPane; }
            set { _SelectPane = value; }
        }

        internal bool HideStub
        {
            get { return _HideStub; }
            set { _HideStub = value; }
        }

        
        #region Independent System.Windows.Shapes.Path Properties

        internal BoundingBox[] LoadMenuItem
        {
            get { return _LoadMenuItem; }
            set { _LoadMenuItem = value; }
        }

        internal int[] ToggleVector
        {
            get { return _ToggleVector; }
            set { _ToggleVector = value; }
        }

        #endregion
        #endregion
    }
}
