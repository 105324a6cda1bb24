using System;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Identifies the predefined rubber stamp annotation names.
    /// </summary>
    public class PdfRubberStampAnnotationName
    {
        /// <summary>
        /// Approved.
        /// </summary>
        public const string Approved = "Approved";

        /// <summary>
        /// As is.
        /// </summary>
        public const string AsIs = "AsIs";

        /// <summary>
        /// Confidential.
        /// </summary>
        public const string Confidential = "Confidential";

        /// <summary>
        /// Departmental.
        /// </summary>
        public const string Departmental = "Departmental";

        /// <summary>
        /// Draft.
        /// </summary>
        public const string Draft = "Draft";

        /// <summary>
        /// Experimental.
        /// </summary>
        public const string Experimental = "Experimental";

        /// <summary>
        /// Expired.
        /// </summary>
        public const string Expired = "Expired";

        /// <summary>
        /// Final.
        /// </summary>
        public const string Final = "Final";

        /// <summary>
        /// For comment.
        /// </summary>
        public const string ForComment = "ForComment";

        /// <summary>
        /// For public release.
        /// </summary>
        public const string ForPublicRelease = "ForPublicRelease";



        /// <summary>
        /// Not approved.
        /// </summary>
        public const string NotApproved = "NotApproved";

        /// <summary>
        /// Not for public release.
        /// </summary>
        public const string NotForPublicRelease = "NotForPublicRelease";

        /// <summary>
        /// Sold.
        /// </summary>
        public const string Sold = "Sold";

        /// <summary>
        /// Top secret.
        /// </summary>
        public const string TopSecret = "TopSecret";


        /// <summary>
        /// The private constructor blocks instantiation, so the type serves only as a holder of
        /// constants and static lookups.
        /// </summary>
        PdfRubberStampAnnotationName()
        {
        }

        #region Standard properties
        /// <summary>
        /// The three arrays are parallel: the same index names a stamp, its display text and its
        /// colour, so add, remove or reorder entries in all three together.
        /// </summary>
        static string[] standardNames = { Approved, AsIs, Confidential, Departmental, Draft, Experimental, Expired, Final, ForComment, ForPublicRelease, NotApproved, NotForPublicRelease, Sold, TopSecret };
        
        /// <summary>
        /// Display text is upper case with spaces, for example "NotForPublicRelease" shows as "NOT
        /// FOR PUBLIC RELEASE".
        /// </summary>
        static string[] displayNames = { "APPROVED", "AS IS", "CONFIDENTIAL", "DEPARTMENTAL", "DRAFT", "EXPERIMENTAL", "EXPIRED", "FINAL", "FOR COMMENT", "FOR PUBLIC RELEASE", "NOT APPROVED", "NOT FOR PUBLIC RELEASE", "SOLD", "TOP SECRET" };

        /// <summary>
        /// Red marks restrictive or negative stamps, dark green approving ones, dark blue
        /// informational ones.
        /// </summary>
        static PdfRgbColor[] displayColors =
        {

                PdfRgbColor.DarkGreen, //Approved 
                PdfRgbColor.DarkBlue, //AsIs 
                PdfRgbColor.Red, //Confidential 
                PdfRgbColor.DarkBlue, //Departmental 
                PdfRgbColor.DarkBlue, //Draft 
                PdfRgbColor.DarkBlue, //Experimental 
                PdfRgbColor.Red, //Expired 
                PdfRgbColor.DarkGreen, //Final 
                PdfRgbColor.DarkBlue, //ForComment 
                PdfRgbColor.DarkGreen, //ForPublicRelease 
                PdfRgbColor.Red, //NotApproved 
                PdfRgbColor.Red, //NotForPublicRelease 
                PdfRgbColor.DarkGreen, //Sold 
                PdfRgbColor.Red, //TopSecret 

        };

        /// <summary>
        /// Gets the set supported standard names.
        /// </summary>
        public static string[] GetStandardNames()
        {
            // Returns the internal array itself, so a caller that writes into it changes the
            // lookups for every later call.
            return standardNames;
        }

        /// <summary>
        /// Gets the name that should be displayed for the specified name.
        /// </summary>
        /// <param name="standardName">Standard name.</param>
        public static string GetDisplayNameForStandardName(string standardName)
        {
            // Matching is exact and case-sensitive, so "approved" is not found and gets the
            // fallback below.
            int index = Array.IndexOf(standardNames, standardName); 
            if(index != -1)
            {
                return displayNames[index];
            }
            // An unknown name gives an empty string rather than null, so callers can use the
            // result without a null check.
            return "";
        }

        /// <summary>
        /// Gets the color that should be displayed for the specified standard name.
        /// </summary>
        /// <param name="standardName">Standard name.</param>
        public static PdfRgbColor GetDisplayColorForStandardName(string standardName)
        {
            int index = Array.IndexOf(standardNames, standardName);
            if (index != -1)
            {
                return displayColors[index];
            }
            // An unknown or custom stamp name falls back to red instead of failing.
            return PdfRgbColor.Red;

        }

        /// <summary>
        /// Returns whether specified name is predefined rubber stamp  annotation name.
        /// </summary>
        /// <param name="name">Name to check.</param>
        public static bool IsStandardName(string name)
        {
            // Null or differently cased names give false.
            return Array.IndexOf(standardNames, name) != -1;
        }
        #endregion
    }
}
