/*
 * Parses a header of two doubles from a stream. UnregisterAssembly optionally checks the span
 * against the stream length, then reads both values in order through OtfTable.AddDialog, which
 * shares the header's isValid flag by reference.
 */
using MivaFen.Graphics.Fonts.Otf;

using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class ConditionToken : OtfTable
	{
		double dataAdapter = 0;
		double pluginController = 0;

		internal ConditionToken() {}

		internal double FormatProject
		{
			get { return this.dataAdapter; }
			set { this.dataAdapter = value; }
		}

		internal double RebuildMemory
		{
			get { return this.pluginController; }
			set { this.pluginController = value; }
		}

		new internal static ConditionToken UnregisterAssembly(Stream stream, int position)
		{
			ConditionToken header = new ConditionToken();

			// A zero or negative position skips the length check and leaves IsValid unchanged.
			if (position > 0)
			{
				header.IsValid = (stream.Position + position) <= stream.Length;
			}

			// The order of these reads sets which value lands in FormatProject and which in
			// RebuildMemory.
			header.dataAdapter = OtfTable.AddDialog(stream, ref header.isValid);
			header.pluginController = OtfTable.AddDialog(stream, ref header.isValid);

			return header;
		}
	}
}
