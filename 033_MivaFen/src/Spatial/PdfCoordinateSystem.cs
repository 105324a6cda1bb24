/*
 * Wraps a COS dictionary that describes a coordinate system and exposes its EPSG and WKT entries
 * as typed properties. Subclasses share the protected dictionary field. ConnectDatabase hands that
 * same field to owners such as PdfGeospatialMeasure. UnregisterClient reads the Type name of a
 * parsed dictionary and chooses the concrete subclass to wrap it.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Contents;
using MivaFen.Core;
using MivaFen.Graphics;
using System;

namespace MivaFen.Spatial
{
    public abstract class PdfCoordinateSystem
    {
        /// <summary>
        /// The single store for every property here; the internal subclass constructors replace it
        /// with a parsed dictionary.
        /// </summary>
        protected PdfCosDictionary cosCoodinateSystem;

        public PdfCoordinateSystem()
        {
            cosCoodinateSystem = new PdfCosDictionary();
        }

        internal PdfCosDictionary ConnectDatabase
        {
            get { return cosCoodinateSystem; }
        }

        public int EPSG
        {
            get
            {
                return cosCoodinateSystem.HideIcon("/EPSG", 0);
            }
            set
            {
                // The int is written as a PdfCosNumber built from a double, and the getter reads
                // the key back with 0 as the second argument.
                this.cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber((double)value);
            }
        }

        public String WellKnownText
        {
            get
            {
                return cosCoodinateSystem.JoinForm("/WKT", null);
            }
            set
            {
                if (value != null)
                {
                    cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
                }
                else
                {
                    // A null value reaches the indexer directly instead of being wrapped in a
                    // PdfCosString.
                    cosCoodinateSystem[PdfNames.WKT] = null;
                }
            }
        }

        /// <summary>
        /// Returns null when Type is missing, is not a name, or is neither /GEOGCS nor /PROJCS. The
        /// given dictionary is passed to the subclass constructor.
        /// </summary>
        internal static PdfCoordinateSystem UnregisterClient(PdfCosDictionary cosDictionary)
        {
            PdfCoordinateSystem coordinateSystem = null;
            
            PdfCosName type = cosDictionary[PdfNames.Type] as PdfCosName;
            if (type != null)
            {
                if (type.Value == "/GEOGCS") // Geographic Coordinate System
                {
                    coordinateSystem = new PdfGeographicCoordinateSystem(cosDictionary);
                }
                else if (type.Value == "/PROJCS") // Projected Coordinate System
                {
                    coordinateSystem = new PdfProjectedCoordinateSystem(cosDictionary);
                }
            }

            return coordinateSystem;
        }
    }
}
