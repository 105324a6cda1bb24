/*
 * Fills a grid with keyword strings from a setting in an OutlineStack, using the same token scheme
 * as the numeric tables. Tokens starting with 'c' and 't' build selection masks, and each keyword
 * token is written to the whole grid, the 't' mask, the 'c' mask or their intersection. Only three
 * keywords are accepted, and when cancelID.CheckNode reports the ClearVector(512594) flag, only
 * the ClearVector(512545) keyword may be used. A default keyword is chosen from that same flag in
 * two cases: when there is no setting, or when there is no whole-grid value after parsing and some
 * uriCount cell is still 0. The properties and the two methods then test the stored strings
 * against these keywords.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal sealed class NodeTable : BuilderTable
	{
		internal NodeTable(int activeOptions, int parentFilter, byte messageCount)
			: base(activeOptions, parentFilter, messageCount)
		{
		}

		internal NodeTable(int activeOptions, int parentFilter, byte messageCount, OutlineStack cancelID)
			: base(activeOptions, parentFilter, messageCount)
		{
			string objectValue = cancelID.IncreaseDevice(TreeNodeService.ClearVector(512583));
			if (objectValue == null)
			{
				// The default for a missing key depends on CheckNode, which also picks the
				// fallback keyword at the end of the constructor.
				if (cancelID.CheckNode(TreeNodeService.ClearVector(512594)))
				{
					DeleteQueue(TreeNodeService.ClearVector(512545));
				}
				else
				{
					DeleteQueue(TreeNodeService.ClearVector(512611));
				}
				return;
			}
			ViewToken.ToolbarCollection toolbarCollection = new ViewToken.ToolbarCollection(objectValue);
			byte b = 0;
			bool[] array = null;
			bool[] array2 = null;
			while (toolbarCollection.DisableComponent())
			{
				string text = toolbarCollection.RebuildSolution().ToLower();
				switch (text[0])
				{
				case 'c':
					array2 = SearchMemory(text, idHandle);
					b = ((b == 2) ? ((byte)3) : ((byte)1));
					break;
				// Text is made lower-case before this switch, so the cases are lower-case too;
				// only the three listed keywords get past the check that follows.
				case 'r':
				case 'd':
				case 'e':
					if (!text.ToUpper().Equals(TreeNodeService.ClearVector(512545).ToUpper()) && !text.ToUpper().Equals(TreeNodeService.ClearVector(512566).ToUpper()) && !text.ToUpper().Equals(TreeNodeService.ClearVector(512611).ToUpper()))
					{
						throw new ArgumentException(TreeNodeService.ClearVector(512630) + text);
					}
					// With the flag set, the two other keywords are rejected even though they
					// passed the check above.
					if (cancelID.CheckNode(TreeNodeService.ClearVector(512594)) && (text.ToUpper().Equals(TreeNodeService.ClearVector(512566).ToUpper()) || text.ToUpper().Equals(TreeNodeService.ClearVector(512611).ToUpper())))
					{
						throw new ArgumentException(TreeNodeService.ClearVector(512709));
					}
					if (b == 0)
					{
						DeleteQueue(text);
					}
					else if (b == 2)
					{
						if (array != null)
						{
							for (int num = array.Length - 1; num >= 0; num--)
							{
								if (array[num])
								{
									UnregisterOptions(num, text);
								}
							}
						}
					}
					else if (b == 1)
					{
						if (array2 != null)
						{
							for (int num2 = array2.Length - 1; num2 >= 0; num2--)
							{
								if (array2[num2])
								{
									OpenTreeNode(num2, text);
								}
							}
						}
					}
					else if (array != null)
					{
						for (int num3 = array.Length - 1; num3 >= 0; num3--)
						{
							if (array2 != null)
							{
								for (int num10 = array2.Length - 1; num10 >= 0; num10--)
								{
									if (array[num3] && array2[num10])
									{
										ReplaceBitmap(num3, num10, text);
									}
								}
							}
						}
					}
					b = 0;
					array = null;
					array2 = null;
					break;
				case 't':
					array = SearchMemory(text, variableHandle);
					// A 't' after both selectors resets b to 2, so the earlier 'c' mask no longer
					// applies to the next keyword.
					b = ((b == 1) ? ((byte)3) : ((byte)2));
					break;
				default:
					// Any token whose first letter is not c, t, r, d or e is rejected.
					throw new ArgumentException(TreeNodeService.ClearVector(512630) + text);
				}
			}
			if (RemoveView() == null)
			{
				int num4 = 0;
				for (int num5 = activeOptions - 1; num5 >= 0; num5--)
				{
					for (int num6 = parentFilter - 1; num6 >= 0; num6--)
					{
						if (uriCount[num5][num6] == 0)
						{
							num4++;
						}
					}
				}
				// No cell of uriCount is 0 here, so the (0,0) keyword is promoted to the whole
				// grid.
				if (num4 == 0)
				{
					DeleteQueue(DisconnectClient(0, 0));
					byte b2 = uriCount[0][0];
					switch (b2)
					{
					case 1:
						for (int num9 = activeOptions - 1; num9 >= 0; num9--)
						{
							if (uriCount[num9][0] == 1)
							{
								uriCount[num9][0] = 0;
							}
						}
						urlEnabled[0] = null;
						break;
					case 2:
						for (int num8 = parentFilter - 1; num8 >= 0; num8--)
						{
							if (uriCount[0][num8] == 2)
							{
								uriCount[0][num8] = 0;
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
				if (cancelID.CheckNode(TreeNodeService.ClearVector(512594)))
				{
					DeleteQueue(TreeNodeService.ClearVector(512545));
				}
				else
				{
					DeleteQueue(TreeNodeService.ClearVector(512611));
				}
			}
		}

		internal bool UnregisterDevice
		{
			get
			{
				// True only when the whole-grid value is the ClearVector(512545) keyword and every
				// uriCount cell in range is 0.
				if (((string)RemoveView()).Equals(TreeNodeService.ClearVector(512545)))
				{
					for (int num = variableHandle - 1; num >= 0; num--)
					{
						for (int num2 = idHandle - 1; num2 >= 0; num2--)
						{
							if (uriCount[num][num2] != 0)
							{
								return false;
							}
						}
					}
					return true;
				}
				return false;
			}
		}

		internal bool FormatGroup
		{
			get
			{
				for (int num = variableHandle - 1; num >= 0; num--)
				{
					for (int num2 = idHandle - 1; num2 >= 0; num2--)
					{
						// Any single cell holding the ClearVector(512545) keyword makes the result
						// false; an empty range gives true.
						if (((string)JoinFile(num, num2)).Equals(TreeNodeService.ClearVector(512545)))
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		internal bool RemoveOutline(int activeOptions, int parentFilter)
		{
			// Checks the cell (activeOptions, parentFilter) returned by DisconnectClient against
			// one keyword; UncheckStore below does the same for another keyword.
			if (((string)DisconnectClient(activeOptions, parentFilter)).Equals(TreeNodeService.ClearVector(512566)))
			{
				return true;
			}
			return false;
		}

		internal bool UncheckStore(int activeOptions, int parentFilter)
		{
			if (((string)DisconnectClient(activeOptions, parentFilter)).Equals(TreeNodeService.ClearVector(512545)))
			{
				return true;
			}
			return false;
		}
	}
}
