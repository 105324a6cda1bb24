/*
 * Parses a record holding a format, an offset to one BitmapManager, and a count of axis entries,
 * each of which carries two offsets to ActionManager tables. PublishQueue is answered by the
 * BitmapManager.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class Stub : OptionsSerializer
	{
		protected ushort currentNames;
		protected BitmapManager optionsAvailable;
		protected ActionManager[] activePath;

		public Stub()
		{
		}

		internal ushort LoadDatabase { get { return currentNames; } set { currentNames = value; } }
		internal BitmapManager ViewNetwork { get { return optionsAvailable; } }
		internal ActionManager[] FindEditor { get { return activePath; } }

		internal static Stub ClearSymbol(Stream activeOptions)
		{
			long position = activeOptions.Position;
			Stub result = new Stub();
			result.currentNames = ShowControl(activeOptions, ref result.isValid);

			ushort offsetMappingTable = ShowControl(activeOptions, ref result.isValid);
			ushort axisCount = ShowControl(activeOptions, ref result.isValid);
			// There are two offsets per axis, so an axisCount of 3 gives 6 slots in both arrays,
			// and activePath[i] corresponds to offsetAxis[i].
			result.activePath = new ActionManager[axisCount * 2];
			ushort[] offsetAxis = new ushort[axisCount * 2];
			JoinContext(activeOptions, offsetAxis, ref result.isValid);
			if (offsetMappingTable > 0)
			{
				activeOptions.Seek(position + offsetMappingTable, SeekOrigin.Begin);
				result.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
			}

			for (int i = 0; i < offsetAxis.Length; i++)
			{
				// Offsets count from the record start, and zero leaves that activePath slot null.
				if (offsetAxis[i] != 0)
				{
					activeOptions.Seek(position + offsetAxis[i], SeekOrigin.Begin);
					result.activePath[i] = ActionManager.ClearSymbol(activeOptions);
				}
			}

			return result;
		}

		internal override bool PublishQueue(int activeOptions)
		{
			return optionsAvailable.PublishQueue(activeOptions);
		}

		public override string ToString()
		{
			return TreeNodeService.ClearVector(0x201b2);
		}
	}
}
