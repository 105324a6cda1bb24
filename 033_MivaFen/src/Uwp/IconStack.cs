/*
 * Reads a table made of an optional offset to a LineProvider and a list of range offsets, each
 * pointing at an AssistantFactory. FreeDrive reads all header values first. It then seeks to each
 * offset, measured from the table's start, and parses the target there. The stream is left
 * wherever the last parse ended.
 */
using System;

namespace MivaFen.Uwp
{
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics.Text.TextBlocks;
	using MivaFen.Graphics.Images;
	using MivaFen.Graphics.Text.Stamping;
	using MivaFen.Graphics.Layer;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Standard;
	using MivaFen.Graphics.Fonts.Embedded;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.Fonts.Ttf;
	using System.IO;

	/// <summary>
	/// SubTable 5.1.9
	/// https://docs.microsoft.com/en-us/typography/opentype/spec/chapter5#size
	/// </summary>
	internal class IconStack :
		OtfTable
	{
		#region Constructors

		internal IconStack()
		{
		}

		#endregion

		#region Class Properties

		/// <summary>
		/// Offset to design size table, from beginning of size table (may be NULL).
		/// <para>Type:Offset16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:4</para>
		/// </summary>
		internal LineProvider EditNode { get; set; }

		/// <summary>
		/// One AssistantFactory per range offset, in header order.
		/// </summary>
		internal AssistantFactory[] RegisterCommand { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Every offset is relative to the stream position on entry, so the stream must sit at the
		/// table start.
		/// </summary>
		internal static IconStack FreeDrive(Stream keywordsSet)
		{
			long containerTools = keywordsSet.Position;

			IconStack characterSelected = new IconStack();

			// A zero offset means no design size table, and EditNode then stays null.
			ushort managerDesigner = TestTextFile(keywordsSet, ref characterSelected.isValid);

			ushort numRanges = TestTextFile(keywordsSet, ref characterSelected.isValid);
			// The count sizes the offset array that EditActivity fills; zero ranges give empty
			// arrays.
			ushort[] rangeOffsets = new ushort[numRanges];
			EditActivity(keywordsSet, rangeOffsets, ref characterSelected.isValid);

			if (managerDesigner > 0)
			{
				// Example: start 200 and offset 12 seek to byte 212.
				long positionUpdated = keywordsSet.Seek(containerTools + managerDesigner, SeekOrigin.Begin);
				characterSelected.EditNode = LineProvider.FreeDrive(keywordsSet);
			}

			characterSelected.RegisterCommand = new AssistantFactory[numRanges];
			for (int i = 0; i < numRanges; i++)
			{
				// Each range is found by an absolute seek, so parsing does not depend on where the
				// previous parse stopped.
				keywordsSet.Seek(containerTools + rangeOffsets[i], SeekOrigin.Begin);
				characterSelected.RegisterCommand[i] = AssistantFactory.FreeDrive(keywordsSet);
			}

			return characterSelected;
		}

		#endregion
	}
}
