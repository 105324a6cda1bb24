/*
 * Exposes typed properties over entries of the inherited FreeSolution map, storing two settings as
 * prefixed text and the file data as an array of doubles.
 */
using System.IO;

namespace MivaFen.Inspector
{
	public class SelectionToken : EditorDesigner
	{
		public SelectionToken()
		{
			// Every new instance starts with this fixed entry under previousPath.
			FreeSolution[TextFileConverter.previousPath] = TextFileConverter.messageToken;
		}

		/// <summary>
		/// Gets or sets model.
		/// </summary>
		public LineSettings UnregisterDirectory
		{
			get
			{
				// A missing entry reads as an empty string, which FileScope.UnregisterComponent
				// turns into the typed value or the looked-up fallback.
				return FileScope.UnregisterComponent<LineSettings>(FreeSolution.EditStub(TextFileConverter.messageCollection, ""), (LineSettings)ConfigSetDomainLoader.ReplaceFile(1059502));
			}

			set
			{
				FreeSolution[TextFileConverter.messageCollection] = new ImageLayout(TextFileTokenDomainLoader.CloneDialog(1671) + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets version.
		/// </summary>
		public ComponentConverter JoinControl
		{
			get
			{
				return FileScope.UnregisterComponent<ComponentConverter>(FreeSolution.EditStub(TextFileConverter.timerHeader, ""), (ComponentConverter)ConfigSetDomainLoader.ReplaceFile(1059506));
			}

			set
			{
				FreeSolution[TextFileConverter.timerHeader] = new ImageLayout(TextFileTokenDomainLoader.CloneDialog(1671) + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets file data.
		/// </summary>
		public MemoryStream DetachDirectory
		{
			get
			{
				MemoryStream outStreamSrc = null;
				WindowInfo memstoreField = FreeSolution[TextFileConverter.rootName] as WindowInfo;
				// Data is returned only when the stored entry is a WindowInfo whose FormatEditor
				// matches; otherwise the getter returns null.
				if (memstoreField != null && memstoreField.FormatEditor == ConfigSetDomainLoader.ReplaceFile(1059510))
				{
					double[] originalImageBytes = memstoreField.ExtractImage();
					outStreamSrc = new MemoryStream(System.Array.ConvertAll(originalImageBytes, item => (byte)item));
				}

				return outStreamSrc;
			}

			set
			{
				// Each byte is stored as a double and cast back on read, so 200 becomes 200.0 and
				// reads back as 200; assigning null stores null.
				FreeSolution[TextFileConverter.rootName] = value == null ? null : new WindowInfo(System.Array.ConvertAll(value.ToArray(), item => (double)item));
			}
		}
	}
}
