using System;

namespace MivaFen.Content
{
	/// <summary>
	/// Flags to control how to search text.
	/// </summary>
	[Flags]
	public enum PdfTextSearchOptions
	{
		/// <summary>
		/// No option specified. Performs a case-insensitive accent-sensitive search.
		/// </summary>
		CaseInsensitiveSearch = 0,
		/// <summary>
		/// Search is case sensitive.
		/// </summary>
		CaseSensitiveSearch = 1,
		/// <summary>
		/// Search is accent insensitive.
		/// </summary>
		AccentInsensitiveSearch = 2,
		/// <summary>
		/// Search is accent sensitive.
		/// </summary>
		AccentSensitiveSearch = 4,
		/// <summary>
		/// Match whole words.
		/// </summary>
		WholeWordSearch = 8,
		/// <summary>
		/// String is actually regular expression pattern.
		/// </summary>
		RegExSearch = 16,
		/// <summary>
		/// Do not take into account new lines when searching.
        /// That means that \W or /s characters in Regular Expression pattern will match new lines as well.
        /// The "^" and "$" characters in Regular Expression pattern will match beginning and end of text block content rather than beginning and end of a line.
		/// </summary>
		IgnoreNewLineSpace = 32
	}
}
