/*
 * Holds the predefined rubber stamp names as string constants and checks whether a given name is
 * one of them. PdfRubberStampAnnotation uses that check to decide whether it may rebuild a stamp's
 * appearance or must keep the one already present.
 */
namespace MivaFen.Annotations
{
	/// <summary>
	/// Each value is written after a "/" into the annotation's /Name entry; none contains a space,
	/// and each is matched exactly as written.
	/// </summary>
	public class PdfRubberStampAnnotationName
	{
		// approved
		public const string Approved = "Approved"; // predefined

		// as is
		public const string AsIs = "AsIs"; // predefined

		// confidential
		public const string Confidential = "Confidential"; // predefined

		// departmental
		public const string Departmental = "Departmental"; // predefined

		// draft
		public const string Draft = "Draft"; // predefined

		// experimental
		public const string Experimental = "Experimental"; // predefined

		// expired
		public const string Expired = "Expired"; // predefined

		// final
		public const string Final = "Final"; // predefined

		// for comment
		public const string ForComment = "ForComment"; // predefined

		// public release
		public const string ForPublicRelease = "ForPublicRelease"; // predefined

		// not approved
		public const string NotApproved = "NotApproved"; // predefined

		// not for public release
		public const string NotForPublicRelease = "NotForPublicRelease"; // predefined

		// sold
		public const string Sold = "Sold"; // predefined

		// top secret
		public const string TopSecret = "TopSecret"; // predefined

		/// <summary>
		/// The private constructor leaves only the constants and the static check usable.
		/// </summary>
		private PdfRubberStampAnnotationName()
		{
			// no instance of the type should be created.
		}

		/// <summary>
		/// The argument is compared with each of the 14 constants in turn using case-sensitive
		/// ordinal equality, and once one matches the remaining comparisons are skipped. "draft" or
		/// "Draft " is not standard, and null returns false.
		/// </summary>
		public static bool IsStandardName(string syncObjectToken)
		{
			bool isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Approved;

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.AsIs;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Confidential;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Departmental;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Draft;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Experimental;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Expired;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Final;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.ForComment;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.ForPublicRelease;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.NotApproved;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.NotForPublicRelease;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.Sold;
			}

			if (isStandardStampName == false)
			{
				isStandardStampName = syncObjectToken == PdfRubberStampAnnotationName.TopSecret;
			}

			// A false result makes the stamp annotation treat the name as custom and leave its
			// appearance untouched when opacity or the rectangle change.
			return isStandardStampName;
		}
	}
}
