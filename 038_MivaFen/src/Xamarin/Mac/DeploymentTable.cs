/*
 * Replaces the current element with one entry from a per-index ushort list. The entry is chosen by
 * bits of the page's CheckDatabase masked with the current aspect's AllocateResource. The masked
 * value is shifted right by ToggleForm's trailing-zero count of CheckDatabase. A field value of
 * 0xFF becomes a random pick when RegisterCondition is set. A final value from 1 to the list
 * length selects that entry, 1-based; any other value leaves the element untouched and returns
 * false.
 */
using System;

using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class DeploymentTable : FileStack
	{
		FunctionStream currentCategory;

		internal DeploymentTable(FunctionStream addressInstance)
		{
			currentCategory = addressInstance;
		}

		public override bool PrintDockingPane(PageCollection addressInstance)
		{
			bool success = false;
            OutlineStack currentPage = addressInstance.NavigateConnection;
			ToolbarDesigner state = currentPage.ShowAspect();
			
			int controlHeader = state.TestStub;

			int index = currentCategory.ShowFile.SortLine(state.TestStub);

			if (index >= 0)
			{
				// An index past SaveProject has no replacement list, and an empty list is also
				// skipped.
				if (index < currentCategory.SaveProject.Length)
				{
					ushort[] urlHandle = currentCategory.SaveProject[index];

					int lockHeader = urlHandle.Length;

					if (lockHeader > 0)
					{
                        int parentManager = addressInstance.NavigateConnection.ShowAspect().AllocateResource;
                        int logHandle = addressInstance.CheckDatabase;
                        int activeUrl = ToggleForm(logHandle);

                        int nextWindow = (logHandle & parentManager) >> activeUrl;

						if (nextWindow == 0xFF)
						{
							if (addressInstance.RegisterCondition)
							{
                                addressInstance.NavigateConnection.BuildSolution(0, addressInstance.NavigateConnection.CheckDatabase);

								// Random.Next() is never negative, so % lockHeader + 1 always
								// gives 1 to lockHeader. BuildSolution is called first with 0 and
								// the outline's CheckDatabase.
								nextWindow = new Random().Next() % lockHeader + 1;
							}
						}

						if (nextWindow > 0 && nextWindow <= lockHeader)
						{
							addressInstance.DeleteXmlFile(urlHandle[nextWindow - 1]);
							success = true;
						}
					}
				}
			}

			return success;
		}

		private int ToggleForm(int addressInstance)
		{
			int queryHeader = 32;
			// x & -x keeps only the lowest set bit, and each mask below locates it by subtracting
			// from 32. For example, 8 gives 32, 31, 15, 7, 3, then both later masks miss, so the
			// result is 3. Zero returns 32.
			addressInstance &= -addressInstance;
			if (addressInstance != 0) queryHeader--;
			if ((addressInstance & 0x0000FFFF) != 0) queryHeader -= 16;
			if ((addressInstance & 0x00FF00FF) != 0) queryHeader -= 8;
			if ((addressInstance & 0x0F0F0F0F) != 0) queryHeader -= 4;
			if ((addressInstance & 0x33333333) != 0) queryHeader -= 2;
			if ((addressInstance & 0x55555555) != 0) queryHeader -= 1;
			return queryHeader;
		}
	}
}
