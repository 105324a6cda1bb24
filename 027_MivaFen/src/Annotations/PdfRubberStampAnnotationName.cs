using System;
using MivaFen.Core;

using MivaFen.Primitives;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Image;


using MivaFen.Actions;
using MivaFen.Optional.Content;
using MivaFen.Annotations;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Provides definition of standard PDF rubber stamp annotation names.
    /// </summary>
    public class PdfRubberStampAnnotationName
    {
        /// <summary>
        /// Approved
        /// </summary>
        public const string Approved = "Approved";

        /// <summary>
        /// As Is
        /// </summary>
        public const string AsIs = "AsIs";

        /// <summary>
        /// Confidential
        /// </summary>
        public const string Confidential = "Confidential";

        /// <summary>
        /// Departmental
        /// </summary>
        public const string Departmental = "Departmental";

        /// <summary>
        /// Draft
        /// </summary>
        public const string Draft = "Draft";

        /// <summary>
        /// Experimental
        /// </summary>
        public const string Experimental = "Experimental";

        /// <summary>
        /// Expired
        /// </summary>
        public const string Expired = "Expired";

        /// <summary>
        /// Final
        /// </summary>
        public const string Final = "Final";

        /// <summary>
        /// For Comment
        /// </summary>
        public const string ForComment = "ForComment";

        /// <summary>
        /// For Public Release
        /// </summary>
        public const string ForPublicRelease = "ForPublicRelease";

        /// <summary>
        /// Not Approved
        /// </summary>
        public const string NotApproved = "NotApproved";

        /// <summary>
        /// Not For Public Release
        /// </summary>
        public const string NotForPublicRelease = "NotForPublicRelease";

        /// <summary>
        /// Sold
        /// </summary>
        public const string Sold = "Sold";

        /// <summary>
        /// Top Secret
        /// </summary>
        public const string TopSecret = "TopSecret";

        private PdfRubberStampAnnotationName() { }

        private static string[] standardNames = new string[] { Approved, AsIs, Confidential, Departmental, Draft, Experimental, Expired, Final, ForComment, ForPublicRelease, NotApproved, NotForPublicRelease, Sold, TopSecret };
        /// <summary>
        /// The three arrays are parallel, so index i of standardNames, displayNames and colors must
        /// describe the same stamp. Adding, removing or reordering an entry in one without the
        /// others silently pairs a name with the wrong display text or colour.
        /// </summary>
        private static string[] displayNames = new string[] { LocalizedMessageKey.PdfRubberStampAnnotationApproved, LocalizedMessageKey.PdfRubberStampAnnotationAsIs, LocalizedMessageKey.PdfRubberStampAnnotationConfidential, LocalizedMessageKey.PdfRubberStampAnnotationDepartmental, LocalizedMessageKey.PdfRubberStampAnnotationDraft, LocalizedMessageKey.PdfRubberStampAnnotationExperimental, LocalizedMessageKey.PdfRubberStampAnnotationExpired, LocalizedMessageKey.PdfRubberStampAnnotationFinal, LocalizedMessageKey.PdfRubberStampAnnotationForComment, LocalizedMessageKey.PdfRubberStampAnnotationForPublicRelease, LocalizedMessageKey.PdfRubberStampAnnotationNotApproved, LocalizedMessageKey.PdfRubberStampAnnotationNotForPublicRelease, LocalizedMessageKey.PdfRubberStampAnnotationSold, LocalizedMessageKey.PdfRubberStampAnnotationTopSecret };
        private static PdfRgbColor[] colors = new PdfRgbColor[] { PdfRgbColor.DarkGreen, PdfRgbColor.DarkBlue, PdfRgbColor.Red, PdfRgbColor.DarkBlue, PdfRgbColor.DarkBlue, PdfRgbColor.DarkBlue, PdfRgbColor.Red, PdfRgbColor.DarkGreen, PdfRgbColor.DarkBlue, PdfRgbColor.DarkGreen, PdfRgbColor.Red, PdfRgbColor.Red, PdfRgbColor.DarkGreen, PdfRgbColor.Red };

        /// <summary>
        /// Gets all standard names.
        /// </summary>
        /// <returns>An array of standard names.</returns>
        public static string[] GetStandardNames()
        {
            // The shared static array itself is returned, so a caller that writes into it changes
            // the names seen by every later lookup in this class.
            return standardNames;
        }

        /// <summary>
        /// Gets the display name for the specified standard annotation name.
        /// </summary>
        /// <param name="standardName">Standard name to get display name for.</param>
        /// <returns>The display name, or an empty string if <paramref name="standardName"/> is not a standard annotation name.</returns>
        public static string GetDisplayNameForStandardName(string standardName)
        {
            // Array.IndexOf uses ordinal, case-sensitive string equality, so "approved" is not
            // found; a null argument simply gives -1 rather than throwing.
            int index = Array.IndexOf(standardNames, standardName);

            if (index != -1)
            {
                // Returns the LocalizedMessageKey value stored at the matching position, for
                // example index 2 for "Confidential".
                return displayNames[index];
            }

            // An unknown or null name yields an empty string rather than null, so callers can test
            // the result for emptiness without a null check.
            return "";
        }

        /// <summary>
        /// Gets the display color for the specified standard annotation name.
        /// </summary>
        /// <param name="standardName">Standard name to get display color for.</param>
        /// <returns>The display color.</returns>
        public static PdfRgbColor GetDisplayColorForStandardName(string standardName)
        {
            // Relies on the colors array having at least as many entries as standardNames; a
            // shorter array would throw IndexOutOfRangeException for the last names.
            int index = Array.IndexOf(standardNames, standardName);

            if (index != -1)
            {
                return colors[index];
            }

            // An unknown or null name falls back to red, the same colour used for several standard
            // names, so the result alone cannot tell a standard name from a non-standard one.
            return PdfRgbColor.Red;
        }
        /// <summary>
        /// Checks whether the specified name is a standard rubber stamp annotation name.
        /// </summary>
        /// <param name="name">Name to check.</param>
        /// <returns><b>true</b> if <paramref name="name"/> is a standard annotation name, otherwise <b>false</b>.</returns>
        public static bool IsStandardName(string name)
        {
            // Shares the matching rules of the lookups above, so any name accepted here is
            // guaranteed a display name and colour from its own position.
            return (Array.IndexOf(standardNames, name) != -1);
        }
    }
}
