/*
 * Base for context matchers: AllocateResource builds a DirectoryFactory, DialogEditor or
 * GroupLoader for AllocateDirectory 1, 2 or 3, and null otherwise. EnableMemory runs three passes
 * in order. The first matches from the current position, the second steps from lastNode and the
 * third steps from the outline's ClearDisk. Each failure restores the outline before returning
 * false. On success TestMemory records the span, and NavigateConnection re-bases the matched
 * positions and applies nested records.
 */
using System;
using System.Linq;

using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class ViewResolver : FileStack
	{
		/// <summary>
		/// Scratch buffer filled by the first pass and shifted in place by NavigateConnection. Its
		/// length of 64 is the limit that NavigateConnection checks before growing.
		/// </summary>
		protected int[] urlHandle = new int[64];

		public ViewResolver ()
		{
		}

		/// <summary>
		/// Each case casts through object to the type that its number names, and a mismatched type
		/// throws InvalidCastException.
		/// </summary>
		internal static ViewResolver AllocateResource(ActivatorTree addressInstance)
		{
			ViewResolver resolver = null;

			switch (addressInstance.AllocateDirectory)
			{
				case 1 :
					resolver = new DirectoryFactory((StubEditor)(object)addressInstance);
					break;

				case 2 :
					resolver = new DialogEditor((LineEventArgs)(object)addressInstance);
					break;

				case 3 :
					resolver = new GroupLoader((ConfigProvider)(object)addressInstance);
					break;
			}

			return resolver;
		}

		protected bool AllocateReference(FunctionOptions addressInstance, 
			int queryHeader, int[] currentCategory, int urlHandle, 
			int lockHeader, int parentManager, int[] logHandle, DirectorySettings activeUrl)
		{
			// Matching proceeds only when BuildActivity is off or both counts are zero; otherwise
			// the result is false.
			if (!addressInstance.BuildActivity || (lockHeader == 0 && parentManager == 0))
			{
				return AspectList.EnableMemory(addressInstance, queryHeader, currentCategory, urlHandle, activeUrl.ProcessLine, activeUrl.BuildActivity);
			}

			return false;

		}

		protected bool EnableMemory(PageCollection addressInstance, 
			int queryHeader, int[] currentCategory, int urlHandle, 
			int[] lockHeader, int parentManager, 
			int[] logHandle, int activeUrl, int[] namesCount,
			DirectorySettings nextWindow)
		{
			// The start position is saved so that a failure in the first pass can be rolled back
			// to it.
			int position = addressInstance.NavigateConnection.ListSelection;

			int lastNode = 0;

			if (!AspectList.BatchBuildTemplate(addressInstance, queryHeader, currentCategory, urlHandle, nextWindow.ProcessLine, nextWindow.BuildActivity, ref lastNode, this.urlHandle, null))
			{
				//Roll back changes.
				addressInstance.NavigateConnection.AttachOptions(addressInstance.NavigateConnection.ListSelection, position);
				return false;
			}

			position = lastNode;

			// A lastNode of 0 counts as failure without running the second pass.
			if (position == 0 || !BatchBuildTemplate(addressInstance, nextWindow, logHandle, activeUrl, lastNode, ref position))
			{
				addressInstance.NavigateConnection.AttachOptions(addressInstance.NavigateConnection.ListSelection, position);
				return false;
			}

			// connectNode starts as OpenStream. BuildActivity overwrites it with either the end
			// reached or the failing position.
			int connectNode = addressInstance.NavigateConnection.OpenStream;
			
			if (!BuildActivity(addressInstance, nextWindow, lockHeader, parentManager, ref connectNode))
			{
				addressInstance.NavigateConnection.InsertDatabase(connectNode, position);
				return false;
			}

			addressInstance.NavigateConnection.TestMemory(connectNode, position);
			// queryHeader + 1 includes the starting element in the count of matched positions.
			NavigateConnection(addressInstance, queryHeader + 1, this.urlHandle, namesCount, lastNode);

			return true;
		}

		protected virtual AspectList.OptionsStack PrintServer()
		{
			return null;
		}

		protected virtual AspectList.OptionsStack ConnectActivity()
		{
			return null;
		}

		protected virtual AspectList.OptionsStack ProcessLine()
		{
			return null;
		}

		protected bool BatchBuildTemplate(PageCollection addressInstance,
			DirectorySettings queryHeader, int[] currentCategory, int urlHandle,
			int lockHeader, ref int parentManager)
		{
			LineLayout layout = addressInstance.ReduceMenu;

			layout.DisconnectPlugin(lockHeader - 1);
			layout.BuildActivity(queryHeader.DisconnectCommand, queryHeader.DisconnectPlugin);
			layout.DisconnectCommand(currentCategory, 0);

			int[] result = new int[1];

			// Every one of the urlHandle steps must succeed, and the first failure stores
			// result[0] in parentManager. On success, parentManager is one past ConnectActivity;
			// for example, 7 gives 8.
			for (int y = 0; y < urlHandle; y++)
			{
				if (!layout.AllocateResource(result))
				{
					parentManager = result[0];
					return false;
				}
			}

			parentManager = layout.ConnectActivity + 1;
			return true;
		}

		protected virtual bool BuildActivity(PageCollection addressInstance,
			DirectorySettings queryHeader, int[] currentCategory, int urlHandle, 
			ref int lockHeader)
		{
			LineLayout layout = addressInstance.ReduceMenu;

			// This pass starts from the outline's ClearDisk rather than a passed position, and it
			// steps with AllocateReference.
			layout.DisconnectPlugin(addressInstance.NavigateConnection.ClearDisk);
			layout.BuildActivity(queryHeader.PrintServer, queryHeader.ConnectActivity);
			layout.DisconnectCommand(currentCategory, 0);

			int[] result = new int[1];

			for (int y = 0; y < urlHandle; y++)
			{
				if (!layout.AllocateReference(result))
				{
					lockHeader = result[0];
					return false;
				}
			}

			// Unlike BatchBuildTemplate, the end here is ConnectActivity itself, with no + 1.
			lockHeader = layout.ConnectActivity;
			return true;
		}

		/// <summary>
		/// Converts matched positions from ListSelection terms to ClearDisk terms. It then walks
		/// urlHandle in pairs: the low 16 bits of the first int pick a slot, and those of the
		/// second name an action for UpdateDisk. When an action changes ClearDisk + DeleteXmlFile,
		/// the later positions and the end position adjacentMove are shifted by that change.
		/// Finally RegisterConfig receives the end position.
		/// </summary>
		internal static void NavigateConnection(PageCollection addressInstance, int queryHeader, int[] currentCategory, int[] urlHandle, int lockHeader)
		{
			OutlineStack currentPage = addressInstance.NavigateConnection;

			int baseSelection = currentPage.ClearDisk;

			// adjacentMove is the end position lockHeader expressed in ClearDisk terms. For
			// example, ClearDisk 10, ListSelection 4 and lockHeader 7 give 13.
			int adjacentMove = baseSelection + lockHeader - currentPage.ListSelection;

			int actualMove = baseSelection - currentPage.ListSelection;

			for (int u = 0; u < queryHeader; u++)
			{
				currentCategory[u] += actualMove;
			}

			for (int t = 0; t < urlHandle.Length; t += 2)
			{

				int slot = (urlHandle[t] & 65535);

				// Slots at or past the current count are ignored, as are positions already beyond
				// the outline's end.
				if (slot < queryHeader)
				{

					int listSelection = currentPage.ClearDisk + currentPage.DeleteXmlFile;
					if (currentCategory[slot] < listSelection)
					{
						if (!currentPage.RegisterConfig(currentCategory[slot]))
						{
							break;
						}

						if (addressInstance.UpdateDisk(urlHandle[t + 1] & 65535))
						{

							// level is how many elements the action added (positive) or removed
							// (negative).
							int level = currentPage.ClearDisk + currentPage.DeleteXmlFile - listSelection;

							if (level != 0)
							{
								adjacentMove += level;

								// If the end falls before the slot's position, it is raised to
								// that position and level grows by the gap.
								if (adjacentMove < currentCategory[slot])
								{
									level += currentCategory[slot] - adjacentMove;
									adjacentMove = currentCategory[slot];
								}

								int last = slot + 1;

								if (level > 0)
								{
									// Growth beyond the 64-entry buffer stops the walk.
									if (level + queryHeader > 64)
									{
										break;
									}
								}
								else
								{
									// Shrinkage is limited to the entries after the slot, and last
									// moves past the ones being dropped.
									level = System.Math.Max(level, last - queryHeader);
									last += -level;
								}

								// Array.Copy handles the overlap in either direction, so no entry is
								// overwritten before it is moved.
								Array.Copy(currentCategory, last, currentCategory, last + level, queryHeader - last);
								last += level;
								queryHeader += level;
								// New entries get consecutive positions after the slot, and the
								// shifted entries move by level. For example, [5,6,7] with slot 0
								// and level 2 becomes [5,6,7,8,9].
								for (int i = slot + 1; i < last; i++)
								{
									currentCategory[i] = currentCategory[i - 1] + 1;
								}
								for (; last < queryHeader; last++)
								{
									currentCategory[last] = currentCategory[last] + level;
								}

							}
						}
					}

				}
			}

			bool success = currentPage.RegisterConfig(adjacentMove);
		}

		/// <summary>
		/// Matcher whose position i tests the element's stub against table i. JoinPlugin is the
		/// identity array built once, so the i-th match uses the i-th table.
		/// </summary>
		internal class DriveScope : AspectList.OptionsStack
		{
			private SolutionSet[] addressInstance;
			private int[] queryHeader;

			internal DriveScope(SolutionSet[] addressInstance)
			{
				this.addressInstance = addressInstance;
				queryHeader = new int[addressInstance.Length];
				for (int index = 0; index < queryHeader.Length; index++)
				{
					queryHeader[index] = index;
				}
			}

			internal int[] JoinPlugin
			{ 
				get 
				{
					return queryHeader; 
				}
			}

			internal override bool ExtractWindow(ToolbarDesigner addressInstance, int queryHeader, object currentCategory)
			{
				return this.addressInstance[queryHeader].AllocateStore(addressInstance.TestStub);
			}
		}

		internal class CommandCollection : AspectList.OptionsStack
		{
			internal CommandCollection()
			{
			}

			/// <summary>
			/// The context is cast to ActivatorList, and the match passes when the element's class
			/// there equals the expected value.
			/// </summary>
			internal override bool ExtractWindow(ToolbarDesigner addressInstance, int queryHeader, object currentCategory)
			{
				return ((ActivatorList)currentCategory).ViewTemplate(addressInstance.TestStub) == queryHeader;
			}
		}

		private enum PluginStack
		{
			addressInstance = 0,
			queryHeader = 1,
			currentCategory = 2,
		}
	}
}
