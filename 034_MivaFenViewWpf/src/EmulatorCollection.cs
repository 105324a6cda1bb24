/*
 * Immutable three-byte color; DeleteBookmark, DeleteConnection and OrderAssistant expose red,
 * green and blue.
 */
namespace MivaFen.View.Wpf
{
	internal struct EmulatorCollection
	{
		private readonly byte red;

		private readonly byte green;

		private readonly byte blue;

		public byte DeleteBookmark => red;

		public byte DeleteConnection => green;

		public byte OrderAssistant => blue;

		internal EmulatorCollection(byte red, byte green, byte blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public override string ToString()
		{
			// The format string is looked up from ConditionQueue by id.
			return string.Format(ConditionQueue.RebuildConfig(8278), red, green, blue);
		}
	}
}
