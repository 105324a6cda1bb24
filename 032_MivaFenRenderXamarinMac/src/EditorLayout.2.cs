/*
 * Builds one EditorLayout from fixed data: it sets the pane and flag, adds a single OutlineInvoker
 * with three zero arguments, then fills QuoteBookmark from a three-column table and appends a
 * short list to EditDomain.
 */
using System.Security;
using System;
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using Foundation;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EditorLayout
	{
		private static EditorLayout CheckOutline()
		{
			var result = new EditorLayout();

			result.ReplaceDockingPane = FunctionLayout.RegisterOutline(0x5BA);
			result.DeleteProcess = true;
			result.ToggleNode.Add(new OutlineInvoker(0x00, 0x00, 0x00));

			#region Punctuation
			{
				UInt16[,] list = { { 0x2014, 0, 0x256 }, { 0x2026, 0, 0x257 }, { 0x2225, 0, 0x1E1C }, { 0x3001, 0x6, 0 }, { 0x3008, 0x1D, 0x248 }, { 0x3010, 0x5, 0x252 }, { 0x3013, 0, 0x1E1A }, { 0x3014, 0x5, 0x246 }, { 0x3016, 0x5, 0x250 }, { 0xFF01, 0, 0x242 }, { 0xFF08, 0x5, 0x244 }, { 0xFF0C, 0, 0x23D }, { 0xFF0E, 0, 0x1E1B }, { 0xFF1A, 0x5, 0x240 }, { 0xFF1D, 0, 0x1E1C }, { 0xFF1F, 0, 0x243 }, { 0xFF3B, 0, 0x1E1D }, { 0xFF3D, 0, 0x1E1E }, { 0xFF3F, 0, 0x258 }, { 0xFF5B, 0, 0x254 }, { 0xFF5D, 0x6, 0x2 }, { 0xFFE3, 0, 0x1E1F } };
				int count = list.GetLength(0);
				// The middle column packs two fields: its low two bits become the ProjectToken and
				// the rest, shifted right by two, becomes the second argument; for 0x1D that gives
				// token 1 and value 7.
				for (int i = 0; i < count; i++)
					result.QuoteBookmark.Add(new PaneAttribute(list[i, 0], (UInt16)((list[i, 1] >> 2) & 0xFFFF), (ProjectToken)(list[i, 1] & 0x3), list[i, 2]));
			}
			#endregion

			#region Proportial Punctuation
			var prop = new UInt16[] { 0x23F, 0x23E, 0x255, 0x1E18 };
			result.EditDomain.AddRange(prop);
			#endregion

			return result;
		}
	}
}
