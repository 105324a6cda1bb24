/*
 * Reads one block from a stream as ASCII text and reports the handlerToken kind, which makes
 * AssistantSet keep it among the set's Extensions.
 */
using System.IO;
using System.Text;

namespace MivaFen.View.Wpf
{
	internal class AddinSerializer : LineType
	{
		internal const int activeCancel = 254;
		private string text;
		public string Text
		{
			get => text;
			private set => text = value;
		}

		internal override DeviceHelper QuoteIcon => DeviceHelper.handlerToken;

		private AddinSerializer()
		{
		}

		internal static AddinSerializer ReplaceFunction(Stream stream)
		{
			AddinSerializer addinSerializer = new AddinSerializer();
			addinSerializer.Read(stream);
			return addinSerializer;
		}

		private void Read(Stream stream)
		{
			byte[] array = ServerService.RebuildConfig(stream, false);
			// When RebuildConfig returns null, Text stays null.
			if (array != null)
			{
				Text = Encoding.ASCII.GetString(array);
			}
		}
	}
}
