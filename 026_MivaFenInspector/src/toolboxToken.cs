namespace MivaFen.Inspector
{
	/// <summary>
	/// An OutlineList that places ServerDictionary items near the front instead of appending them.
	/// It keeps a run of related items in arrival order. Its EditSymbol scans forward and uses
	/// QuoteComponent. DisposeMethod builds a reordered copy from back to front and leaves the
	/// stored list as it is.
	/// </summary>
	internal class ToolboxToken : OutlineList
	{
		internal ToolboxToken()
		{
		}

		internal override void ExitAssistant(EmulatorFactory lineAvailable)
		{
			ServerDictionary serverDictionary = lineAvailable as ServerDictionary;
			if ((serverDictionary == null ? PaneManagerContextEditor.SaveLine(1620150) : (serverDictionary.SelectProcess.Count > PaneManagerContextEditor.SaveLine(1620146) ? 1 : 0)) != 0)
			{
				if ((int)serverDictionary.SelectProcess[PaneManagerContextEditor.SaveLine(1620154)].ReplaceTextFile == PaneManagerContextEditor.SaveLine(1620158))
				{
					// A ServerDictionary of the first kind is inserted at a looked-up index
					// instead of being appended as TextFileLayout does.
					this.lineAvailable.Insert(PaneManagerContextEditor.SaveLine(1620162), serverDictionary);
				}
				else if ((addressAvailable == null ? PaneManagerContextEditor.SaveLine(1620174) : ((int)addressAvailable.SelectProcess[PaneManagerContextEditor.SaveLine(1620166)].ReplaceTextFile == PaneManagerContextEditor.SaveLine(1620170) ? 1 : 0)) != 0)
				{
					this.lineAvailable.Insert(PaneManagerContextEditor.SaveLine(1620178), serverDictionary);
					// A new run resets the insertion point to a looked-up index.
					lockMap = PaneManagerContextEditor.SaveLine(1620182);
				}
				else
				{
					this.lineAvailable.Insert(lockMap, serverDictionary);
					// Advancing lockMap after each insert keeps the items of a run in the order
					// they arrived.
					lockMap += PaneManagerContextEditor.SaveLine(1620186);
				}
				addressAvailable = serverDictionary;
			}
			else
			{
				this.lineAvailable.Add(lineAvailable);
			}
		}

		internal override void EditSymbol()
		{
			// This scans from the front, and the first ServerDictionary whose DetachVector stays
			// non-empty ends the scan.
			for (int i = PaneManagerContextEditor.SaveLine(1620190); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(1620211))
			{
				if (lineAvailable[i] is ServerDictionary serverDictionary)
				{
					char[] chars = new char[PaneManagerContextEditor.SaveLine(1620194)];
					PaneManagerContextEditor.ToggleDatabase(chars, 1620198);
					// This uses QuoteComponent where the base uses ChangeDomain. An empty
					// DetachVector afterwards leads to removal, but only above a looked-up index.
					serverDictionary.QuoteComponent(chars);
					if (serverDictionary.DetachVector == "")
					{
						if (i > PaneManagerContextEditor.SaveLine(1620207))
						{
							lineAvailable.RemoveAt(i);
						}
					}
					else
					{
						return;
					}
				}
			}
		}

		internal override OutlineList AttachNetwork()
		{
			return new ToolboxToken();
		}

		/// <summary>
		/// The result is a new WindowOptions that visits the stored items from last to first.
		/// ServerDictionary items are ordered with the same run rules as TextFileLayout, and other
		/// items are appended.
		/// </summary>
		internal override WindowOptions DisposeMethod()
		{
			WindowOptions windowOptions = new WindowOptions();
			ServerDictionary serverDictionary = null;
			int num = PaneManagerContextEditor.SaveLine(1620215);
			for (int num2 = lineAvailable.Count - PaneManagerContextEditor.SaveLine(1620219); (num2 < PaneManagerContextEditor.SaveLine(1620251) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1620255); num2 -= PaneManagerContextEditor.SaveLine(1620247))
			{
				ServerDictionary serverDictionary2 = lineAvailable[num2] as ServerDictionary;
				if (serverDictionary2 != null)
				{
					if ((int)serverDictionary2.SelectProcess[PaneManagerContextEditor.SaveLine(1620223)].ReplaceTextFile == PaneManagerContextEditor.SaveLine(1620227))
					{
						windowOptions.Add(serverDictionary2);
					}
					else if ((serverDictionary == null ? PaneManagerContextEditor.SaveLine(1620239) : ((int)serverDictionary.SelectProcess[PaneManagerContextEditor.SaveLine(1620231)].ReplaceTextFile == PaneManagerContextEditor.SaveLine(1620235) ? 1 : 0)) != 0)
					{
						windowOptions.Add(serverDictionary2);
						// num marks the slot for following items of this run, relative to the end
						// of the new list.
						num = windowOptions.Count - PaneManagerContextEditor.SaveLine(1620243);
					}
					else
					{
						windowOptions.Insert(num, serverDictionary2);
					}
					serverDictionary = serverDictionary2;
				}
				else
				{
					windowOptions.Add(lineAvailable[num2]);
				}
			}
			return windowOptions;
		}
	}
}
