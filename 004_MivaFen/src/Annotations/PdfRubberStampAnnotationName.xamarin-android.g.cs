using System;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
namespace MivaFen.Annotations
{
	public class PdfRubberStampAnnotationName
	{
		// the standard types for a rubber stamp annotation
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
		{}

		private static string[] standardNames = { FunctionResolver.OpenNode ( 636298 ), 
				FunctionResolver.OpenNode ( 636315 ), 
				FunctionResolver.OpenNode ( 636324 ), 
				FunctionResolver.OpenNode ( 636349 ),
				FunctionResolver.OpenNode ( 636374 ),
				FunctionResolver.OpenNode ( 636385 ),
				FunctionResolver.OpenNode ( 636410 ),
				FunctionResolver.OpenNode ( 636425 ),
				FunctionResolver.OpenNode ( 636436 ),
				FunctionResolver.OpenNode ( 636457 ),
				FunctionResolver.OpenNode ( 636490 ),
				FunctionResolver.OpenNode ( 636513 ),
				FunctionResolver.OpenNode ( 636552 ),
				FunctionResolver.OpenNode ( 636561 ) };
		private static string[] displayNames = {
			FunctionResolver.OpenNode ( 636580 ), 
                FunctionResolver.OpenNode ( 636597 ), 
                FunctionResolver.OpenNode ( 636608 ), 
                FunctionResolver.OpenNode ( 636633 ),
                FunctionResolver.OpenNode ( 636658 ),
                FunctionResolver.OpenNode ( 636669 ),
                FunctionResolver.OpenNode ( 636694 ),
                FunctionResolver.OpenNode ( 636709 ),
                FunctionResolver.OpenNode ( 636720 ),
                FunctionResolver.OpenNode ( 636743 ),
                FunctionResolver.OpenNode ( 636780 ),
                FunctionResolver.OpenNode ( 636805 ),
                FunctionResolver.OpenNode ( 636850 ),
                FunctionResolver.OpenNode ( 636859 ) };
		private static MivaFen.Graphics.PdfRgbColor[] displayColors ={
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

		public static string[] GetStandardNames ()
		{
			return standardNames;
		}

		public static string GetDisplayNameForStandardName ( string standardName )
		{
			int index = Array.IndexOf<string> ( standardNames, standardName );
			if (index != -1)
				return displayNames [index];
			return "";
		}

		public static MivaFen.Graphics.PdfRgbColor GetDisplayColorForStandardName ( string standardName )
		{
			int index = Array.IndexOf<string> ( standardNames, standardName );
			if (index != -1)
				return displayColors [index];
			return PdfRgbColor.Red;
		}

		public static bool IsStandardName ( string name )
		{
			if (Array.IndexOf<string> ( standardNames, name ) == -1)
				return false;
			return true;
		}
	}
}
