/*
 * Reads a list of script records from a stream. A 16-bit count comes first, followed by that many
 * AssistantHelper records read one after another. Each record gets the list's start position as
 * its base.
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

	internal class ConditionConverter :
        OtfTable
    {
		#region Constructors

		internal ConditionConverter()
		{

		}

		#endregion

		#region Class Properties

		/// <summary>
		/// Number of Script tables defined.
		/// <para>Type:uint16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:0</para>
		/// </summary>
		internal ushort RebuildDrive { get; set; }

		/// <summary>
		/// Array of ScriptRecords, listed alphabetically by script tag.
		/// <para>Type:ScriptRecord, ArraySize:{ScriptCount}, SizeValue:6, StaticDefault:false, Offset:2</para>
		/// </summary>
		internal AssistantHelper[] UpdateIcon { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// When handlerInstance is positive it acts as an expected byte length, and IsValid records
		/// whether it fits before the stream end. Example: start 100, length 20 and stream length
		/// 110 give 130 &gt; 110, so IsValid is false.
		/// </summary>
		internal static ConditionConverter FreeDrive(Stream keywordsSet, int handlerInstance)
		{
			long containerTools = keywordsSet.Position;

			ConditionConverter iconSelected = new ConditionConverter();

			if (handlerInstance > 0)
			{
				iconSelected.IsValid = containerTools + handlerInstance <= keywordsSet.Length;
			}

			// This count sizes both the array and the loop, so a count of zero yields an empty
			// array rather than null.
			iconSelected.RebuildDrive = TestTextFile(keywordsSet, ref iconSelected.isValid);

			iconSelected.UpdateIcon = new AssistantHelper[iconSelected.RebuildDrive];
			// Each record is read at the current position with no expected length. containerTools
			// passes the list start as the base position.
			for (int i = 0; i < iconSelected.RebuildDrive; i++)
				iconSelected.UpdateIcon[i] = AssistantHelper.FreeDrive(keywordsSet, 0, containerTools);

			return iconSelected;
		}

		#endregion
	}
}
