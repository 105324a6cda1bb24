/*
 * Parses a glyph substitution subtable from a stream and applies it to glyph ids. SelectMenu reads
 * a format number and a coverage offset, then either a signed delta for format 1 or a list of
 * replacement glyph ids for format 2, and finally parses the coverage table found at that offset.
 * ToggleCommand maps one glyph using that state, and ViewContext applies it across an array. Read
 * problems clear isValid through the ref arguments rather than throwing.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class AssemblyTable : TreeNodeStream
	{
		public AssemblyTable() :
			base()
		{

		}


		internal static AssemblyTable SelectMenu(Stream namesList)
		{
			// Offsets inside the subtable count from its first byte, so this start position is
			// kept for the coverage seek.
			long startPosition = namesList.Position;

			AssemblyTable singleSubst = new AssemblyTable();
			singleSubst.nameEnabled = OtfTable.CloneProject(namesList, ref singleSubst.isValid);
			singleSubst.categoryHeader = OtfTable.CloneProject(namesList, ref singleSubst.isValid);

			switch (singleSubst.nameEnabled)
			{
				case (1):
					singleSubst.captionCollection = (short)OtfTable.IncreaseComponent(namesList, ref singleSubst.isValid);
					break;

				case (2):
					singleSubst.namesCollection = OtfTable.CloneProject(namesList, ref singleSubst.isValid);
					singleSubst.lastColor = new int[singleSubst.namesCollection];
					OtfTable.DisconnectSymbol(namesList, singleSubst.lastColor, ref singleSubst.isValid);
					break;

				// An unknown format marks the table invalid but still returns it, with neither a
				// delta nor a replacement array set.
				default:
					singleSubst.isValid = false;
					break;
			}


			// A zero offset leaves messageEnabled null, and then format 2 lookups return the glyph
			// unchanged.
			if (singleSubst.categoryHeader > 0)
			{
				var pos = namesList.Seek(startPosition + singleSubst.categoryHeader, SeekOrigin.Begin);
				singleSubst.messageEnabled = OutlineLayout.SelectMenu(namesList);
			}

			return singleSubst;

		}

		internal override bool RegisterServer(int glyphId)
		{
			return messageEnabled.RegisterServer(glyphId);
		}


		internal override int ToggleCommand(int glyphId)
		{
			int substGlyphId = glyphId;

			switch (nameEnabled)
			{
				case (1):
					// Format 1 adds the delta without a coverage lookup; for example, glyph 40
					// with delta 3 becomes 43.
					substGlyphId = glyphId + captionCollection;
					break;

				case (2):
					if (messageEnabled != null)
					{
						// The coverage index selects the replacement, and any glyph with no valid
						// index keeps its id.
						int index = messageEnabled.SplitNode(glyphId);

						if (index >= 0 && index < lastColor.Length)
							substGlyphId = lastColor[index];
					}
					break;
			}

			return substGlyphId;
		}

		internal override ushort[] ViewContext(params ushort[] glyphIDs)
		{
			// The caller's array is overwritten in place and then returned.
			for (int i = 0; i < glyphIDs.Length; i++)
				glyphIDs[i] = (ushort)ToggleCommand(glyphIDs[i]);


			return glyphIDs;
		}

		public override string ToString()
		{
			return DeploymentList.DeleteControl(164692);
		}

		internal ushort SearchResource
		{
			get
			{
				return nameEnabled;
			}
			set
			{
				this.nameEnabled = value;
			}
		}

		internal ushort ShowPage
		{
			get
			{
				return categoryHeader;
			}
			set
			{
				this.categoryHeader = value;
			}
		}

		internal OutlineLayout SortQueue
		{
			get
			{
				return messageEnabled;
			}
			set
			{
				this.messageEnabled = value;
			}
		}

		internal short RegisterView
		{
			get
			{
				return captionCollection;
			}
			set
			{
				this.captionCollection = value;
			}
		}

		internal ushort ResolveAction
		{
			get
			{
				return namesCollection;
			}
			set
			{
				this.namesCollection = value;
			}
		}

		internal int[] ReplacePlugin
		{
			get
			{
				return lastColor;
			}
			set
			{
				this.lastColor = value;
			}
		}

		ushort nameEnabled;
		ushort categoryHeader;
		OutlineLayout messageEnabled;

		short captionCollection;

		ushort namesCollection;
		int[] lastColor;
	}
}
