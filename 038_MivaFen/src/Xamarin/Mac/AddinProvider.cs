/*
 * Keeps one uint per table in nodePosition. ListControl fills it from
 * EmulatorService.ProcessMemory for each SelectionSettings.urlCount entry and carries childMessage
 * by ref across both calls. RemoveCondition compares both slots.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class AddinProvider
	{
		internal uint[] nodePosition = new uint[2];

		internal void ListControl(OtfFont nodePosition, int[] childLog, uint childMessage)
		{
			for (uint i = 0; i < 2; i++)
			{
				bool result = EmulatorService.ProcessMemory(nodePosition, SelectionSettings.urlCount[i], childLog, ref childMessage, out this.nodePosition[i]);
			}
		}

		internal bool RemoveCondition(AddinProvider nodePosition)
		{
			return this.nodePosition[0] == nodePosition.nodePosition[0] &&
				this.nodePosition[1] == nodePosition.nodePosition[1];
		}
	}
}
