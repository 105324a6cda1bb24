using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents standard PdfRubberStampAnnotation names.
	/// </summary>
	public class PdfRubberStampAnnotationName
	{
        /// <summary>
        /// Approved standard rubber stamp name.
        /// </summary>
        public const string Approved = "Approved";
        /// <summary>
        /// As is standard rubber name.
        /// </summary>
        public const string AsIs = "AsIs";
        /// <summary>
        /// Confidential standard rubber stamp name.
        /// </summary>
        public const string Confidential = "Confidential";
        /// <summary>
        /// Departmental standard rubber stamp name.
        /// </summary>
        public const string Departmental = "Departmental";
        /// <summary>
        /// Draft standard rubber stamp name.
        /// </summary>
        public const string Draft = "Draft";
        /// <summary>
        /// Experimental standard rubber stamp name.
        /// </summary>
        public const string Experimental = "Experimental";
        /// <summary>
        /// Expired standard rubber stamp name.
        /// </summary>
        public const string Expired = "Expired";
        /// <summary>
        /// Final standard rubber stamp name.
        /// </summary>
        public const string Final = "Final";
        /// <summary>
        /// For comment standard rubber stamp name.
        /// </summary>
        public const string ForComment = "ForComment";
        /// <summary>
        /// For public release standard rubber stamp name.
        /// </summary>
        public const string ForPublicRelease = "ForPublicRelease";
        /// <summary>
        /// Not approved standard rubber stamp name.
        /// </summary>
        public const string NotApproved = "NotApproved";
        /// <summary>
        /// Not for public release standard rubber stamp name.
        /// </summary>
        public const string NotForPublicRelease = "NotForPublicRelease";
        /// <summary>
        /// Sold standard rubber stamp name.
        /// </summary>
        public const string Sold = "Sold";
        /// <summary>
        /// Top secret standard rubber stamp name.
        /// </summary>
        public const string TopSecret = "TopSecret";

        /// <summary>
        /// Private constructor: the class only exposes constants and static lookups and is not
        /// meant to be instantiated.
        /// </summary>
        private PdfRubberStampAnnotationName()
        {
        }

		/// <summary>
		/// Returns all standard annotation names.
		/// </summary>
		/// <returns>Standard annotation names.</returns>
        public static string[] GetStandardNames()
        {
            // Returns the shared array itself, so a caller that writes into it changes the lookups
            // used by every method of this class.
            return _standardNames;
        }

		/// <summary>
		/// Returns display name for standard name.
		/// </summary>
		/// <param name="standardName">Annotation standard name.</param>
		/// <returns>Corresponding display name, otherwise empty string.</returns>
        public static string GetDisplayNameForStandardName(string standardName)
        {
            // Array.IndexOf compares with string equality, so matching is case-sensitive ("draft"
            // is not found) and a null name returns -1.
            int index = System.Array.IndexOf(_standardNames, standardName);

            if (index != -1)
            {
                return _standardDisplayNames[index];
            }
            else
            {
                // Unknown or null names yield an empty string rather than null, so callers can
                // display the result without a null check.
                return "";
            }
        }

		/// <summary>
		/// Returns display color for standard name.
		/// </summary>
        public static PdfRgbColor GetDisplayColorForStandardName(string standardName)
        {
            int index = System.Array.IndexOf(_standardNames, standardName);

            if (index != -1)
            {
                return _standardDisplayColors[index];
            }
            else
            {
                // Non-standard names fall back to Red, so the result is never null, and an unknown
                // stamp looks the same as Confidential or Expired.
                return PdfRgbColor.Red;
            }
        }

        /// <summary>
        /// Determines is passed name is standard rubber stamp name.
        /// </summary>
        public static bool IsStandardName(string name)
        {
            int index = System.Array.IndexOf(_standardNames, name);

            // Uses the same case-sensitive lookup as the display methods, so a name is standard
            // here exactly when those methods return table values.
            return index != -1; // Standard name - true.
        }

        static readonly string[] _standardNames = new string[] { Approved, AsIs, Confidential, Departmental, Draft,
            Experimental, Expired, Final, ForComment, ForPublicRelease, NotApproved, NotForPublicRelease,
            Sold, TopSecret };

        /// <summary>
        /// Entry i is the display text for _standardNames[i]; inserting or reordering here without
        /// the same change in the other two arrays mismatches labels.
        /// </summary>
        static readonly string[] _standardDisplayNames = new string[] { "Approved", "As Is", "Confidential", "Departmental", "Draft",
            "Experimental", "Expired", "Final", "For Comment", "For Public Release", "Not Approved",
            "Not For Public Release", "Sold", "Top Secret" };

        /// <summary>
        /// Parallel to _standardNames and _standardDisplayNames: entry i colours name i, so all
        /// three arrays must keep the same length and order. For example, index 2 is Confidential,
        /// "Confidential" and Red.
        /// </summary>
        static readonly PdfRgbColor[] _standardDisplayColors = new PdfRgbColor[] { PdfRgbColor.DarkGreen, PdfRgbColor.DarkBlue, PdfRgbColor.Red,
            PdfRgbColor.DarkBlue, PdfRgbColor.DarkBlue, PdfRgbColor.DarkBlue, PdfRgbColor.Red,
            PdfRgbColor.DarkGreen, PdfRgbColor.DarkBlue, PdfRgbColor.DarkGreen, PdfRgbColor.Red,
            PdfRgbColor.Red, PdfRgbColor.DarkGreen, PdfRgbColor.Red };
    }
}
