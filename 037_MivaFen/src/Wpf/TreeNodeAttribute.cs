/*
 * Reads a record that wraps another subtable: a skipped 16-bit value, the wrapped type, and an
 * offset measured from the record's start. It then seeks to that offset and hands the stream to
 * the parser for that type.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class TreeNodeAttribute : LineProvider
	{
		#region constructors

		public TreeNodeAttribute()
			: base()
		{

		}

		#endregion

		#region methods

		internal static LineProvider ViewToolbox(Stream fontStream, PaneLayout previousLog, out ushort outputDisposed)
		{
			long lookupPosition = fontStream.Position;
			bool isValid = true;

			OtfTable.PrintBookmark(fontStream, ref isValid);
			// The type is also returned to the caller through outputDisposed.
			outputDisposed = OtfTable.PrintBookmark(fontStream, ref isValid);
			uint lookupList = OtfTable.CleanServer(fontStream, ref isValid);

			long seekResult = fontStream.Seek(lookupPosition + lookupList, SeekOrigin.Begin);

			// Types 1 to 6 map to their own parsers, with 5 and 6 also receiving previousLog. Type
			// 7 and any unlisted type return null, so callers must allow a null result.
			switch (outputDisposed)
			{
				case 1:
					return OptionsConverter.ViewToolbox(fontStream);
				case 2:
					return PluginSerializer.ViewToolbox(fontStream);
				case 3:
					return OptionsFactory.ViewToolbox(fontStream);
				case 4:
					return ConfigAttribute.ViewToolbox(fontStream);
				case 5:
					return CommandTable.ViewToolbox(fontStream, previousLog);
				case 6:
					return DriveManager.ViewToolbox(fontStream, previousLog);
				case 7:
					return null;
				case 8:
					throw new NotImplementedException();
				default:
					return null;
			}
		}

		#endregion

		#region System.Object Members

		public override string ToString()
		{
			return ActivatorDictionary.CopyFunction(131667);
		}

		#endregion
	}
}
