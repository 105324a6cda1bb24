/*
 * Parses a table from a stream into a header value, an optional AssistantContext and an array of
 * MethodManager entries, each found by seeking to an offset counted from where the table starts.
 * Validity is tracked in the inherited isValid flag, which is passed by reference through each
 * read.
 */
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DatabaseFactory : Vector
	{
		protected ushort firstAddress;
		protected AssistantContext lockEnabled;
		protected MethodManager[] pathAvailable;

		public DatabaseFactory()
		{

		}

		internal ushort SortAction
		{
			get { return this.firstAddress; }
			set { this.firstAddress = value; }
		}

		internal AssistantContext BatchBuildControl
		{
			get { return this.lockEnabled; }
		}

		internal MethodManager[] AddSymbol
		{
			get { return this.pathAvailable; }
		}

		/// <summary>
		/// Reads the table from the current stream position. The stream is not disposed.
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		internal static DatabaseFactory ToggleEditor(Stream stream)
		{
			long startPos = stream.Position;

			DatabaseFactory result = new DatabaseFactory();

			result.firstAddress = OtfTable.HideComponent(stream, ref result.isValid);
			ushort base_scripte_list_offset = OtfTable.HideComponent(stream, ref result.isValid);
			ushort base_script_count = OtfTable.HideComponent(stream, ref result.isValid);

			// Allocates two slots per counted script, so a count of 3 gives 6 offsets and 6
			// entries.
			result.pathAvailable = new MethodManager[base_script_count * 2];
			ushort[] offsetArray = new ushort[base_script_count * 2];

			OtfTable.InsertTreeNode(stream, offsetArray, ref result.isValid);

			if (base_scripte_list_offset > 0)
			{
				// Offsets are relative to startPos, so that position must be taken before any
				// read. Afterwards the stream is left after the last parsed part, not where it
				// began.
				long seek = stream.Seek(startPos + base_scripte_list_offset, SeekOrigin.Begin);
				result.lockEnabled = AssistantContext.ToggleEditor(stream);
			}

			for (int i = 0; i < offsetArray.Length; i++)
			{
				// A zero offset leaves its entry null.
				if (offsetArray[i] != 0)
				{
					long seek = stream.Seek(startPos + offsetArray[i], SeekOrigin.Begin);
					result.pathAvailable[i] = MethodManager.ToggleEditor(stream);
				}
			}

			return result;
		}

		internal override bool NavigateDirectory(int index)
		{
			return this.lockEnabled.NavigateDirectory(index);
		}

		public override string ToString()
		{
			return ToolboxDesigner.EnableMenuItem(130260);
		}
	}
}
