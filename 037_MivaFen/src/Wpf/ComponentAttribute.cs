/*
 * Walks the graph of PDF COS objects reachable from a dictionary with an explicit stack and
 * gathers the container objects met on the way. One walk returns, in discovery order, the
 * containers whose ProcessObject accepts a save context, and it descends into a dictionary
 * container only when that container is accepted. The other walks collect every reachable
 * container into a dictionary used as a set, which also stops shared or cyclic dictionary
 * containers from being expanded twice. ExtractComponent does the same for one page dictionary,
 * skipping dictionary containers of two named kinds and resetting the page's Type entry around the
 * walk.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class ComponentAttribute : PdfCosDictionaryContainer
    {
        internal ComponentAttribute()
        {
        }

		internal ComponentAttribute(PdfCosDictionary valuesEnabled)
            : base(valuesEnabled)
		{
		}

        /// <summary>
        /// Depth-first walk from this object: a popped item is checked and its child arrays,
        /// dictionaries and containers are pushed, so the result list is in stack order, not
        /// document order. No visited set is kept here; whether a dictionary container is reached
        /// again depends on CloneTemplate and ProcessObject.
        /// </summary>
        internal LinkedList<PageInvoker> DisconnectToolbar(MethodSet valuesEnabled)
        {
            Stack<PdfCosObject> containers = new Stack<PdfCosObject>();
            containers.Push(this);

            LinkedList<PageInvoker> result = new LinkedList<PageInvoker>();

            // The loop ends when the stack is empty; each pushed item is popped once.
            while (containers.Count > 0)
            {
                PdfCosObject pdfCosObject = containers.Pop();

                // A dictionary container for which CloneTemplate returns true with the context's
                // BatchBuildForm is skipped whole, neither added nor descended into.
                if (pdfCosObject.Type == PdfCosObjectType.Cos)
                {
                    if ((pdfCosObject as PdfCosDictionaryContainer).CloneTemplate(valuesEnabled.BatchBuildForm))
                    {
                        continue;
                    }
                }

                switch (pdfCosObject.Type)
                {
                    case PdfCosObjectType.CosContainer:

                        GroupAttribute cosContainer = pdfCosObject as GroupAttribute;

                        // Group containers are leaves here: they can be added, but their contents
                        // are not pushed.
                        if (cosContainer.ProcessObject(valuesEnabled))
                        {
                            result.AddLast(cosContainer);
                        }

                        break;

                    case PdfCosObjectType.Cos:

                        PdfCosDictionaryContainer cosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;

                        if (cosDictionaryContainer.ProcessObject(valuesEnabled))
                        {
                            result.AddLast(cosDictionaryContainer);

                            // Children are pushed only after ProcessObject accepts the container,
                            // so a rejected container hides everything below it from this walk.
                            foreach (KeyValuePair<PdfCosName, PdfCosObject> item in cosDictionaryContainer.JoinDatabase)
                            {
                                pdfCosObject = item.Value;
                                PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

                                if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Cos || pdfCosObjectType == PdfCosObjectType.Dictionary)
                                {
                                    containers.Push(pdfCosObject);
                                }
                            }
                        }

                        break;

                    // A plain dictionary is not added itself; only its children are pushed.
                    case PdfCosObjectType.Dictionary:

                        foreach (KeyValuePair<PdfCosName, PdfCosObject> item in (pdfCosObject as PdfCosDictionary).JoinDatabase)
                        {
                            pdfCosObject = item.Value;
                            PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

                            if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Cos || pdfCosObjectType == PdfCosObjectType.Dictionary)
                            {
                                containers.Push(pdfCosObject);
                            }
                        }

                        break;

                    case PdfCosObjectType.Array:

                        PdfCosArrayContainer cosArrayContainer = pdfCosObject as PdfCosArrayContainer;

                        // Only arrays that are PdfCosArrayContainer can be added, but the elements
                        // of every array are pushed whether or not it was accepted.
                        if (cosArrayContainer != null)
                        {
                            if (cosArrayContainer.ProcessObject(valuesEnabled))
                            {
                                result.AddLast(cosArrayContainer);
                            }
                        }

                        // The cast is used without a null check, so any Array-typed object must
                        // derive from PdfCosArray.
                        PdfCosArray pdfArray = pdfCosObject as PdfCosArray;

                        for (int i = 0; i < pdfArray.Length; i++)
                        {
                            pdfCosObject = pdfArray[i];
                            PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

                            if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Cos || pdfCosObjectType == PdfCosObjectType.Dictionary)
                            {
                                containers.Push(pdfCosObject);
                            }
                        }

                        break;
                }
            }

            return result;
        }

		/// <summary>
		/// Collects every container reachable from this object.
		/// </summary>
		internal Dictionary<PageInvoker, bool> DisconnectToolbar()
		{
			return DisconnectToolbar(this);
		}

		/// <summary>
		/// Returns each GroupAttribute, dictionary container and array container reachable from
		/// valuesEnabled as a key, and every value is true. A start object whose type has no case
		/// here yields an empty dictionary.
		/// </summary>
		internal static Dictionary<PageInvoker, bool> DisconnectToolbar(PdfCosObject valuesEnabled)
		{
			Stack<PdfCosObject> temp = new Stack<PdfCosObject>();

			temp.Push(valuesEnabled);

			Dictionary<PageInvoker, bool> containers = new Dictionary<PageInvoker, bool>();

			while (temp.Count > 0)
			{
				PdfCosObject pdfCosObject = temp.Pop();

				switch (pdfCosObject.Type)
				{
					case PdfCosObjectType.CosContainer:

						GroupAttribute cosContainer = pdfCosObject as GroupAttribute;

						// The ContainsKey check records a group container reached along several
						// paths only once.
						if (!containers.ContainsKey(cosContainer))
						{
							containers[cosContainer] = true;
						}

						break;

					case PdfCosObjectType.Cos:

						PdfCosDictionaryContainer cosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;

						if (!containers.ContainsKey(cosDictionaryContainer))
						{
							// Marking the container before pushing its children means one that
							// refers back to itself, directly or through its children, is not
							// expanded again.
							containers[cosDictionaryContainer] = true;

							string[] keys = cosDictionaryContainer.Keys;

							for (int i = 0; i < keys.Length; i++)
							{
								pdfCosObject = cosDictionaryContainer[keys[i]];
								PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

								// Non-container values such as numbers and names are not pushed,
								// so the walk visits only the branches of the object graph.
								if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Dictionary)
								{
									temp.Push(pdfCosObject);
								}
								else if (pdfCosObjectType == PdfCosObjectType.Cos)
								{
									// Already-seen dictionary containers are not pushed; one
									// pushed twice before its first pop is still expanded once
									// because of the check above.
									if (!containers.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										temp.Push(pdfCosObject);
									}
								}
							}
						}

						break;

					// Plain dictionaries have no visited check and are expanded each time they are
					// popped.
					case PdfCosObjectType.Dictionary:

						PdfCosDictionary cosDictionary = pdfCosObject as PdfCosDictionary;

						{
							string[] keys = cosDictionary.Keys;

							for (int i = 0; i < keys.Length; i++)
							{
								pdfCosObject = cosDictionary[keys[i]];
								PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

								if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Dictionary)
								{
									temp.Push(pdfCosObject);
								}
								else if (pdfCosObjectType == PdfCosObjectType.Cos)
								{
									if (!containers.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										temp.Push(pdfCosObject);
									}
								}
							}
						}

						break;

					case PdfCosObjectType.Array:

						// A repeated array container is not expanded again, while a plain array,
						// like a plain dictionary, is expanded on every visit.
						bool processArray = true;

						PdfCosArrayContainer cosArrayContainer = pdfCosObject as PdfCosArrayContainer;

						if (cosArrayContainer != null)
						{
							if (!containers.ContainsKey(cosArrayContainer))
							{
								containers[cosArrayContainer] = true;
							}
							else
							{
								processArray = false;
							}
						}

						if (processArray)
						{
							PdfCosArray cosArray = pdfCosObject as PdfCosArray;

							for (int i = 0; i < cosArray.Length; i++)
							{
								pdfCosObject = cosArray[i];
								PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

								if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Dictionary)
								{
									temp.Push(pdfCosObject);
								}
								else if (pdfCosObjectType == PdfCosObjectType.Cos)
								{
									if (!containers.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										temp.Push(pdfCosObject);
									}
								}
							}
						}

						break;
				}
			}

			return containers;
		}

		/// <summary>
		/// Same walk as the static DisconnectToolbar, started from one page dictionary. Dictionary
		/// containers whose entry read by ListMemory equals either of two strings from
		/// AssemblyDesigner are neither recorded nor expanded, so the walk stops at them.
		/// </summary>
		internal Dictionary<PageInvoker, bool> ExtractComponent(PdfCosDictionary valuesEnabled)
		{
			Stack<PdfCosObject> temp = new Stack<PdfCosObject>();

			temp.Push(valuesEnabled);
			
			// The page's Type entry is set to null for the length of the walk and to Page at the
			// end; if the walk throws, it stays null.
			valuesEnabled[PdfNames.Type] = null;

			Dictionary<PageInvoker, bool> containers = new Dictionary<PageInvoker, bool>();

			while (temp.Count > 0)
			{
				PdfCosObject pdfCosObject = temp.Pop();

				switch (pdfCosObject.Type)
				{
					case PdfCosObjectType.CosContainer:

						GroupAttribute cosContainer = pdfCosObject as GroupAttribute;

						if (!containers.ContainsKey(cosContainer))
						{
							containers[cosContainer] = true;
						}

						break;

					case PdfCosObjectType.Cos:

						PdfCosDictionaryContainer cosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;

						string typeName = cosDictionaryContainer.ListMemory(AssemblyDesigner.ViewDomain(23810), "");

						// This test comes before the visited test, so such a container is skipped
						// on every visit.
						if (!(typeName == AssemblyDesigner.ViewDomain(450107) || typeName == AssemblyDesigner.ViewDomain(450118)))
						{
							if (!containers.ContainsKey(cosDictionaryContainer))
							{
								containers[cosDictionaryContainer] = true;

								string[] keys = cosDictionaryContainer.Keys;

								for (int i = 0; i < keys.Length; i++)
								{
									pdfCosObject = cosDictionaryContainer[keys[i]];
									PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

									if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Dictionary)
									{
										temp.Push(pdfCosObject);
									}
									else if (pdfCosObjectType == PdfCosObjectType.Cos)
									{
										if (!containers.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
										{
											temp.Push(pdfCosObject);
										}
									}
								}
							}
						}

						break;

					case PdfCosObjectType.Dictionary:

						PdfCosDictionary cosDictionary = pdfCosObject as PdfCosDictionary;

						{
							string[] keys = cosDictionary.Keys;

							for (int i = 0; i < keys.Length; i++)
							{
								pdfCosObject = cosDictionary[keys[i]];
								PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

								if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Dictionary)
								{
									temp.Push(pdfCosObject);
								}
								else if (pdfCosObjectType == PdfCosObjectType.Cos)
								{
									if (!containers.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										temp.Push(pdfCosObject);
									}
								}
							}
						}

						break;

					case PdfCosObjectType.Array:

						bool processArray = true;

						PdfCosArrayContainer cosArrayContainer = pdfCosObject as PdfCosArrayContainer;

						if (cosArrayContainer != null)
						{
							if (!containers.ContainsKey(cosArrayContainer))
							{
								containers[cosArrayContainer] = true;
							}
							else
							{
								processArray = false;
							}
						}

						if (processArray)
						{
							PdfCosArray cosArray = pdfCosObject as PdfCosArray;

							for (int i = 0; i < cosArray.Length; i++)
							{
								pdfCosObject = cosArray[i];
								PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;

								if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.CosContainer || pdfCosObjectType == PdfCosObjectType.Dictionary)
								{
									temp.Push(pdfCosObject);
								}
								else if (pdfCosObjectType == PdfCosObjectType.Cos)
								{
									if (!containers.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
									{
										temp.Push(pdfCosObject);
									}
								}
							}
						}

						break;
				}
			}

			// Type ends as Page, whatever value it held before the call.
			valuesEnabled[PdfNames.Type] = PdfNames.Page;

			return containers;
		}
	}
}
