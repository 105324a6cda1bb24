/*
 * Maps the fourteen standard stamp names to display text and display colors through three parallel
 * arrays, so standardNames[i] pairs with displayNames[i] and displayColors[i]. Each lookup is a
 * case-sensitive linear search. Unknown names get an empty display name and red.
 */
namespace MivaFen.Annotations
{
    using System;
    using MivaFen.Graphics;

    public class PdfRubberStampAnnotationName
    {
        public const string Approved = "Approved";
        public const string AsIs = "AsIs";
        public const string Confidential = "Confidential";
        public const string Departmental = "Departmental";
        public const string Draft = "Draft";
        public const string Experimental = "Experimental";
        public const string Expired = "Expired";
        public const string Final = "Final";
        public const string ForComment = "ForComment";
        public const string ForPublicRelease = "ForPublicRelease";
        public const string NotApproved = "NotApproved";
        public const string NotForPublicRelease = "NotForPublicRelease";
        public const string Sold = "Sold";
        public const string TopSecret = "TopSecret";

        /// <summary>
        /// Only static members are used; the private constructor prevents instances.
        /// </summary>
        private PdfRubberStampAnnotationName()
        {
        }

        /// <summary>
        /// The order must match displayNames and displayColors, so a new name must be inserted at
        /// the same index in all three arrays.
        /// </summary>
        private static string[] standardNames = new string[]
        {
        "Approved",
        "AsIs",
        "Confidential",
        "Departmental",
        "Draft",
        "Experimental",
        "Expired",
        "Final",
        "ForComment",
        "ForPublicRelease",
        "NotApproved",
        "NotForPublicRelease",
        "Sold",
        "TopSecret"
        };

        private static string[] displayNames = new string[]
        {
        "APPROVED",
        "AS IS",
        "CONFIDENTIAL",
        "DEPARTMENTAL",
        "DRAFT",
        "EXPERIMENTAL",
        "EXPIRED",
        "FINAL",
        "FOR COMMENT",
        "FOR PUBLIC RELEASE",
        "NOT APPROVED",
        "NOT FOR PUBLIC RELEASE",
        "SOLD",
        "TOP SECRET"
        };

        private static PdfRgbColor[] displayColors = new PdfRgbColor[]
        {
          PdfRgbColor.DarkGreen,
          PdfRgbColor.DarkBlue,
          PdfRgbColor.Red,
          PdfRgbColor.DarkBlue,
          PdfRgbColor.DarkBlue,
          PdfRgbColor.DarkBlue,
          PdfRgbColor.Red,
          PdfRgbColor.DarkGreen,
          PdfRgbColor.DarkBlue,
          PdfRgbColor.DarkGreen,
          PdfRgbColor.Red,
          PdfRgbColor.Red,
          PdfRgbColor.DarkGreen,
          PdfRgbColor.Red
        };

        /// <summary>
        /// Returns the array itself, so a caller writing into it changes what IsStandardName and
        /// both lookups see.
        /// </summary>
        public static string[] GetStandardNames()
        {
            return standardNames;
        }

        /// <summary>
        /// For example "ForComment" is at index 8 and gives "FOR COMMENT", while "forcomment" is
        /// not found and gives an empty string.
        /// </summary>
        public static string GetDisplayNameForStandardName(string standardName)
        {
            int index = Array.IndexOf<string>(standardNames, standardName);
            if (index != -1)
            {
                return displayNames[index];
            }
            return "";
        }

        /// <summary>
        /// For example "Final" at index 7 maps to DarkGreen; names that are not found fall back to
        /// Red.
        /// </summary>
        public static PdfRgbColor GetDisplayColorForStandardName(string standardName)
        {
            int index = Array.IndexOf<string>(standardNames, standardName);
            if (index != -1)
            {
                return displayColors[index];
            }
            return PdfRgbColor.Red;
        }

        public static bool IsStandardName(string name)
        {
            // A null name returns false because the array holds no null element.
            return !(Array.IndexOf<string>(standardNames, name) == -1);
        }
    }
}
