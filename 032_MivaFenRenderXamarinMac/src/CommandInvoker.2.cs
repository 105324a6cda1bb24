/*
 * Builds a preset CommandInvoker: sets two fields, adds one zeroed DriveQueue, turns each row of a
 * three-column table into an OptionsInvoker in CloseDockingPane, then appends a flat list to
 * AddForm.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class CommandInvoker
	{
		static CommandInvoker ShowControl()
		{
			var _this = new CommandInvoker();
			_this.BatchBuildOutline = BuilderSettings.HideMenu(0x5BA);
			_this.UnregisterOptions = true;
			_this.RemoveActivity.Add(new DriveQueue(0, 0, 0));
			ushort[,] verticalData;
			verticalData = new ushort[,] {
				{ 0x2014, 0x0000, 0x0256 }, { 0x2026, 0x0000, 0x0257 }, { 0x2225, 0x0000, 0x1e1c }, { 0x3001, 0x0006, 0x0000 }, { 0x3008, 0x001D, 0x0248 },
				{ 0x3010, 0x0005, 0x0252 }, { 0x3013, 0x0000, 0x1e1a }, { 0x3014, 0x0005, 0x0246 }, { 0x3016, 0x0005, 0x0250 }, { 0xFF01, 0x0000, 0x0242 },
				{ 0xFF08, 0x0005, 0x0244 }, { 0xFF0C, 0x0000, 0x023d }, { 0xFF0E, 0x0000, 0x1e1b }, { 0xFF1A, 0x0005, 0x0240 }, { 0xFF1D, 0x0000, 0x1e1c },
				{ 0xFF1F, 0x0000, 0x0243 }, { 0xFF3B, 0x0000, 0x1e1d }, { 0xFF3D, 0x0000, 0x1e1e }, { 0xFF3F, 0x0000, 0x0258 }, { 0xFF5B, 0x0000, 0x0254 },
				{ 0xFF5D, 0x0006, 0x0002 }, { 0xFFE3, 0x0000, 0x1e1f }
			};
			{
				// The loop bound comes from the table's first dimension, so adding a row needs no
				// other change.
				var	max = verticalData.GetLength(0);
				for(int i = 0; i < max; i++)
				{
					// Column 1 packs two values: bits above the low two, shifted right by two,
					// form the second argument, and the low two bits form the Pane; for example,
					// 0x001D gives 7 and Pane 1.
					_this.CloseDockingPane.Add(new OptionsInvoker(verticalData[i, 0], (ushort)((verticalData[i,1] & 0xFFFC) >> 2), (Pane)(verticalData[i, 1] & 3), verticalData[i,2]));
				}
			}
			ushort[] verticalHalfData;
			verticalHalfData = new ushort[] {
				0x023F, 0x023E, 0x0255, 0x1e18,
			};
			// These values are appended in array order.
			_this.AddForm.AddRange(verticalHalfData);
			return _this;
		}
	}
}
