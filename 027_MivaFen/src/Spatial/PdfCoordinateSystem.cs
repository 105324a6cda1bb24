/*
 * Wraps a COS dictionary describing a coordinate system and exposes an EPSG number and a
 * well-known-text string that read and write entries of that dictionary directly. The static
 * CloneDirectory factory checks a parsed dictionary's Type name and wraps it in the geographic or
 * projected subclass, so parsed and newly built systems share one representation.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Spatial
{
    public abstract class PdfCoordinateSystem
    {
        protected PdfCosDictionary cosCoodinateSystem;
        public PdfCoordinateSystem() {
            cosCoodinateSystem = new PdfCosDictionary();
        }

        /// <summary>
        /// Returns the dictionary by reference, so a measure that stores it sees later property
        /// changes made through this object.
        /// </summary>
        internal PdfCosDictionary BatchBuildTeltanex {
            get { return cosCoodinateSystem; }
        }

        public int EPSG {
            get { return cosCoodinateSystem.ChangeConnection(ClientSettings.CloneDirectory(23656), 0); }
            set { cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber(value); }
        }

        public string WellKnownText {
            get { return cosCoodinateSystem.ViewCommand(ClientSettings.CloneDirectory(23667), null); }
            // Null assigns null to the WKT entry; any other string replaces the entry with a new
            // string object.
            set {
                if (value != null) cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
                else cosCoodinateSystem[PdfNames.WKT] = null;
            }
        }

        /// <summary>
        /// Returns null when Type is missing, is not a name, or matches neither looked-up string;
        /// the geographic subclass keeps the given dictionary itself.
        /// </summary>
        internal static PdfCoordinateSystem CloneDirectory(PdfCosDictionary dictionary) {
            PdfCoordinateSystem system = null;
            PdfCosName name = dictionary[PdfNames.Type] as PdfCosName;
            if (name != null) {
                if (name.Value == ClientSettings.CloneDirectory(23676)) {
                    system = new PdfGeographicCoordinateSystem(dictionary);
                }
                else if (name.Value == ClientSettings.CloneDirectory(23691)) {
                    system = new PdfProjectedCoordinateSystem(dictionary);
                }
            }
            return system;
        }
    }

    public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
    {

        public PdfGeographicCoordinateSystem() {
            cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
        }

        /// <summary>
        /// The base constructor first builds an empty dictionary that is then replaced here, so no
        /// Type is added to the parsed one.
        /// </summary>
        internal PdfGeographicCoordinateSystem(PdfCosDictionary dictionary) {
            cosCoodinateSystem = dictionary;
        }
    }
}
