using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents an Otf digital signature table.
	/// </summary>
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class NodeLayout : OtfTable
	{
		private uint version;
		private ushort numSignatures;
		private ushort flags;
		private SignatureMessage[] signatures;
	
		internal NodeLayout()
		{
			tag = OtfTableTag.Dsig;//1146308935;
		}

		internal static NodeLayout CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;

			NodeLayout table = new NodeLayout();

			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length; 
			}

			table.version = OtfTable.JoinLine(stream, ref table.isValid);
			table.numSignatures = OtfTable.ProcessEditor(stream, ref table.isValid);
			table.flags = OtfTable.ProcessEditor(stream, ref table.isValid);

			table.signatures = new SignatureMessage[table.numSignatures];
			
			for (int i = 0; i < table.numSignatures; i++)
			{
				table.signatures[i] = SignatureMessage.CopyTreeNode(stream);
			}

			return table;
		}
	}
}
