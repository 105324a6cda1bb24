using System;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Defines standard PDF rubber stamp annotation names.
	/// </summary>
	public class PdfRubberStampAnnotationName
	{
		#region Constructors

		/// <summary>
		/// The private constructor stops instances from being created, so the class is only used
		/// through its constants and static methods.
		/// </summary>
		private PdfRubberStampAnnotationName()
		{
		}

		#endregion

		#region Fields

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

		#endregion

		#region Private fields

		/// <summary>
		/// The names, displayNames and displayColors arrays are parallel: an entry at one index in
		/// each belongs to the same stamp, so any addition or reordering must be made in all three
		/// at once.
		/// </summary>
		private static string[] names = new string[] {
			Approved,
			AsIs,
			Confidential,
			Departmental,
			Draft,
			Experimental,
			Expired,
			Final,
			ForComment,
			ForPublicRelease,
			NotApproved,
			NotForPublicRelease,
			Sold,
			TopSecret,
		};

		/// <summary>
		/// These are the standard names with spaces inserted, for example "NotForPublicRelease"
		/// becomes "Not For Public Release".
		/// </summary>
		private static string[] displayNames = new string[] {
			"Approved",
			"As Is",
			"Confidential",
			"Departmental",
			"Draft",
			"Experimental",
			"Expired",
			"Final",
			"For Comment",
			"For Public Release",
			"Not Approved",
			"Not For Public Release",
			"Sold",
			"Top Secret",
		};

		/// <summary>
		/// Each colour matches the name at the same index, for example index 2, Confidential, is
		/// Red and index 7, Final, is DarkGreen.
		/// </summary>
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

		#endregion

		#region Public static methods

		/// <summary>
		/// Gets array with all standard rubber stamp annotation names.
		/// </summary>
		/// <returns>array with all standard rubber stamp annotation names.</returns>
		public static string[] GetStandardNames()
		{
			// This returns the shared static array itself, so a caller that writes into it changes
			// the list seen by every later caller.
			return names;
		}

		/// <summary>
		/// Gets display name for a standard name.
		/// </summary>
		/// <param name="standardName">standard name.</param>
		/// <returns>display name.</returns>
		public static string GetDisplayNameForStandardName(string standardName)
		{
			// Array.IndexOf compares exactly and is case sensitive, so "approved" is not found; a
			// null name returns -1 and so gives the empty result.
			int index = Array.IndexOf(names, standardName);
			if (index != -1)
			{
				return displayNames[index];
			}

			// An unknown name yields an empty string rather than an exception.
			return "";
		}

		/// <summary>
		/// Gets display color for a standard name.
		/// </summary>
		/// <param name="standardName">standard name.</param>
		/// <returns>display color.</returns>
		public static PdfRgbColor GetDisplayColorForStandardName(string standardName)
		{
			int index = Array.IndexOf(names, standardName);
			if (index != -1)
			{
				return displayColors[index];
			}

			// An unknown name falls back to Red, the same colour used for the warning stamps.
			return PdfRgbColor.Red;
		}

		/// <summary>
		/// Gets a value indicating whether the name is standard name.
		/// </summary>
		/// <param name="name">name to check.</param>
		/// <returns>true if name is standard name; otherwise false.</returns>
		public static bool IsStandardName(string name)
		{
			// The match is exact and case sensitive, like the lookups above.
			return Array.IndexOf(names, name) != -1;
		}

		#endregion
	}
}
