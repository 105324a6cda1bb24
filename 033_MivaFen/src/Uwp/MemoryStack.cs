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

	internal class MemoryStack :
		OtfTable
	{
		#region Constructors

		internal MemoryStack()
		{
		}

		#endregion

		#region Class Properties

		/// <summary>
		/// Offset to Coverage table for this lookup, from beginning of GSUB table.
		/// <para>Type:Offset16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:0</para>
		/// </summary>
		internal ushort DeleteToolbar { get; set; }

		internal DockingPaneAttribute LoadMethod { get; set; }

		/// <summary>
		/// ChainSubRuleSetCount
		/// <para>Type:uint16, ArraySize:1, SizeValue:2, StaticDefault:false, Offset:6</para>
		/// </summary>
		internal ushort AllocateDialog { get; set; }

		/// <summary>
		/// ChainSubRuleSetOffsets
		/// <para>Type:offset16, ArraySize:{ChainSubRuleSetCount}, SizeValue:2, StaticDefault:false, Offset:8</para>
		/// </summary>
		internal NetworkStream[] CheckDirectory { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// SubTable 5.1
		/// </summary>
		internal static MemoryStack FreeDrive(Stream keywordsSet, int handlerInstance)
		{
			long containerTools = keywordsSet.Position;

			MemoryStack focusSelected = new MemoryStack();

			if (handlerInstance > 0)
			{
				focusSelected.IsValid = containerTools + handlerInstance <= keywordsSet.Length;
			}

			focusSelected.DeleteToolbar = TestTextFile(keywordsSet, ref focusSelected.isValid);
			// A zero coverage offset leaves LoadMethod null instead of reading from the table
			// start.
			if (focusSelected.DeleteToolbar != 0)
			{
				// seek to the beginning of table
				long positionCurrent = keywordsSet.Position;

				long positionUpdated = keywordsSet.Seek(containerTools + focusSelected.DeleteToolbar, SeekOrigin.Begin);

				focusSelected.LoadMethod = DockingPaneAttribute.FreeDrive(keywordsSet, 0);

				// seek back to the current position to continue reading
				keywordsSet.Position = positionCurrent;
			}

			focusSelected.AllocateDialog = TestTextFile(keywordsSet, ref focusSelected.isValid);

			// Each NetworkStream.FreeDrive call reads one offset and returns to the list, so the
			// loop consumes exactly AllocateDialog offsets in order.
			focusSelected.CheckDirectory = new NetworkStream[focusSelected.AllocateDialog];

			for (int i = 0; i < focusSelected.AllocateDialog; i++)
				focusSelected.CheckDirectory[i] = NetworkStream.FreeDrive(keywordsSet, 0, containerTools);

			return focusSelected;
		}

		#endregion
	}
}
