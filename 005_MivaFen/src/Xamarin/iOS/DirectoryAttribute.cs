/*
 * Reads one name record as six consecutive 16-bit fields: platform, encoding, language, name ID,
 * string length and string offset. These are exposed through get/set properties. PaneEventArgs
 * reads its record array through CopyTreeNode.
 */
namespace MivaFen.Xamarin.iOS
{
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class DirectoryAttribute : OtfTable
	{
		private ushort platformID;
		private ushort specificEncId;
		private ushort languageId;
		private ushort nameId;
		private ushort length;
		/// <summary>
		/// Relative to the name table's string storage, not to the stream start. PaneEventArgs adds
		/// the table position and stringOffset to it.
		/// </summary>
		private ushort offset;

		internal DirectoryAttribute()		
			: base()
		{
		}

		internal ushort ClearNode
		{
			get { return platformID; }
			set { platformID = value; }
		}

		internal ushort UpdateToolbox
		{
			get { return specificEncId; }
			set { specificEncId = value; }
		}

		internal ushort TestConnection
		{
			get { return languageId; }
			set { languageId = value; }
		}

		internal ushort SaveActivator
		{
			get { return nameId; }
			set { nameId = value; }
		}

		internal ushort PublishStore
		{
			get { return length; }
			set { length = value; }
		}

		internal ushort ListDisk
		{
			get { return offset; }
			set { offset = value; }
		}

		internal static DirectoryAttribute CopyTreeNode(Stream stream, int recordLength)
		{
			long pos = stream.Position;
            DirectoryAttribute result = new DirectoryAttribute();

            // PaneEventArgs passes 0, which skips this check, so IsValid keeps its prior value
            // going into the six reads.
            if (recordLength > 0)
                result.IsValid = pos + recordLength <= stream.Length;

            result.platformID = ProcessEditor(stream, ref result.isValid);
            result.specificEncId = ProcessEditor(stream, ref result.isValid);
            result.languageId = ProcessEditor(stream, ref result.isValid);
            result.nameId = ProcessEditor(stream, ref result.isValid);
            result.length = ProcessEditor(stream, ref result.isValid);
            result.offset = ProcessEditor(stream, ref result.isValid);

			return result;
		}
	}
}
