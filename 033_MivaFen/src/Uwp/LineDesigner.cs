/*
 * Collects the indirect objects (DockingPaneList values) reachable from a dictionary, walking
 * arrays, dictionaries and containers with an explicit stack instead of recursion. The instance
 * CloneDrive(GroupSet) marks what it visits through each object's ProcessObject context ID and
 * returns the objects in visit order. The static CloneDrive and AttachDevice keep their own
 * visited dictionary and leave the objects untouched. AttachDevice confines the walk to one page
 * by not entering containers typed /Page or /Pages. Tree-node containers (CosContainer) are
 * recorded but never walked into.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
namespace MivaFen.Uwp
{
	internal class LineDesigner : PdfCosDictionaryContainer
	{
		internal LineDesigner()
		{
		}
		
		internal LineDesigner(PdfCosDictionary versionID)
			: base(versionID)
		{
		}
		/// <summary>
		/// Returns the reachable indirect objects not yet processed in versionID's context, in pop
		/// order: depth first, with later-pushed children first. Because ProcessObject records the
		/// context, a second call with the same context returns an empty list. Shared or cyclic
		/// references are listed once.
		/// </summary>
		internal LinkedList<DockingPaneList> CloneDrive(GroupSet versionID)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(this);
			LinkedList<DockingPaneList> linkedList = new LinkedList<DockingPaneList>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				// Early exit for containers already processed in this context; ProcessObject below
				// would reject them anyway.
				if (pdfCosObject.Type == PdfCosObjectType.Cos && (pdfCosObject as PdfCosDictionaryContainer).TestDomain(versionID.Allocate))
				{
					continue;
				}
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.CosContainer:
				{
					TreeNodeResolver treeNodeResolver = pdfCosObject as TreeNodeResolver;
					// CosContainer objects are collected, but their contents are not pushed.
					if (treeNodeResolver.ProcessObject(versionID))
					{
						LinkedListNode<DockingPaneList> linkedListNode = linkedList.AddLast(treeNodeResolver);
					}
					break;
				}
				case PdfCosObjectType.Cos:
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
					if (pdfCosDictionaryContainer.ProcessObject(versionID))
					{
						LinkedListNode<DockingPaneList> linkedListNode2 = linkedList.AddLast(pdfCosDictionaryContainer);
						// Children are pushed only on a container's first visit, which is what
						// ends cycles through containers.
						foreach (KeyValuePair<PdfCosName, PdfCosObject> current in pdfCosDictionaryContainer.JoinResource)
						{
							pdfCosObject = current.Value;
							PdfCosObjectType type = pdfCosObject.Type;
							// Only composite values are pushed; other types are not walked.
							if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
							{
								stack.Push(pdfCosObject);
							}
						}
					}
					break;
				}
				// Plain dictionaries have no context ID, so they are walked every time they are
				// reached.
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					foreach (KeyValuePair<PdfCosName, PdfCosObject> current2 in pdfCosDictionary.JoinResource)
					{
						pdfCosObject = current2.Value;
						PdfCosObjectType type = pdfCosObject.Type;
						if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
					}
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArrayContainer pdfCosArrayContainer = pdfCosObject as PdfCosArrayContainer;
					// A plain PdfCosArray is not collected. An array container is collected once,
					// but its elements are pushed on every visit.
					if (pdfCosArrayContainer != null && pdfCosArrayContainer.ProcessObject(versionID))
					{
						linkedList.AddLast(pdfCosArrayContainer);
					}
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					for (int i = 0; i < pdfCosArray.Length; i++)
					{
						pdfCosObject = pdfCosArray[i];
						PdfCosObjectType type = pdfCosObject.Type;
						if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
					}
					break;
				}
				}
			}
			return linkedList;
		}
		/// <summary>
		/// Same as the static overload, starting from this object.
		/// </summary>
		internal Dictionary<DockingPaneList, bool> CloneDrive()
		{
			return CloneDrive(this);
		}
		/// <summary>
		/// Returns every reachable indirect object as a key, with values always true, without
		/// changing any object's context IDs, so it can be called repeatedly. Containers are
		/// checked against the dictionary both when pushed and when popped, because one container
		/// can be pushed twice from different parents before it is first popped.
		/// </summary>
		internal static Dictionary<DockingPaneList, bool> CloneDrive(PdfCosObject versionID)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(versionID);
			Dictionary<DockingPaneList, bool> dictionary = new Dictionary<DockingPaneList, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.CosContainer:
				{
					TreeNodeResolver treeNodeResolver = pdfCosObject as TreeNodeResolver;
					if (!dictionary.ContainsKey(treeNodeResolver))
					{
						dictionary[treeNodeResolver] = true;
					}
					break;
				}
				case PdfCosObjectType.Cos:
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
					if (!dictionary.ContainsKey(pdfCosDictionaryContainer))
					{
						dictionary[pdfCosDictionaryContainer] = true;
						string[] keys = pdfCosDictionaryContainer.Keys;
						for (int i = 0; i < keys.Length; i++)
						{
							string key = keys[i];
							pdfCosObject = pdfCosDictionaryContainer[key];
							PdfCosObjectType type = pdfCosObject.Type;
							// Cos children pass the visited check before being pushed; other
							// composites are always pushed.
							if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary)
							{
								stack.Push(pdfCosObject);
							}
							else
							{
								if (type == PdfCosObjectType.Cos)
								{
									if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										stack.Push(pdfCosObject);
									}
								}
							}
						}
					}
					break;
				}
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] keys = pdfCosDictionary.Keys;
					for (int i = 0; i < keys.Length; i++)
					{
						string key = keys[i];
						pdfCosObject = pdfCosDictionary[key];
						PdfCosObjectType type = pdfCosObject.Type;
						if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
						else
						{
							if (type == PdfCosObjectType.Cos)
							{
								if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
								{
									stack.Push(pdfCosObject);
								}
							}
						}
					}
					break;
				}
				case PdfCosObjectType.Array:
				{
					// flag stays true for plain arrays, which are walked every time they are
					// reached. An array container already in the dictionary is not walked again.
					bool flag = true;
					PdfCosArrayContainer pdfCosArrayContainer = pdfCosObject as PdfCosArrayContainer;
					if (pdfCosArrayContainer != null)
					{
						if (!dictionary.ContainsKey(pdfCosArrayContainer))
						{
							dictionary[pdfCosArrayContainer] = true;
						}
						else
						{
							flag = false;
						}
					}
					if (flag)
					{
						PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
						for (int i = 0; i < pdfCosArray.Length; i++)
						{
							pdfCosObject = pdfCosArray[i];
							PdfCosObjectType type = pdfCosObject.Type;
							if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary)
							{
								stack.Push(pdfCosObject);
							}
							else
							{
								if (type == PdfCosObjectType.Cos)
								{
									if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										stack.Push(pdfCosObject);
									}
								}
							}
						}
					}
					break;
				}
				}
			}
			return dictionary;
		}
		
		/// <summary>
		/// Works like the static CloneDrive but treats versionID as a page. Containers typed /Page
		/// or /Pages are neither collected nor entered, so references to the page tree or to other
		/// pages do not pull in their objects.
		/// </summary>
		internal Dictionary<DockingPaneList, bool> AttachDevice(PdfCosDictionary versionID)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(versionID);
			// Clears the root's /Type; if the root is a container, the /Page check below would
			// otherwise stop the walk at the root itself.
			versionID[Core.PdfNames.Type] = null;
			Dictionary<DockingPaneList, bool> dictionary = new Dictionary<DockingPaneList, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.CosContainer:
				{
					TreeNodeResolver treeNodeResolver = pdfCosObject as TreeNodeResolver;
					if (!dictionary.ContainsKey(treeNodeResolver))
					{
						dictionary[treeNodeResolver] = true;
					}
					break;
				}
				case PdfCosObjectType.Cos:
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
					// Only containers are checked for /Type; a direct dictionary typed /Page is
					// still walked.
					string text = pdfCosDictionaryContainer.JoinForm("/Type", "");
					if (text == "/Page" || text == "/Pages")
					{
						break;
					}
					if (!dictionary.ContainsKey(pdfCosDictionaryContainer))
					{
						dictionary[pdfCosDictionaryContainer] = true;
						string[] keys = pdfCosDictionaryContainer.Keys;
						for (int i = 0; i < keys.Length; i++)
						{
							string key = keys[i];
							pdfCosObject = pdfCosDictionaryContainer[key];
							PdfCosObjectType type = pdfCosObject.Type;
							if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary)
							{
								stack.Push(pdfCosObject);
							}
							else
							{
								if (type == PdfCosObjectType.Cos && !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
								{
									stack.Push(pdfCosObject);
								}
							}
						}
					}
					break;
				}
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] keys = pdfCosDictionary.Keys;
					for (int i = 0; i < keys.Length; i++)
					{
						string key = keys[i];
						pdfCosObject = pdfCosDictionary[key];
						PdfCosObjectType type = pdfCosObject.Type;
						if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
						else
						{
							if (type == PdfCosObjectType.Cos && !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
						}
					}
					break;
				}
				case PdfCosObjectType.Array:
				{
					bool flag = true;
					PdfCosArrayContainer pdfCosArrayContainer = pdfCosObject as PdfCosArrayContainer;
					if (pdfCosArrayContainer != null)
					{
						if (!dictionary.ContainsKey(pdfCosArrayContainer))
						{
							dictionary[pdfCosArrayContainer] = true;
						}
						else
						{
							flag = false;
						}
					}
					if (flag)
					{
						PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
						for (int i = 0; i < pdfCosArray.Length; i++)
						{
							pdfCosObject = pdfCosArray[i];
							PdfCosObjectType type = pdfCosObject.Type;
							if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary)
							{
								stack.Push(pdfCosObject);
							}
							else
							{
								if (type == PdfCosObjectType.Cos && !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
								{
									stack.Push(pdfCosObject);
								}
							}
						}
					}
					break;
				}
				}
			}
			// Sets /Type to /Page whatever value it held before the call.
			versionID[Core.PdfNames.Type] = Core.PdfNames.Page;
			return dictionary;
		}
	}
}
