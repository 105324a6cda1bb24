/*
 * Converts image data for images with one or three components. At construction it picks a layout
 * and a converter object based on the component count. FormatServer then rescales each component's
 * samples into a clamped range and runs that converter over the whole set. Per-component scratch
 * buffers are allocated once in DisposePackage and reused on every call.
 */
using System;

namespace MivaFen.Uwp
{
	internal class ViewDesigner : OptionsSerializer
	{
		internal const char syncObjectInitialized = '_';

		internal MenuResolver outputMap;

		internal ActionLayout cancelInstance;

		private readonly ActionLayout optionsID;

		private readonly object currentNode;

		private DomainFactory[] uriList;

		private DirectoryStack[] valuesCollection;

		protected internal ViewDesigner(RegistryManager versionID, ResourceTree lastData)
			: base(versionID, lastData)
		{
			// Runs first so the per-component buffers exist. ReplaceDockingPane then sets
			// outputMap and cancelInstance, and the converter built below needs that layout.
			DisposePackage();
			optionsID = ReplaceDockingPane(lastData);
			// One component gets a ConnectionCollection bound to component 0's range and offset.
			// Three components get a DiskManager over all the ranges.
			if (queryEnabled == 1)
			{
				currentNode = new ConnectionCollection(optionsID, colorCollection[0], rootFilter[0]);
			}
			else
			{
				currentNode = new DiskManager(optionsID, colorCollection);
			}
		}

		protected internal static readonly string logLength = System.Environment.NewLine;

		internal static RegistryManager ReplaceRegistry(RegistryManager versionID, ResourceTree lastData)
		{
			return new ViewDesigner(versionID, lastData);
		}

