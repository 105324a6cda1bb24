/*
 * Holds the attributes dictionary of a DeviceN space; the default constructor starts with an empty
 * container.
 */
namespace MivaFen.Graphics
{
	using MivaFen.Core.Cos;

	public class PdfDeviceNAttributes
	{
		private PdfCosDictionary _cosAttributes;

		internal PdfDeviceNAttributes(PdfCosDictionary versionID)
		{
			_cosAttributes = versionID;
		}

		public PdfDeviceNAttributes() : this(new PdfCosDictionaryContainer())
		{
		}

		internal PdfCosDictionary UnregisterClient
		{
			get { return _cosAttributes; }
			set { _cosAttributes = value; }
		}
	}
}
