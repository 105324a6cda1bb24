/*
 * Walks the items of an ActivityScope whose flag bits match a mask and pairs each one with the
 * next matching item that a DirectoryDesigner finds. For each pair it asks the ConfigTree for a
 * short value and, if it is non-zero, adds it into the DiskEventArgs records of the pair. A flag
 * from ReferenceSerializer picks which two record fields are used. The constructor's bool decides
 * whether the later item takes the whole value or the value is split across both items.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Uwp.Content;

namespace MivaFen.Uwp;

internal class BookmarkEditor
{
	private ConfigTree versionID;

	private bool lastData;

	internal BookmarkEditor(ConfigTree versionID, bool lastData)
	{
		this.versionID = versionID;
		this.lastData = lastData;
	}

	internal void EnableClient(OtfFont versionID, ActivityScope lastData, int colorInitialized, bool reasonHeader)
	{
		lastData.TestDomain(0, -1);
		// Mode 1 with no XmlFileSet; CheckIcon installs the mask, and DisablePane(8) sets the
		// start position to 8 and re-registers both designers.
		ConnectionLayout obj = new ConnectionLayout(1, versionID, lastData, null);
		obj.CheckIcon(colorInitialized, true);
		obj.DisablePane(8);
		DirectoryDesigner performer = obj.EnableXmlFile;
		bool flag = ReferenceSerializer.RemoveProject(lastData.ShowContext.lastData);
		int cloneProcess = lastData.CloneProcess;
		WindowConverter[] publishReference = lastData.PublishReference;
		DiskEventArgs[] splitAssistant = lastData.SplitAssistant;
		int num = 0;
		while (num < cloneProcess)
		{
			// Items sharing no bit with the mask are stepped over one at a time.
			if ((publishReference[num].SortImage & colorInitialized) == 0)
			{
				num++;
				continue;
			}
			performer.SelectBitmap(num);
			int[] lastWait = new int[1];
			// If no partner is found, the item is left alone and the walk moves on by one.
			if (!performer.SortImage(lastWait))
			{
				num++;
				continue;
			}
			int num2 = num;
			int extractResource = performer.ExtractResource;
			short b = this.versionID.OrderDatabase(publishReference[num2].UnregisterStub, publishReference[extractResource].UnregisterStub);
			if (b != 0)
			{
				if (flag)
				{
					if (reasonHeader)
					{
						b = (short)versionID.NavigateNode(b);
					}
					if (this.lastData)
					{
						splitAssistant[extractResource].SelectBitmap = b;
						lastData.timerToken |= 8;
					}
					else
					{
						// The later item gets the larger half. For b = 7: num3 = 3, num4 = 4. For
						// b = -7 the arithmetic shift gives -4 and -3. Either way the two halves
						// sum to b.
						int num3 = b >> 1;
						int num4 = b - num3;
						splitAssistant[num2].Allocate += num3;
						splitAssistant[extractResource].Allocate += num4;
						splitAssistant[extractResource].ClearStub += num4;
					}
				}
				else
				{
					if (reasonHeader)
					{
						b = (short)versionID.UncheckOptions(b);
					}
					if (this.lastData)
					{
						splitAssistant[extractResource].ClearStub = b;
						lastData.timerToken |= 8;
					}
					else
					{
						int num5 = b >> 1;
						int num6 = b - num5;
						splitAssistant[num2].RemoveProject += num5;
						splitAssistant[extractResource].RemoveProject += num6;
						splitAssistant[extractResource].SelectBitmap += num6;
					}
				}
				lastData.SaveConfig(num2, extractResource + 1);
			}
			// Resuming at the partner lets it be the first item of the next pair.
			num = performer.ExtractResource;
		}
	}
}
