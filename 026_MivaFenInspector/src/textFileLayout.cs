/*
 * An OutlineList whose ExitAssistant orders ServerDictionary items into runs. Each
 * ServerDictionary is classified by the integer part of the ReplaceTextFile of one entry in its
 * SelectProcess. An item of the first kind is appended. An item that starts a run is appended and
 * its position is remembered. Any other item is inserted at the remembered position. All other
 * items are appended.
 */
namespace MivaFen.Inspector
{
	internal class TextFileLayout : OutlineList
	{
		internal TextFileLayout()
		{
		}

		internal override void ExitAssistant(EmulatorFactory lineAvailable)
		{
			ServerDictionary serverDictionary = lineAvailable as ServerDictionary;
			if ((serverDictionary == null ? PaneManagerContextEditor.SaveLine(1620118) : (serverDictionary.SelectProcess.Count > PaneManagerContextEditor.SaveLine(1620114) ? 1 : 0)) != 0)
			{
				if ((int)serverDictionary.SelectProcess[PaneManagerContextEditor.SaveLine(1620122)].ReplaceTextFile == PaneManagerContextEditor.SaveLine(1620126))
				{
					this.lineAvailable.Add(serverDictionary);
				}
				else if ((addressAvailable == null ? PaneManagerContextEditor.SaveLine(1620138) : ((int)addressAvailable.SelectProcess[PaneManagerContextEditor.SaveLine(1620130)].ReplaceTextFile == PaneManagerContextEditor.SaveLine(1620134) ? 1 : 0)) != 0)
				{
					this.lineAvailable.Add(serverDictionary);
					// This records the index to insert at, relative to the item just appended, for
					// the following items of the run.
					lockMap = this.lineAvailable.Count - PaneManagerContextEditor.SaveLine(1620142);
				}
				else
				{
					// lockMap is not advanced after this insert, so later items of one run land at
					// the same index, ahead of earlier ones.
					this.lineAvailable.Insert(lockMap, serverDictionary);
				}
				addressAvailable = serverDictionary;
			}
			else
			{
				this.lineAvailable.Add(lineAvailable);
			}
		}

		internal override OutlineList AttachNetwork()
		{
			return new TextFileLayout();
		}
	}
}