		internal override ResourceLayout FormatServer(ResourceLayout versionID, int lastData)
		{
			if (queryEnabled != 1 && queryEnabled != 3)
			{
				return categoryCollection.FormatServer(versionID, lastData);
			}
			// The kind of sample storage: 3 takes the int path and 4 takes the double path. Any
			// other value throws inside the loop.
			int colorInitialized = versionID.BatchBuildDrive;
			for (int runBatch = 0; runBatch < queryEnabled; runBatch++)
			{
				// For each component, the shift count comes from categoryCollection, the offset
				// from rootFilter and the upper bound from colorCollection.
				int varIsDir = categoryCollection.DeleteConnection(runBatch);
				int adminInstance = rootFilter[runBatch];
				int bufferSites = colorCollection[runBatch];
				switch (colorInitialized)
				{
					case 3:
						{
							OptionsSerializer.TogglePane(activeReason[runBatch], versionID);
							OptionsSerializer.TogglePane(valuesCollection[runBatch], versionID);
							OptionsSerializer.TogglePane(propStoreInstance[runBatch], versionID);
							OptionsSerializer.ReduceCondition = versionID;
							userData[runBatch] = (int[])activeReason[runBatch].UnregisterStub;
							propStoreInstance[runBatch] = (DirectoryStack)categoryCollection.QuoteDialog(propStoreInstance[runBatch], runBatch);
							syncObjectInstance[runBatch] = propStoreInstance[runBatch].SortImage;
							for (int y = 0; y < versionID.currentData; y++)
							{
								// Each source row starts at firstOptions plus y times the row
								// stride and spans pathInstance samples. Output rows use the
								// target's own start and stride.
								int sourcePos = propStoreInstance[runBatch].firstOptions + y * propStoreInstance[runBatch].childContainer;
								int requiredPath = sourcePos + propStoreInstance[runBatch].pathInstance;
								int destinationPos = versionID.firstOptions + y * versionID.childContainer;
								for (int x = sourcePos; x < requiredPath; )
								{
									int correctedLocation = syncObjectInstance[runBatch][x];
									int adjustedPos = (correctedLocation >> varIsDir) + adminInstance;
									// The sample is shifted, offset, then clamped to 0..max. With
									// shift 2, offset 0 and max 255, sample 1000 gives 250, and
									// sample 2000 gives 500, which is clamped to 255.
									userData[runBatch][destinationPos] = (adjustedPos < 0) ? 0 : ((adjustedPos > bufferSites) ? bufferSites : adjustedPos);
									x++;
									destinationPos++;
								}
							}
							break;
						}

					case 4:
						{
							OptionsSerializer.TogglePane(keywordsCache[runBatch], versionID);
							OptionsSerializer.TogglePane(uriList[runBatch], versionID);
							OptionsSerializer.TogglePane(filterEnabled[runBatch], versionID);
							OptionsSerializer.ReduceCondition = versionID;
							previousFont[runBatch] = (double[])keywordsCache[runBatch].UnregisterStub;
							filterEnabled[runBatch] = (DomainFactory)categoryCollection.QuoteDialog(filterEnabled[runBatch], runBatch);
							firstCancel[runBatch] = filterEnabled[runBatch].ReduceComponent;
							for (int j = 0; j < versionID.currentData; j++)
							{
								int sourcePos = filterEnabled[runBatch].firstOptions + j * filterEnabled[runBatch].childContainer;
								int requiredPath = sourcePos + filterEnabled[runBatch].pathInstance;
								int destinationPos = versionID.firstOptions + j * versionID.childContainer;
								for (int x = sourcePos; x < requiredPath; )
								{
									double correctedLocation = firstCancel[runBatch][x];
									// Same rescale in floating point, dividing by 2^shift. With
									// shift 1 and offset 0.5, sample 6.0 gives 3.5 before
									// clamping.
									double adjustedPos = correctedLocation / (1 << varIsDir) + adminInstance;
									previousFont[runBatch][destinationPos] = (adjustedPos < 0) ? 0 : ((adjustedPos > bufferSites) ? bufferSites : adjustedPos);
									x++;
									destinationPos++;
								}
							}
							break;
						}

					default:
						{
							throw new System.ArgumentException("Invalid source datablock Type");
						}
				}
			}
			switch (colorInitialized)
			{
				case 3:
					{
						// A single component is converted on its own at index lastData. Three
						// components are converted together as arrays.
						if (queryEnabled == 1)
						{
							((ConnectionCollection)currentNode).RemoveProject(activeReason[lastData], valuesCollection[lastData]);
						}
						else
						{
							((DiskManager)currentNode).SortWindow(activeReason, valuesCollection);
						}
						// The result takes its data from component lastData's buffers after
						// conversion.
						versionID.userDataAvailable = propStoreInstance[lastData].userDataAvailable;
						versionID.UnregisterStub = valuesCollection[lastData].UnregisterStub;
						break;
					}

				case 4:
					{
						if (queryEnabled == 1)
						{
							((ConnectionCollection)currentNode).RemoveProject(keywordsCache[lastData], uriList[lastData]);
						}
						else
						{
							((DiskManager)currentNode).SortWindow(keywordsCache, uriList);
						}
						versionID.userDataAvailable = filterEnabled[lastData].userDataAvailable;
						versionID.UnregisterStub = uriList[lastData].UnregisterStub;
						break;
					}

				default:
					{
						throw new System.ArgumentException("invalid source datablock Type");
					}
			}
			// The output is described as packed from index 0, with a stride equal to the row width
			// pathInstance.
			versionID.firstOptions = 0;
			versionID.childContainer = versionID.pathInstance;
			return versionID;
		}

		internal override ResourceLayout QuoteDialog(ResourceLayout versionID, int lastData)
		{
			return FormatServer(versionID, lastData);
		}

		private void DisposePackage()
		{
			// Allocates one DirectoryStack and one DomainFactory per component, reused by both the
			// int and the double paths of FormatServer.
			valuesCollection = new DirectoryStack[queryEnabled];
			uriList = new DomainFactory[queryEnabled];
			for (int i = 0; i < queryEnabled; i++)
			{
				valuesCollection[i] = new DirectoryStack();
				uriList[i] = new DomainFactory();
			}
		}

		private ActionLayout ReplaceDockingPane(ResourceTree versionID)
		{
			switch (queryEnabled)
			{
				case 1:
					{
						outputMap = SymbolToken.ViewDialog(versionID);
						cancelInstance = outputMap.EditView();
						// A one-component image must use the single-entry layout (RemoveProject
						// 0), and a three-component image needs the three-entry layout
						// (RemoveProject 1). Any other component count throws.
						if (cancelInstance.RemoveProject != 0)
						{
							throw new System.ArgumentException("wrong ICCProfile Type for image");
						}
						break;
					}

				case 3:
					{
						outputMap = ContextStream.ViewDialog(versionID);
						cancelInstance = outputMap.EditView();
						if (cancelInstance.RemoveProject != 1)
						{
							throw new System.ArgumentException("wrong ICCProfile Type for image");
						}
						break;
					}

				default:
					{
						throw new System.ArgumentException("illegal number of components (" + queryEnabled + ") in image");
					}
			}
			return cancelInstance;
		}
	}
}
