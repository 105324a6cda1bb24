/*
 * Converts points and rectangles between two coordinate frames and merges or walks nested
 * AddinHelper trees. The point methods read a frame from a PaneInvoker (SaveStub, or
 * UnregisterWindow when that is null) plus a rotation code from CleanComponent, and apply one of
 * four mappings. OrderPartition maps one way and NavigateXmlFile maps the other. SaveLine and
 * RebuildAddin reuse them on the two corners of a rectangle. The AddinHelper methods share a
 * visited dictionary for recursion, copy named entries from two sources, and look values up
 * through a chain of urlSet parents.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class OutlineSite
	{
		/// <summary>
		/// Returns a new ActionList and leaves the caller's point unchanged, because the
		/// five-argument overload rewrites its argument in place. The frame values come from
		/// SaveStub, falling back to UnregisterWindow.
		/// </summary>
		internal static ActionList OrderPartition (ActionList lineAvailable, PaneInvoker managerInitialized)
		{
			ResourceTree activeFile = managerInitialized.SaveStub;
			if (activeFile == null)
            {
				activeFile = managerInitialized.UnregisterWindow;
            }

			// Copies the point first, so the in-place transform below only touches this copy.
			ActionList returnValue = new ActionList (
				lineAvailable.lineAvailable, lineAvailable.managerInitialized);

			OrderPartition(returnValue, activeFile.SaveLine, activeFile.RebuildAddin,
				activeFile.AttachDrive, activeFile.ToggleDatabase, managerInitialized.CleanComponent);

			return returnValue;
		}

		/// <summary>
		/// Rewrites the point's two fields in place. The four doubles are the frame's values in the
		/// order SaveLine, RebuildAddin, AttachDrive, ToggleDatabase, and messageCollection picks
		/// the mapping. Code 0 subtracts the first value from x and measures y down from the
		/// fourth. For point (10, 20) and frame (2, 3, 50, 100), the result is (8, 80).
		/// </summary>
		internal static void OrderPartition (ActionList lineAvailable,
			double managerInitialized, double currentMessage, double lastPropStore,
			double currentVariable, int messageCollection)
		{
			// These defaults are what gets written back when messageCollection matches none of the
			// branches below.
			double returnX = PaneManagerContextEditor.AttachDrive(28749);
			double returnY = PaneManagerContextEditor.AttachDrive(28757);

			// Each non-zero branch accepts either of two codes. The branches differ in which frame
			// value each axis is measured from, and whether x and y swap.
			if (messageCollection == 0)
			{
				returnX = lineAvailable.lineAvailable - managerInitialized;
				returnY = currentVariable - lineAvailable.managerInitialized;
			}
			else if (messageCollection == PaneManagerContextEditor.SaveLine(28785) || messageCollection == PaneManagerContextEditor.SaveLine(28769))
			{
				returnX = lineAvailable.managerInitialized - currentMessage;
				returnY = lineAvailable.lineAvailable - managerInitialized;
			}
			else if (messageCollection == PaneManagerContextEditor.SaveLine(28789) || messageCollection == PaneManagerContextEditor.SaveLine(28773))
			{
				returnX = lastPropStore - lineAvailable.lineAvailable;
				returnY = lineAvailable.managerInitialized - currentMessage;
			}
			else if (messageCollection == PaneManagerContextEditor.SaveLine(28793) || messageCollection == PaneManagerContextEditor.SaveLine(28777))
			{
				returnX = currentVariable - lineAvailable.managerInitialized;
				returnY = lastPropStore - lineAvailable.lineAvailable;
			}

			// Both results are computed before either field is written, so the second formula
			// still reads the original coordinates.
			lineAvailable.lineAvailable = returnX;
			lineAvailable.managerInitialized = returnY;
		}

		/// <summary>
		/// Builds its result the other way from OrderPartition and returns a fresh ActionList
		/// without changing the input point. The frame and rotation come from the same invoker
		/// fields.
		/// </summary>
		internal static ActionList NavigateXmlFile (ActionList lineAvailable, PaneInvoker managerInitialized)
		{
			ResourceTree activeFile = managerInitialized.SaveStub;
			if (activeFile == null)
            {
				activeFile = managerInitialized.UnregisterWindow;
            }

			double activeX = activeFile.SaveLine;
			double activeY = activeFile.RebuildAddin;
			double activeWidth = activeFile.AttachDrive;
			double activeHeight = activeFile.ToggleDatabase;

			int activeRotation = managerInitialized.CleanComponent;

			ActionList returnValue = NavigateXmlFile(lineAvailable, activeX, activeY, activeWidth, activeHeight, activeRotation);

			return returnValue;
		}

		/// <summary>
		/// Reads the point through SaveLine and RebuildAddin and always allocates a new ActionList
		/// for the result. With code 0, point (8, 80) and frame (2, 3, 50, 100) give x = 2 + 8 = 10
		/// and y = 100 − 80 = 20.
		/// </summary>
		internal static ActionList NavigateXmlFile (ActionList lineAvailable,
			double managerInitialized, double currentMessage, double lastPropStore, double currentVariable, int messageCollection)
		{
			double retX = PaneManagerContextEditor.AttachDrive(28797);
			double retY = PaneManagerContextEditor.AttachDrive(28805);

			// The branch codes here are separate constants from the ones OrderPartition tests, so
			// the pairing of branches between the two methods rests on those values.
			if (messageCollection == 0)
			{
				retX = managerInitialized + lineAvailable.SaveLine;
				retY = currentVariable - lineAvailable.RebuildAddin;
			}
			else if (messageCollection == PaneManagerContextEditor.SaveLine(28833) || messageCollection == PaneManagerContextEditor.SaveLine(28817))
			{
				retX = managerInitialized + lineAvailable.RebuildAddin;
				retY = currentMessage + lineAvailable.SaveLine;
			}
			else if (messageCollection == PaneManagerContextEditor.SaveLine(28837) || messageCollection == PaneManagerContextEditor.SaveLine(28821))
			{
				retX = lastPropStore - lineAvailable.SaveLine;
				retY = currentMessage + lineAvailable.RebuildAddin;
			}
			else if (messageCollection == PaneManagerContextEditor.SaveLine(28841) || messageCollection == PaneManagerContextEditor.SaveLine(28825))
			{
				retX = lastPropStore - lineAvailable.RebuildAddin;
				retY = currentVariable - lineAvailable.SaveLine;
			}

			ActionList returnValue = new ActionList (retX, retY);

			return returnValue;
		}

		/// <summary>
		/// Maps both stored corners with OrderPartition, then builds an origin-plus-size rectangle.
		/// The mapping can flip or swap axes, so which corner is smaller is not known beforehand.
		/// </summary>
		internal static NetworkScope SaveLine (ResourceTree lineAvailable, PaneInvoker managerInitialized)
		{
			ActionList valueLocation = OrderPartition(lineAvailable.ReplaceComponent, managerInitialized);
			ActionList valueWidth = OrderPartition(lineAvailable.EditConfig, managerInitialized);

			// Uses Min and Abs to normalise the result whichever way the corners ended up. Mapped
			// corners (8, 80) and (30, 40) give origin (8, 40) and size (22, 40).
			double valueCollection = Math.Min(valueLocation.SaveLine, valueWidth.SaveLine);
			double valueExclude = Math.Min(valueLocation.RebuildAddin, valueWidth.RebuildAddin);
			double valueNext = Math.Abs(valueWidth.SaveLine - valueLocation.SaveLine);
			double valueAdvance = Math.Abs(valueWidth.RebuildAddin - valueLocation.RebuildAddin);

			NetworkScope returnValue = new NetworkScope(valueCollection, valueExclude, valueNext, valueAdvance);

			return returnValue;
		}

		/// <summary>
		/// Converts an origin-plus-size rectangle back into two corner points. Both corners go
		/// through NavigateXmlFile, and the ResourceTree is built from their coordinates without
		/// reordering.
		/// </summary>
		internal static ResourceTree RebuildAddin (NetworkScope lineAvailable, PaneInvoker managerInitialized)
		{
			ActionList valueLocation = NavigateXmlFile(new ActionList (lineAvailable.ReplaceComponent,
				lineAvailable.AttachDrive), managerInitialized);

			// The far corner is the origin plus ToggleDatabase on x and plus EditConfig on y. For
			// origin (5, 7) and size (10, 4), this is (15, 11).
			ActionList valueWidth = NavigateXmlFile(new ActionList
				(lineAvailable.ReplaceComponent + lineAvailable.ToggleDatabase,
				lineAvailable.AttachDrive + lineAvailable.EditConfig), managerInitialized);

			ResourceTree returnValue = new ResourceTree
				(valueLocation.SaveLine, valueLocation.RebuildAddin, valueWidth.SaveLine, valueWidth.RebuildAddin);

			return returnValue;
		}

		/// <summary>
		/// Walks an AddinHelper tree recursively. The dictionary records every node already visited
		/// and is shared across the whole recursion, so a node reached twice, or through a loop, is
		/// processed only once.
		/// </summary>
		internal static void ReplaceComponent (AddinHelper lineAvailable, Dictionary<AddinHelper, AddinHelper> managerInitialized, int activeMessage)
		{
			// The node is recorded before its children are visited. Without this, a child that
			// leads back to this node would recurse without end.
			if (managerInitialized.ContainsKey(lineAvailable))
            {
				return;
            }

			managerInitialized[lineAvailable] = lineAvailable;

			// Looks at each keyed child of the optionsInitialized entry that has a
			// ComponentProvider. Only those whose stored Component passes the activeMessage check
			// are rebuilt.
			AddinHelper childActive = lineAvailable[SelectionLoader.optionsInitialized] as AddinHelper;
			if (childActive != null)
			{
				string[] collectionList = childActive.PublishProcess;

				for (int i = 0; i < collectionList.Length; i++)
				{
					DriveLoader keyCurrent = SelectionLoader.CheckClient(collectionList[i]);

					AddinHelper childCurrent = childActive[keyCurrent] as AddinHelper;
					if (childCurrent != null)
					{
						ComponentProvider fileSource = childCurrent[ViewTree.lastPropStore] as ComponentProvider;
						if (fileSource != null)
						{
							Component imagePrimary = childCurrent[ViewTree.childVariable] as Component;
							// With no stored Component, the outcome is fixed by a constant.
							// Otherwise it depends on whether the Component's AddMethod equals
							// activeMessage.
							bool versionMatch = imagePrimary == null
								? PaneManagerContextEditor.SaveLine(28853) != 0
								: (imagePrimary.AddMethod == activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(28849);
							if (versionMatch)
							{
								NetworkDictionary objectNetwork = fileSource.ProcessControl as NetworkDictionary;

								string stringName = childCurrent.CleanPackage(IconConverterContextEditor.NavigateXmlFile(31593), "");
								if (stringName == IconConverterContextEditor.NavigateXmlFile(31612))
                                {
									childCurrent[IconConverterContextEditor.NavigateXmlFile(31635)] = objectNetwork.EditView();
								}

								// Leaving the loop here skips the stamp written at the end of this
								// block, so this child is checked again on a later call.
								if ((objectNetwork.DisableAssistant ? 1 : 0) == PaneManagerContextEditor.SaveLine(28857))
                                {
									continue;
                                }

								DirectoryContext objectTable = new DirectoryContext();

                                DirectoryContext processList = objectNetwork.SavePage(objectTable);

                                bool stateIndex = objectNetwork.ResolveNetwork;

                                if ((stateIndex ? 1 : 0) == PaneManagerContextEditor.SaveLine(28861))
                                {
                                    AttachDrive(childCurrent, SelectionLoader.nextKeywords);
                                }

                                // Uses the child's own log entry when present. Otherwise it falls
                                // back to the log entry of an element taken from the
                                // previousOptions list, applying the same conditional AttachDrive
                                // rewrite to that element first.
                                AddinHelper childSubset = childCurrent[SelectionLoader.log] as AddinHelper;
								if (childSubset == null)
                                {
									SolutionList listObjectClass = childCurrent[SelectionLoader.previousOptions] as SolutionList;
									if (listObjectClass != null)
									{
										AddinHelper childId = listObjectClass[PaneManagerContextEditor.SaveLine(28865)] as AddinHelper;
										if (childId != null)
										{
											if ((stateIndex ? 1 : 0) == PaneManagerContextEditor.SaveLine(28869))
                                            {
												AttachDrive(childId, SelectionLoader.nextKeywords);
											}

											childSubset = childId[SelectionLoader.log] as AddinHelper;
										}
									}
								}

								if (childSubset != null)
								{
                                    if ((stateIndex ? 1 : 0) == PaneManagerContextEditor.SaveLine(28873))
                                    {
                                        AttachDrive(childSubset, SelectionLoader.activeVersion);
                                    }

                                    WindowType directNode = new WindowType();
									directNode.RemoveImage = StubService.DisposeMethod(processList);
									directNode[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
									directNode[SelectionLoader.generatorCache] = new Component(processList.Length);

									childSubset[SelectionLoader.parentFilter] = directNode;
									// A rootId entry is added only when objectTable, filled
									// through the SavePage call, has more entries than the
									// threshold. The parentFilter entry is always replaced.
									if (objectTable.Length > PaneManagerContextEditor.SaveLine(28877))
									{
										WindowType versionNext = new WindowType();
										versionNext.RemoveImage = StubService.DisposeMethod(objectTable);
										versionNext[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
										childSubset[SelectionLoader.rootId] = versionNext;
									}
								}

								// Records activeMessage on the child after the rebuild, under the
								// key read by the check above.
								childCurrent[ViewTree.childVariable] = new TextFileAttribute(activeMessage);
							}
						}
					}
				}
			}

			// Recurses into the previousKeywords node of each valuesCollection child whose string
			// entry matches a fixed value, passing the same visited dictionary.
			AddinHelper childStructure = lineAvailable[SelectionLoader.valuesCollection] as AddinHelper;
			if (childStructure != null)
			{
				string[] returnList = childStructure.PublishProcess;
				DriveLoader listIndex = null;
				for (int i = 0; i < returnList.Length; i++)
				{
					listIndex = SelectionLoader.CheckClient(returnList[i]);

					AddinHelper childInstalled = childStructure[listIndex] as AddinHelper;

					if (childInstalled != null)
					{
						string returnFolder = childInstalled.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
						if (returnFolder == IconConverterContextEditor.NavigateXmlFile(21684))
						{
							AddinHelper childNested = childInstalled[SelectionLoader.previousKeywords] as AddinHelper;

							if (childNested != null)
                            {
								ReplaceComponent(childNested, managerInitialized, activeMessage);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rewrites one string entry in place when the index of a marker passes the check. It keeps
		/// the text from a fixed offset past the marker and puts a fixed prefix in front. Otherwise
		/// the entry is left unchanged.
		/// </summary>
		private static void AttachDrive (AddinHelper lineAvailable, DriveLoader managerInitialized)
		{
			string stringValue = lineAvailable.CleanPackage(managerInitialized, "");
			int indexLocation = stringValue.IndexOf(IconConverterContextEditor.NavigateXmlFile(31656));
			if ((indexLocation == PaneManagerContextEditor.SaveLine(28893) ? 1 : 0) == PaneManagerContextEditor.SaveLine(28897))
			{
				stringValue = IconConverterContextEditor.NavigateXmlFile(1671) + stringValue.Substring(indexLocation + PaneManagerContextEditor.SaveLine(28901));
				lineAvailable[managerInitialized] = new DriveLoader(stringValue);
			}
		}

		/// <summary>
		/// Merges seven named sections from two sources into a new AddinHelper. The first source is
		/// copied before the second, and the helper never overwrites a key that is already set. So
		/// where both define the same key, the value from lineAvailable wins.
		/// </summary>
		internal static AddinHelper ToggleDatabase (AddinHelper lineAvailable, AddinHelper managerInitialized)
		{
			AddinHelper returnAttribute = new AddinHelper();

			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31659), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31670), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31687), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31708), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(21855), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31725), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(3019), returnAttribute, lineAvailable);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31659), returnAttribute, managerInitialized);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31670), returnAttribute, managerInitialized);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31687), returnAttribute, managerInitialized);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31708), returnAttribute, managerInitialized);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(21855), returnAttribute, managerInitialized);
			ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(31725), returnAttribute, managerInitialized);
            ToggleDatabase(IconConverterContextEditor.NavigateXmlFile(3019), returnAttribute, managerInitialized);

			// Adds a fixed list of four entries under its own key after both sources are merged.
			SolutionList listIndex = new SolutionList();

			listIndex.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31748)));
			listIndex.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(22952)));
			listIndex.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31757)));
			listIndex.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31772)));

			returnAttribute[IconConverterContextEditor.NavigateXmlFile(31787)] = listIndex;

			return returnAttribute;
		}

		/// <summary>
		/// Copies one named section from activeMessage into managerInitialized. It returns at once
		/// when the source is null or lacks that section, and creates the target section when
		/// missing.
		/// </summary>
		private static void ToggleDatabase (string lineAvailable, AddinHelper managerInitialized, AddinHelper activeMessage)
		{
			if (activeMessage == null || activeMessage[lineAvailable] == null)
            {
				return;
            }

			DriveLoader keyTarget = SelectionLoader.CheckClient(lineAvailable);

			// The lookup uses the DriveLoader form of the name, but a new section is stored under
			// the plain string name.
			AddinHelper childCurrent = managerInitialized[keyTarget] as AddinHelper;
			if (childCurrent == null)
			{
				childCurrent = new AddinHelper();
				managerInitialized[lineAvailable] = childCurrent;
			}

			activeMessage = activeMessage[keyTarget] as AddinHelper;
			if (activeMessage != null)
			{
				string[] valuesList = activeMessage.PublishProcess;

				for (int i = 0; i < valuesList.Length; i++)
				{
					string valueTarget = valuesList[i];

					// Only keys still unset in the target are copied, so values already in place
					// stay as they are.
					if (childCurrent[valueTarget] == null)
                    {
						childCurrent[valueTarget] = activeMessage[valueTarget];
					}
				}
			}
		}

		/// <summary>
		/// Looks up a key on the node, then up the chain of urlSet parents, and returns the first
		/// non-null value. It returns null when the chain runs out.
		/// </summary>
		internal static OptionsConverter EditConfig (AddinHelper lineAvailable, DriveLoader managerInitialized)
		{
			AddinHelper objectFile = null;
			OptionsConverter returnValue = lineAvailable[managerInitialized];
			if (returnValue == null)
			{
				objectFile = lineAvailable[SelectionLoader.urlSet] as AddinHelper;
				while (objectFile != null)
				{
					returnValue = objectFile[managerInitialized];
					if (returnValue != null)
					{
						break;
					}

					AddinHelper nameValue = objectFile[SelectionLoader.urlSet] as AddinHelper;
					// A node whose urlSet parent is itself ends the walk with null. Without this,
					// the loop would never stop.
					if ((object)nameValue == (object)objectFile)
					{
						returnValue = null;
						break;
					}

					objectFile = nameValue;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Tries urlCollection first and then timer, each through the urlSet parent chain. It
		/// returns null when neither yields a SolutionList.
		/// </summary>
		internal static SolutionList RemoveProcess (AddinHelper lineAvailable)
		{
			SolutionList returnValue = EditConfig(lineAvailable, SelectionLoader.urlCollection) as SolutionList;
			if (returnValue == null)
            {
				returnValue = EditConfig(lineAvailable, SelectionLoader.timer) as SolutionList;
			}

			return returnValue;
		}
	}
}
