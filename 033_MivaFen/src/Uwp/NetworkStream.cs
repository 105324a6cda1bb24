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

	internal class NetworkStream :
        OtfTable
    {
		#region Constructors

		internal NetworkStream()
		{
		}

		#endregion

		#region Class Properties

		/// <summary>
		/// Scrip tag.
		/// <para>Type:Tag, ArraySize:1, SizeValue:4, StaticDefault:false, Offset:0</para>
		/// </summary>
		internal StreamScope SplitXmlFile { get; set; }

		/// <summary>
		/// Offset to Default Language System table for this script, from beginning of Script table - may be NULL
		/// <para>Type:Offset16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:4</para>
		/// </summary>
		internal ushort FindPage { get; set; }

		internal DockingPaneAttribute GenerateEmulator { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Reads a script record: a tag and a 16-bit offset, then follows the offset relative to
		/// wrapperCollection, not to this record, and restores the stream position so the caller
		/// can read the next record.
		/// </summary>
		internal static NetworkStream FreeDrive(Stream keywordsSet, int handlerInstance, long wrapperCollection)
		{
			NetworkStream characterSelected = new NetworkStream();

			// A positive handlerInstance is the byte count the record needs; validity is false
			// when it would run past the stream end. Zero skips the check.
			if (handlerInstance > 0)
			{
				characterSelected.IsValid = keywordsSet.Position + handlerInstance <= keywordsSet.Length;
			}

			characterSelected.SplitXmlFile = (StreamScope)IncreaseAction(keywordsSet, ref characterSelected.isValid);
			characterSelected.FindPage = TestTextFile(keywordsSet, ref characterSelected.isValid);

			long positionCurrent = keywordsSet.Position;

			// Example: wrapperCollection 100 and FindPage 10 seek to byte 110. A zero offset is
			// NULL, so no table is read.
			if (characterSelected.FindPage != 0)
			{
				long positionUpdated = keywordsSet.Seek(wrapperCollection + characterSelected.FindPage, SeekOrigin.Begin);

				characterSelected.GenerateEmulator = DockingPaneAttribute.FreeDrive(keywordsSet, 0);
			}

			// Restoring here keeps consecutive records in an array aligned, since each call reads
			// six bytes before jumping.
			keywordsSet.Position = positionCurrent;

			return characterSelected;
		}

		#endregion
	}
}
