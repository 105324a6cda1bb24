using System;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents predefined annotation icons for the rubber stamp annotation.
	/// </summary>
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

		private PdfRubberStampAnnotationName()
		{ }

		/// <summary>
		/// The three arrays are parallel: entry i of the display names and colours belongs to entry
		/// i here, so a name must be added, removed or reordered in all three at once.
		/// </summary>
		private readonly static string[] _standardNames = new string[] { Approved, AsIs, Confidential, Departmental, Draft, Experimental, Expired, Final, ForComment, ForPublicRelease, NotApproved, NotForPublicRelease, Sold, TopSecret };
		private readonly static string[] _displayNames = new string[] { "APPROVED", "AS IS", "CONFIDENTIAL", "DEPARTMENTAL", "DRAFT", "EXPERIMENTAL", "EXPIRED", "FINAL", "FOR COMMENT", "FOR PUBLIC RELEASE", "NOT APPROVED", "NOT FOR PUBLIC RELEASE", "SOLD", "TOP SECRET" };
		private readonly static PdfRgbColor[] _displayColors = new PdfRgbColor[] { PdfRgbColor.DarkGreen, PdfRgbColor.DarkBlue, PdfRgbColor.Red, PdfRgbColor.DarkBlue, PdfRgbColor.DarkBlue, PdfRgbColor.DarkBlue, PdfRgbColor.Red, PdfRgbColor.DarkGreen, PdfRgbColor.DarkBlue, PdfRgbColor.DarkGreen, PdfRgbColor.Red, PdfRgbColor.Red, PdfRgbColor.DarkGreen, PdfRgbColor.Red };

		/// <summary>
		/// Gets standard rubber stamp annotation name.
		/// </summary>
		/// <returns>Returns an array of strings representing standard rubber stamp annotation names.</returns>
		public static string[] GetStandardNames()
		{
			// This hands out a copy of the shared static array, so a caller that writes into it
			// does not change the names every later lookup sees.
			return (string[])_standardNames.Clone();
		}

		/// <summary>
		/// Gets display name for standard rubber stamp annotation name.
		/// </summary>
		/// <param name="standardName">Standard rubber stamp annotation name to get display name for.</param>
		/// <returns>Returns the display name associated with specified standard rubber stamp annotation name.</returns>
		public static string GetDisplayNameForStandardName(string standardName)
		{
			// Matching is ordinal and case-sensitive, so "approved" is not found; a null name is
			// also simply not found.
			var index = Array.IndexOf(_standardNames, standardName);

			if (index != -1)
			{
				return _displayNames[index];
			}

			// Any name outside the standard list, including null, yields an empty display name
			// rather than an exception.
			return String.Empty;
		}

		/// <summary>
		/// Gets standard display color for standard rubber stamp annotation name.
		/// </summary>
		/// <param name="standardName">Standard rubber stamp annotation name to get display color for.</param>
		/// <returns>Returns the standard display color associated with specified standard rubber stamp annotation name.</returns>
		public static PdfRgbColor GetDisplayColorForStandardName(string standardName)
		{
			var index = Array.IndexOf(_standardNames, standardName);

			if (index != -1)
			{
				return _displayColors[index];
			}

			// Names outside the standard list fall back to red, the same colour used for stamps
			// such as Confidential.
			return PdfRgbColor.Red;
		}

		/// <summary>
		/// Determines whether the specified name is a standard rubber stamp annotation name.
		/// </summary>
		/// <param name="name">The name to check.</param>
		/// <returns>True if the specified name is a standard rubber stamp annotation name; otherwise, False.</returns>
		public static bool IsStandardName(string name)
		{
			// Uses the same exact, case-sensitive match as the lookups, so a name that passes here
			// always has a display name and colour.
			return !(Array.IndexOf(_standardNames, name) == -1);
		}
	}
}
