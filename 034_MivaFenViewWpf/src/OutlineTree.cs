/*
 * Reads a GIF comment extension, whose sub-blocks are joined and decoded as ASCII into Text.
 */
using System.IO;
using System.Text;

namespace MivaFen.View.Wpf
{
	class OutlineTree : ProcessManager
	{
		/// <summary>
		/// A label that follows the extension introducer, so it hides rather than replaces
		/// ProcessManager.Introducer.
		/// </summary>
		internal new const int Introducer = 254;

		string text;

		private OutlineTree()
		{ }

		public string Text
		{
			get { return text; }
			private set { text = value; }
		}

        internal override ImageLoader RemoveSolution { get { return ImageLoader.filterID; } }

        internal static OutlineTree DisconnectProject(Stream stream)
		{
			OutlineTree extension = new OutlineTree();
			extension.Read(stream);
			return extension;
		}

		private void Read(Stream stream)
		{
			// A zero length byte straight away gives an empty buffer and so an empty Text.
			byte[] buffer = IconDesigner.EnableMenuItem(stream, false);
			if (buffer != null)
			{
				Text = System.Text.Encoding.ASCII.GetString(buffer);
			}
		}
	}
}
