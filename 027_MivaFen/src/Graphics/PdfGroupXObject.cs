/*
 * Wraps a group dictionary: either a new one typed Group, or one passed in and kept as is.
 * Register chooses the wrapper class from the dictionary's S entry.
 */
namespace MivaFen.Graphics
{
	using System;

	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfGroupXObject
	{
		protected PdfCosDictionary cosGroup;

		internal PdfGroupXObject()
		{
			cosGroup = new PdfCosDictionaryContainer();

			cosGroup[PdfNames.Type] = PdfNames.Group;
		}

		internal PdfGroupXObject(PdfCosDictionary syncObjectHandle)
		{
			cosGroup = syncObjectHandle;
		}

		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return cosGroup;
			}
		}

		internal static PdfGroupXObject Register(PdfCosDictionary syncObjectHandle)
		{
			PdfGroupXObject gXObject = null;

			// A missing S entry reads as the empty string. Only a match with the fixed name gives
			// a PdfTransparencyGroup.
			if (syncObjectHandle.GetKeyValueAsString(PdfNames.S, string.Empty) == Mono.ClientSettings.CloneDirectory(16409))
			{
				gXObject = new PdfTransparencyGroup(syncObjectHandle);
			}
			else
			{
				gXObject = new PdfGroupXObject(syncObjectHandle);
			}

			return gXObject;
		}
	}
}
