/*
 * Builds a preset EmulatorSettings: it sets two properties, adds one all-zero PluginSerializer,
 * turns each row of a three-column table into a DatabaseSettings entry in QuoteMenu, and appends
 * four values to Find.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MivaFen.Render.Mono
{
	internal partial class EmulatorSettings
	{
		private static EmulatorSettings AddSelection()
		{
			EmulatorSettings returnValue = new EmulatorSettings();

			returnValue.FindDevice = StreamSet.ExitXmlFile(0xAE0B);
			returnValue.ToggleContext = true;

			returnValue.SelectPage.Add(new PluginSerializer(0, 0, 0));

			UInt16[,] neVertical =
			{
				{ 0x2014, 0, 0x256 },
				{ 0x2026, 0, 0x257 },
				{ 0x2225, 0, 0x1E1C },
				{ 0x3001, 6, 0 },
				{ 0x3008, 0x1D, 0x248 },
				{ 0x3010, 5, 0x252 },
				{ 0x3013, 0, 0x1E1A },
				{ 0x3014, 5, 0x246 },
				{ 0x3016, 5, 0x250 },
				{ 0xFF01, 0, 0x242 },
				{ 0xFF08, 5, 0x244 },
				{ 0xFF0C, 0, 0x23D },
				{ 0xFF0E, 0, 0x1E1B },
				{ 0xFF1A, 5, 0x240 },
				{ 0xFF1D, 0, 0x1E1C },
				{ 0xFF1F, 0, 0x243 },
				{ 0xFF3B, 0, 0x1E1D },
				{ 0xFF3D, 0, 0x1E1E },
				{ 0xFF3F, 0, 0x258 },
				{ 0xFF5B, 0, 0x254 },
				{ 0xFF5D, 6, 2 },
				{ 0xFFE3, 0, 0x1E1F },
			};

			// GetLength(0) gives the row count (22), not the cell count, so each three-value row
			// yields exactly one entry.
			int count = neVertical.GetLength(0);
			for (int i = 0; i < count; i++)
			{
				// The middle column packs two values: the bits above the lowest two become the
				// second argument and the lowest two become the TemplateTree, so 0x1D (29) gives 7
				// and 1, and 6 gives 1 and 2.
				returnValue.QuoteMenu.Add(new DatabaseSettings(neVertical[i, 0], (UInt16)(neVertical[i, 1] >> 2), (TemplateTree)(neVertical[i, 1] & 3), neVertical[i, 2]));
			}

			UInt16[] dlDisableNewlineScreen =
			{
				0x23F,
				0x23E,
				0x255,
				0x1E18,
			};

			returnValue.Find.AddRange(dlDisableNewlineScreen);

			return returnValue;
		}
	}
}
