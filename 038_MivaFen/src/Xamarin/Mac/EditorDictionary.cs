/*
 * Fills a float-valued grid from a setting read out of an OutlineStack. The setting is split into
 * tokens, and tokens starting with 'c' or 't' produce boolean masks through SearchMemory. Any
 * other token must be a positive float, applied to the whole grid, the 't' mask, the 'c' mask or
 * both masks together, depending on which selectors came before it. After parsing, if RemoveView
 * still returns null, the whole-grid value comes from cell (0,0) when no uriCount cell is 0;
 * otherwise it is parsed from cancelID.ClearVector under the same key.
 */
using System;
using System.Globalization;

namespace MivaFen.Xamarin.Mac
{
	internal sealed class EditorDictionary : BuilderTable
	{
		internal EditorDictionary(int activeOptions, int parentFilter, byte messageCount)
			: base(activeOptions, parentFilter, messageCount)
		{
		}

		internal EditorDictionary(int activeOptions, int parentFilter, byte messageCount, OutlineStack cancelID)
			: base(activeOptions, parentFilter, messageCount)
		{
			string objectValue = cancelID.IncreaseDevice(TreeNodeService.ClearVector(512331));
			if (objectValue == null)
			{
				throw new ArgumentException(TreeNodeService.ClearVector(512342));
			}
			ViewToken.ToolbarCollection toolbarCollection = new ViewToken.ToolbarCollection(objectValue);
			byte b = 0;
			string text;
			bool[] array = null;
			bool[] array2 = null;
			while (toolbarCollection.DisableComponent())
			{
				text = toolbarCollection.RebuildSolution().ToLower();
				if (text[0] == 'c')
				{
					array2 = SearchMemory(text, idHandle);
					// b tracks the selectors seen before the next value: 1 for 'c', 2 for 't', 3
					// for both. A 'c' after both resets b to 1, so the tokens t, c, c give 2, 3,
					// 1.
					b = ((b == 2) ? ((byte)3) : ((byte)1));
					continue;
				}
				if (text[0] == 't')
				{
					array = SearchMemory(text, variableHandle);
					b = ((b == 1) ? ((byte)3) : ((byte)2));
					continue;
				}
				float num;
				try
				{
					num = float.Parse(text, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
					// An unreadable number aborts construction, and the bad token is appended to
					// the message.
					throw new ArgumentException(TreeNodeService.ClearVector(512395) + text);
				}
				if (num <= 0f)
				{
					throw new ArgumentException(TreeNodeService.ClearVector(512464) + num.ToString());
				}
				if (b == 0)
				{
					DeleteQueue(num);
				}
				else if (b == 2)
				{
					if (array != null)
					{
						for (int num2 = array.Length - 1; num2 >= 0; num2--)
						{
							if (array[num2])
							{
								UnregisterOptions(num2, num);
							}
						}
					}
				}
				else if (b == 1)
				{
					if (array2 != null)
					{
						for (int num3 = array2.Length - 1; num3 >= 0; num3--)
						{
							if (array2[num3])
							{
								OpenTreeNode(num3, num);
							}
						}
					}
				}
				else if (array != null)
				{
					for (int num4 = array.Length - 1; num4 >= 0; num4--)
					{
						if (array2 != null)
						{
							for (int num8 = array2.Length - 1; num8 >= 0; num8--)
							{
								if (array[num4] && array2[num8])
								{
									ReplaceBitmap(num4, num8, num);
								}
							}
						}
					}
				}
				// Selectors apply only to the value that follows them; any selectors after the
				// last value are dropped.
				b = 0;
				array = null;
				array2 = null;
			}
			if (RemoveView() == null)
			{
				int num5 = 0;
				for (int num6 = activeOptions - 1; num6 >= 0; num6--)
				{
					for (int num7 = parentFilter - 1; num7 >= 0; num7--)
					{
						if (uriCount[num6][num7] == 0)
						{
							num5++;
						}
					}
				}
				// Every cell is nonzero here, so the (0,0) value becomes the whole-grid value, and
				// the switch resets the entries that match uriCount[0][0].
				if (num5 == 0)
				{
					DeleteQueue(DisconnectClient(0, 0));
					byte b2 = uriCount[0][0];
					switch (b2)
					{
					case 1:
						for (int num10 = activeOptions - 1; num10 >= 0; num10--)
						{
							if (uriCount[num10][0] == 1)
							{
								uriCount[num10][0] = 0;
							}
						}
						urlEnabled[0] = null;
						break;
					case 2:
						for (int num9 = parentFilter - 1; num9 >= 0; num9--)
						{
							if (uriCount[0][num9] == 2)
							{
								uriCount[0][num9] = 0;
							}
						}
						handlerPosition[0] = null;
						break;
					case 3:
						uriCount[0][0] = 0;
						parentLine[TreeNodeService.ClearVector(511075)] = null;
						break;
					}
					return;
				}
				DeleteQueue(float.Parse(cancelID.ClearVector.IncreaseDevice(TreeNodeService.ClearVector(512331))));
			}
		}
	}
}
