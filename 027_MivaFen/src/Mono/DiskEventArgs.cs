/*
 * Reads a leading number and a counted sequence, and exposes both through settable properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class DiskEventArgs : OtfTable
	{
		private int userDataCache;
		int[] timerHeader;

		public DiskEventArgs()
		{ }

		internal int EnableRegistry
		{
			get
			{
				return this.userDataCache;
			}
			set
			{
				this.userDataCache = value;
			}
		}

		internal int[] ConnectNetwork
		{
			get
			{
				return this.timerHeader;
			}
			set
			{
				this.timerHeader = value;
			}
		}

		internal static DiskEventArgs RegisterStore(Stream rootPath)
		{
			DiskEventArgs rootLogLast = new DiskEventArgs();

			rootLogLast.userDataCache = ExtractProcess(rootPath, ref rootLogLast.isValid);
			ushort establishReconnect = ExtractProcess(rootPath, ref rootLogLast.isValid);

			// A zero count flags the table invalid; the array below is then sized 0 and not -1.
			if (establishReconnect == 0)
			{
				rootLogLast.isValid = false;
			}

			// As in ControlList, the count covers one element that is not read, so a count of 4
			// reads 3 values.
			rootLogLast.timerHeader = new int[establishReconnect > 0 ? (int)(establishReconnect - 1) : 0];
			EnableForm(rootPath, rootLogLast.timerHeader, ref rootLogLast.isValid);

			return rootLogLast;
		}
	}
}
