/*
 * Picks one of several alternate values for the current item. The coverage index in DeleteXmlFile
 * selects an alternates array, and a selection number is read from the item's OpenToolbar bits
 * under the ReduceDisk mask. The chosen ushort is passed to BuildRegistry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class ServerEditor : DialogService
{
	private RegistryType uriMap;

	internal ServerEditor(RegistryType handlerHeader)
	{
		uriMap = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		bool result = false;
		AspectTable uriMap = handlerHeader.ToggleQueue.BatchBuildDomain();
		_ = uriMap.DeletePath;
		int coverageIndex = this.uriMap.DeleteXmlFile.CopyConfig(uriMap.DeletePath);
		if (coverageIndex >= 0 && coverageIndex < this.uriMap.UnregisterBitmap.Length)
		{
			ushort[] alternates = this.uriMap.UnregisterBitmap[coverageIndex];
			int count = alternates.Length;
			if (count > 0)
			{
				int value = handlerHeader.ToggleQueue.BatchBuildDomain().OpenToolbar;
				int mask = handlerHeader.ReduceDisk;
				int shift = OpenDevice(mask);
				// The masked bits are shifted down to the mask's lowest set bit; e.g. mask 0xF0
				// and value 0x30 give shift 4 and selection 3, so alternates[2].
				int selection = (mask & value) >> shift;
				// Selection 255 with DisconnectNetwork set picks a random number from 1 to count,
				// after marking the range up to ReduceDisk.
				if (selection == 255 && handlerHeader.DisconnectNetwork)
				{
					handlerHeader.ToggleQueue.BuildActivator(0, handlerHeader.ToggleQueue.ReduceDisk);
					selection = new Random().Next() % count + 1;
				}
				// Selection 0 or above count leaves the item unchanged and returns false.
				if (selection > 0 && selection <= count)
				{
					handlerHeader.BuildRegistry(alternates[selection - 1]);
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Counts trailing zero bits. The lowest set bit is isolated, then halved masks subtract 16, 8,
	/// 4, 2 and 1; e.g. 0x30 gives 4, and 0 gives 32.
	/// </summary>
	private int OpenDevice(int handlerHeader)
	{
		int zeros = 32;
		handlerHeader &= -handlerHeader;
		if (handlerHeader != 0)
		{
			zeros--;
		}
		if ((handlerHeader & 0xFFFF) != 0)
		{
			zeros -= 16;
		}
		if ((handlerHeader & 0xFF00FF) != 0)
		{
			zeros -= 8;
		}
		if ((handlerHeader & 0xF0F0F0F) != 0)
		{
			zeros -= 4;
		}
		if ((handlerHeader & 0x33333333) != 0)
		{
			zeros -= 2;
		}
		if ((handlerHeader & 0x55555555) != 0)
		{
			zeros--;
		}
		return zeros;
	}
}
