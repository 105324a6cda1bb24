/*
 * Sequence matching shared by the LineType, XmlFileEditor and PackageLayout forms, which
 * OpenToolbar creates from HideEmulator. ToggleAspect matches an input span with
 * ImageSettings.HideDialog. It then checks a span from the span's end with HideDialog and a span
 * from ResolveSolution with SelectAssistant. On success CopyDevice applies nested actions at
 * recorded positions. The 64-entry position buffer in reasonHeader is shared by these steps within
 * one call.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class FormInvoker : DialogService
{
	/// <summary>
	/// Position buffer filled by ImageSettings.HideDialog and rewritten by CopyDevice; CopyDevice
	/// stops any growth that would take it past 64 entries.
	/// </summary>
	protected int[] reasonHeader = new int[64];

	/// <summary>
	/// HideEmulator 1, 2 and 3 pick the subclass; any other value returns null. Each cast throws if
	/// the instance is not of the matching type.
	/// </summary>
	internal static FormInvoker OpenToolbar(DeviceQueue handlerHeader)
	{
		FormInvoker result = null;
		switch (handlerHeader.HideEmulator)
		{
		case 1:
			result = new LineType((IconAttribute)(object)handlerHeader);
			break;
		case 2:
			result = new XmlFileEditor((Assistant)(object)handlerHeader);
			break;
		case 3:
			result = new PackageLayout((ToolboxType)(object)handlerHeader);
			break;
		}
		return result;
	}

	protected bool SaveQueue(ViewEventArgs handlerHeader, int timerID, int[] uriMap, int reasonHeader, int messageToken, int firstVersion, int[] outputInstance, TeltanexScope variableInstance)
	{
		// With SelectAssistant false the test always passes; with it true both extra counts must
		// be zero before ImageSettings.ToggleAspect runs.
		if (handlerHeader.SelectAssistant ? (messageToken == 0 && firstVersion == 0) : true)
		{
			return ImageSettings.ToggleAspect(handlerHeader, timerID, uriMap, reasonHeader, variableInstance.CloseConnection, variableInstance.SelectAssistant);
		}
		return false;
	}

	protected bool ToggleAspect(QueueSettings handlerHeader, int timerID, int[] uriMap, int reasonHeader, int[] messageToken, int firstVersion, int[] outputInstance, int variableInstance, int[] currentLine, TeltanexScope rootLog)
	{
		int selectStore = handlerHeader.ToggleQueue.SelectStore;
		int itemService = 0;
		bool matched = false;
		// itemService receives the end of the matched input; HideDialog is tried only when that
		// end is non-zero.
		if (ImageSettings.HideDialog(handlerHeader, timerID, uriMap, reasonHeader, rootLog.CloseConnection, rootLog.SelectAssistant, ref itemService, this.reasonHeader, null))
		{
			selectStore = itemService;
			matched = itemService != 0 && HideDialog(handlerHeader, rootLog, outputInstance, variableInstance, itemService, ref selectStore);
		}
		// selectStore is the original SelectStore, or the end or failure position that HideDialog
		// wrote, so ViewProcess covers exactly what was examined.
		if (!matched)
		{
			handlerHeader.ToggleQueue.ViewProcess(handlerHeader.ToggleQueue.SelectStore, selectStore);
			return false;
		}
		// SelectAssistant overwrites backtrackStart with its failure position or its final
		// position.
		int backtrackStart = handlerHeader.ToggleQueue.ResolveSolution;
		if (!SelectAssistant(handlerHeader, rootLog, messageToken, firstVersion, ref backtrackStart))
		{
			handlerHeader.ToggleQueue.JoinActivator(backtrackStart, selectStore);
			return false;
		}
		// HideVector covers the whole checked range before nested actions run on timerID + 1
		// positions.
		handlerHeader.ToggleQueue.HideVector(backtrackStart, selectStore);
		CopyDevice(handlerHeader, timerID + 1, this.reasonHeader, currentLine, itemService);
		return true;
	}

	protected virtual ImageSettings.StoreScope SelectActivator()
	{
		return null;
	}

	protected virtual ImageSettings.StoreScope CheckBuilder()
	{
		return null;
	}

	protected virtual ImageSettings.StoreScope CloseConnection()
	{
		return null;
	}

	/// <summary>
	/// Positions EnableContext on messageToken - 1, configures it from timerID, loads the uriMap
	/// values and advances reasonHeader times. The first failing step reports its position; success
	/// reports CheckBuilder + 1 as the end.
	/// </summary>
	protected bool HideDialog(QueueSettings handlerHeader, TeltanexScope timerID, int[] uriMap, int reasonHeader, int messageToken, ref int firstVersion)
	{
		ActivityContext control = handlerHeader.BatchBuildXmlFile;
		control.ShowDockingPane(messageToken - 1);
		control.SelectAssistant(timerID.ReplaceFile, timerID.ShowDockingPane);
		control.ReplaceFile(uriMap, 0);
		int[] actionQueue = new int[1];
		for (int i = 0; i < reasonHeader; i++)
		{
			if (!control.OpenToolbar(actionQueue))
			{
				firstVersion = actionQueue[0];
				return false;
			}
		}
		firstVersion = control.CheckBuilder + 1;
		return true;
	}

	/// <summary>
	/// Same steps as HideDialog but starting at ChangeServer and stepping with SaveQueue. Success
	/// reports CheckBuilder without adding one.
	/// </summary>
	protected virtual bool SelectAssistant(QueueSettings handlerHeader, TeltanexScope timerID, int[] uriMap, int reasonHeader, ref int messageToken)
	{
		ActivityContext control = handlerHeader.BatchBuildXmlFile;
		control.ShowDockingPane(handlerHeader.ToggleQueue.ChangeServer);
		control.SelectAssistant(timerID.SelectActivator, timerID.CheckBuilder);
		control.ReplaceFile(uriMap, 0);
		int[] actionQueue = new int[1];
		for (int i = 0; i < reasonHeader; i++)
		{
			if (!control.SaveQueue(actionQueue))
			{
				messageToken = actionQueue[0];
				return false;
			}
		}
		messageToken = control.CheckBuilder;
		return true;
	}

	/// <summary>
	/// Moves the recorded positions into output coordinates and applies each (index, action) pair
	/// from reasonHeader. After every action that changes the total length it shifts the later
	/// positions.
	/// </summary>
	internal static void CopyDevice(QueueSettings handlerHeader, int timerID, int[] uriMap, int[] reasonHeader, int messageToken)
	{
		FormContext firstVersion = handlerHeader.ToggleQueue;
		int changeServer = firstVersion.ChangeServer;
		// Offset between ChangeServer and SelectStore; e.g. ChangeServer 10, SelectStore 7 and
		// messageToken 9 give offset 3 and end 12.
		int outputInstance = changeServer + messageToken - firstVersion.SelectStore;
		int variableInstance = changeServer - firstVersion.SelectStore;
		for (int i = 0; i < timerID; i++)
		{
			uriMap[i] += variableInstance;
		}
		for (int j = 0; j < reasonHeader.Length; j += 2)
		{
			// Only the low 16 bits count; pairs naming an index at or beyond the position count
			// are skipped.
			int inputIndex = reasonHeader[j] & 0xFFFF;
			if (inputIndex >= timerID)
			{
				continue;
			}
			// Length before this action; positions at or past it are skipped.
			int previousLength = firstVersion.ChangeServer + firstVersion.BuildRegistry;
			if (uriMap[inputIndex] < previousLength)
			{
				// If the cursor cannot reach the position, all remaining pairs are dropped.
				if (!firstVersion.ToggleActivity(uriMap[inputIndex]))
				{
					break;
				}
				if (handlerHeader.ConnectClient(reasonHeader[j + 1] & 0xFFFF))
				{
					// Change in total length caused by the action; zero needs no shifting.
					int delta = firstVersion.ChangeServer + firstVersion.BuildRegistry - previousLength;
					if (delta == 0)
					{
						continue;
					}
					outputInstance += delta;
					// If the end falls before the acted-on position, delta grows so the end lands
					// on that position.
					if (outputInstance < uriMap[inputIndex])
					{
						delta += uriMap[inputIndex] - outputInstance;
						outputInstance = uriMap[inputIndex];
					}
					int currentLine = inputIndex + 1;
					// Shrinking is capped at the entries after inputIndex; e.g. inputIndex 1 and 4
					// positions allow at most -2.
					if (delta <= 0)
					{
						delta = Math.Max(delta, currentLine - timerID);
						currentLine -= delta;
					}
					else if (delta + timerID > 64)
					{
						// Growth beyond the 64-entry buffer stops all further pairs.
						break;
					}
					// Array.Copy is safe for overlapping ranges, so one copy shifts the entries up
					// or down.
					Array.Copy(uriMap, currentLine, uriMap, currentLine + delta, timerID - currentLine);
					currentLine += delta;
					timerID += delta;
					// New slots after inputIndex get consecutive positions; e.g. [10,11] with
					// inputIndex 0 and delta 2 becomes [10,11,12,13].
					for (int k = inputIndex + 1; k < currentLine; k++)
					{
						uriMap[k] = uriMap[k - 1] + 1;
					}
					// Every entry after the new slots moves by delta.
					for (; currentLine < timerID; currentLine++)
					{
						uriMap[currentLine] += delta;
					}
				}
			}
		}
		// Leaves the cursor at the end of the match, including length changes.
		firstVersion.ToggleActivity(outputInstance);
	}

	/// <summary>
	/// Matches entry i of a sequence against the i-th GroupHelper. AttachEmulator is the identity
	/// array 0..n-1 passed as the values to match, and GenerateIcon asks that helper whether it
	/// holds the item's DeletePath.
	/// </summary>
	internal class TemplateConverter : ImageSettings.StoreScope
	{
		private GroupHelper[] handlerHeader;

		private int[] timerID;

		internal int[] AttachEmulator => timerID;

		internal TemplateConverter(GroupHelper[] handlerHeader)
		{
			this.handlerHeader = handlerHeader;
			timerID = new int[handlerHeader.Length];
			for (int i = 0; i < timerID.Length; i++)
			{
				timerID[i] = i;
			}
		}

		internal override bool GenerateIcon(AspectTable handlerHeader, int timerID, object uriMap)
		{
			return this.handlerHeader[timerID].OpenTeltanex(handlerHeader.DeletePath);
		}
	}

	internal class OutlineHelper : ImageSettings.StoreScope
	{
		internal OutlineHelper()
		{
		}

		internal override bool GenerateIcon(AspectTable handlerHeader, int timerID, object uriMap)
		{
			// The PluginContext passed as data gives the item's class value, which must equal the
			// expected value in timerID.
			return ((PluginContext)uriMap).BuildAction(handlerHeader.DeletePath) == timerID;
		}
	}

	private enum DeviceAttribute : int
	{
		handlerHeader,
		timerID,
		uriMap
	}
}
