/*
 * Walks the object graph reachable from a starting dictionary with an explicit stack instead of
 * recursion, so deep nesting uses heap rather than call stack. Only containers (the Cos and
 * CosContainer types) are collected; plain dictionaries and arrays are walked through, and values
 * of other types are ignored. The first CollectObjects builds an ordered write list, asking each
 * container through ProcessObject whether to take part. The second returns the set of every
 * reachable container, and CollectPageObjects does the same from one page but stops at other page
 * and page-tree nodes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	internal class PdfCatalog : PdfCosDictionaryContainer
	{
		internal PdfCatalog()
		{
		}

		internal PdfCatalog(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		/// <summary>
		/// This walk keeps no visited set of its own: a container already saved under this
		/// context's Id is dropped when popped, and whether one reached twice is listed again rests
		/// on ProcessObject.
		/// </summary>
		internal LinkedList<IWritableObject> CollectObjects(SaveContext saveContext)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(this);
			LinkedList<IWritableObject> linkedList = new LinkedList<IWritableObject>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				if (pdfCosObject.Type == PdfCosObjectType.Cos && ((PdfCosDictionaryContainer)pdfCosObject).HaveSaved(saveContext.Id))
				{
					continue;
				}
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.CosContainer:
				{
					// CosContainer objects are listed when ProcessObject accepts them, but their
					// contents are never walked.
					PdfCosObjectContainer projectDesigner = pdfCosObject as PdfCosObjectContainer;
					if (projectDesigner.ProcessObject(saveContext))
					{
						LinkedListNode<IWritableObject> node = linkedList.AddLast(projectDesigner);
					}
					break;
				}
				case PdfCosObjectType.Cos:
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
					// A rejected container is neither listed nor expanded, so objects reachable
					// only through it are not collected either.
					if (!pdfCosDictionaryContainer.ProcessObject(saveContext))
					{
						break;
					}
					LinkedListNode<IWritableObject> linkedListNode = linkedList.AddLast(pdfCosDictionaryContainer);
					{
						// Children are pushed in enumeration order and so come off the stack in
						// reverse: pushing /Pages then /Outlines means /Outlines is handled first.
						foreach (KeyValuePair<PdfCosName, PdfCosObject> item2 in pdfCosDictionaryContainer.Objects)
						{
							pdfCosObject = item2.Value;
							switch (pdfCosObject.Type)
							{
							case PdfCosObjectType.Array:
							case PdfCosObjectType.CosContainer:
							case PdfCosObjectType.Cos:
							case PdfCosObjectType.Dictionary:
								stack.Push(pdfCosObject);
								break;
							}
						}
						break;
					}
				}
				// A plain dictionary is not listed itself; only its composite values are pushed.
				case PdfCosObjectType.Dictionary:
				{
					using (Dictionary<PdfCosName, PdfCosObject>.Enumerator enumerator = (pdfCosObject as PdfCosDictionary).Objects.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							pdfCosObject = enumerator.Current.Value;
							switch (pdfCosObject.Type)
							{
							case PdfCosObjectType.Array:
							case PdfCosObjectType.CosContainer:
							case PdfCosObjectType.Cos:
							case PdfCosObjectType.Dictionary:
								stack.Push(pdfCosObject);
								break;
							}
						}
						break;
					}
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					int num = 0;
					while (num < pdfCosArray.Length)
					{
						pdfCosObject = pdfCosArray[num];
						switch (pdfCosObject.Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						case PdfCosObjectType.Cos:
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						}
						num++;
					}
					break;
				}
				}
			}
			return linkedList;
		}

		/// <summary>
		/// Uses the dictionary as a visited set whose values are always true. A container is
		/// checked before it is pushed and again when popped, since the same one can be pushed
		/// twice before its first visit.
		/// </summary>
		internal Dictionary<IWritableObject, bool> CollectObjects()
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(this);
			Dictionary<IWritableObject, bool> dictionary = new Dictionary<IWritableObject, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.CosContainer:
				{
					PdfCosObjectContainer projectDesigner = pdfCosObject as PdfCosObjectContainer;
					// CosContainer objects are recorded once but never expanded.
					if (!dictionary.ContainsKey(projectDesigner))
					{
						dictionary[projectDesigner] = true;
					}
					break;
				}
				case PdfCosObjectType.Cos:
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
					// Example: two dictionaries both holding font F push it twice while F is
					// unvisited; the first pop records and expands F, and the second stops here.
					if (dictionary.ContainsKey(pdfCosDictionaryContainer))
					{
						break;
					}
					dictionary[pdfCosDictionaryContainer] = true;
					string[] keys = pdfCosDictionaryContainer.Keys;
					foreach (string c2 in keys)
					{
						switch ((pdfCosObject = pdfCosDictionaryContainer[c2]).Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						// Plain dictionaries and arrays are pushed without any visited check.
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						case PdfCosObjectType.Cos:
							if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
							break;
						}
					}
					break;
				}
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] keys = pdfCosDictionary.Keys;
					foreach (string c2 in keys)
					{
						switch ((pdfCosObject = pdfCosDictionary[c2]).Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						case PdfCosObjectType.Cos:
							if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
							break;
						}
					}
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					int num = 0;
					while (num < pdfCosArray.Length)
					{
						pdfCosObject = pdfCosArray[num];
						switch (pdfCosObject.Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						case PdfCosObjectType.Cos:
							if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
							break;
						}
						num++;
					}
					break;
				}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Collects the containers reachable from a single page without following links into other
		/// pages or the page tree.
		/// </summary>
		internal Dictionary<IWritableObject, bool> CollectPageObjects(PdfCosDictionary page)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(page);
			// The page's /Type is cleared for the walk so the /Page check below does not stop at
			// the starting page when it is itself a container; whatever it held, it is set back to
			// /Page at the end.
			page[PdfNames.Type] = null;
			Dictionary<IWritableObject, bool> dictionary = new Dictionary<IWritableObject, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.CosContainer:
				{
					PdfCosObjectContainer projectDesigner = pdfCosObject as PdfCosObjectContainer;
					if (!dictionary.ContainsKey(projectDesigner))
					{
						dictionary[projectDesigner] = true;
					}
					break;
				}
				case PdfCosObjectType.Cos:
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
					string text = pdfCosDictionaryContainer.GetKeyValueAsString("/Type", string.Empty);
					// Other pages and page-tree nodes are neither collected nor expanded: a
					// /Parent entry leading to the /Pages node stops here, so sibling pages
					// reached through its /Kids are left out.
					if (text == "/Page" || text == "/Pages" || dictionary.ContainsKey(pdfCosDictionaryContainer))
					{
						break;
					}
					dictionary[pdfCosDictionaryContainer] = true;
					string[] keys = pdfCosDictionaryContainer.Keys;
					foreach (string c2 in keys)
					{
						switch ((pdfCosObject = pdfCosDictionaryContainer[c2]).Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						case PdfCosObjectType.Cos:
							if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
							break;
						}
					}
					break;
				}
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] keys = pdfCosDictionary.Keys;
					foreach (string c2 in keys)
					{
						switch ((pdfCosObject = pdfCosDictionary[c2]).Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						case PdfCosObjectType.Cos:
							if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
							break;
						}
					}
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					int num = 0;
					while (num < pdfCosArray.Length)
					{
						pdfCosObject = pdfCosArray[num];
						switch (pdfCosObject.Type)
						{
						case PdfCosObjectType.Array:
						case PdfCosObjectType.CosContainer:
						case PdfCosObjectType.Dictionary:
							stack.Push(pdfCosObject);
							break;
						case PdfCosObjectType.Cos:
							if (!dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
							{
								stack.Push(pdfCosObject);
							}
							break;
						}
						num++;
					}
					break;
				}
				}
			}
			page[PdfNames.Type] = PdfNames.Page;
			return dictionary;
		}
	}
}
