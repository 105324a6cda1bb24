using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Mark record.
	/// </summary>
	internal class XmlFileList : OtfTable
	{
		/// <summary>
		/// Class of the mark.
		/// </summary>
		int versionCollection;
		/// <summary>
		/// Anchor of the mark.
		/// </summary>
		MenuHelper nextNode;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public XmlFileList()
		{

		}
		/// <summary>
		/// Class of the mark.
		/// </summary>
		internal int InsertEditor { get { return versionCollection; } }
		/// <summary>
		/// Anchor of the mark.
		/// </summary>
		internal MenuHelper ShowLine { get { return nextNode; } }
		/// <summary>
		/// Gets in memory representation of the table.
		/// </summary>
		/// <param name="codeSettings">Instance of a Stream that points the position to the record's beginning and supports reading and seeking.</param>
		/// <param name="urlDisposed">Offset the anchor offset is relative to.</param>
		/// <returns>Returns in memory representation of the table.</returns>
		internal static XmlFileList PublishMenuItem(Stream codeSettings, uint urlDisposed)
		{
			// Only the anchor offset is relative to the supplied base; the mark class is read at
			// the current position.
			XmlFileList eventStore = new XmlFileList();
			eventStore.versionCollection = OtfTable.DeleteView(codeSettings, ref eventStore.isValid);
			ushort nameToken = OtfTable.DeleteView(codeSettings, ref eventStore.isValid);
			// A zero offset means no anchor, and the anchor stays null.
			if (nameToken != 0)
			{
				long remotePosition = codeSettings.Position;
				long uI16InArray = codeSettings.Seek((long)(urlDisposed + nameToken), SeekOrigin.Begin);
				eventStore.nextNode = MenuHelper.PublishMenuItem(codeSettings);
				// The position is restored so that the next mark record is read where it follows
				// this one.
				codeSettings.Position = remotePosition;
			}
			return eventStore;
		}
	}
}
