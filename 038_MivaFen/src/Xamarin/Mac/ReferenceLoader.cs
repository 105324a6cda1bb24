/*
 * Walks a tree of COS objects depth-first with an explicit stack, starting from this page or a
 * given object, and gathers container, Cos dictionary and array-container objects as
 * ImageConverter items. The QueueInvoker overload asks each candidate through ProcessObject
 * whether to collect it and returns a linked list in visit order. The other overloads record each
 * collected object as a key of a Dictionary whose values are all true, so it serves as a visited
 * set that expands shared or cyclic Cos containers only once. CopySymbol runs that walk with the
 * root's Type entry changed and can skip some containers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Represents the page class.
	/// </summary>
	internal class ReferenceLoader : PdfCosDictionaryContainer
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceLoader"/> class.
		/// </summary>
		internal ReferenceLoader() : base ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceLoader"/> class.
		/// </summary>
		/// <param name="addressInstance">The page dictionary.</param>
		internal ReferenceLoader(PdfCosDictionary addressInstance) : base (addressInstance)
		{
		}

		/// <summary>
		/// Goes through the children object tree and accumulates a collection 
		/// of nested dictionaries that can be modified.
		/// </summary>
		/// <param name="addressInstance">The invoker.</param>
		/// <returns>The collection of child dictionaries that can be modified.</returns>
		internal LinkedList<ImageConverter> UncheckWindow(QueueInvoker addressInstance)
		{
			// An explicit stack keeps deep nesting off the call stack; since the last pushed
			// object is popped first, siblings are handled in reverse of their enumeration order.
			Stack<PdfCosObject> objectStack = new Stack<PdfCosObject>();
			objectStack.Push(this);

			LinkedList<ImageConverter> childrenList = new LinkedList<ImageConverter>();

			// Nothing marks objects as visited in this overload, so an object reachable along two
			// paths is examined, and may be added, once per path.
			while (objectStack.Count > 0)
			{
				PdfCosObject currentObject = objectStack.Pop();

				// A Cos-typed object for which AttachOptions returns true is skipped whole,
				// neither collected nor expanded; the cast assumes every Cos-typed object is a
				// PdfCosDictionaryContainer and throws InvalidCastException otherwise.
				if (currentObject.Type == PdfCosObjectType.Cos && ((PdfCosDictionaryContainer)currentObject).AttachOptions(addressInstance.ProcessLine))
				{
					//ignore object.
					continue;
				}

				switch (currentObject.Type)
				{
					// A CosContainer is collected when ProcessObject returns true, but its entries
					// are never pushed, so the walk stops there.
					case PdfCosObjectType.CosContainer:
						{
							var currentContainerObject = (MemoryScope)currentObject;
							if (currentContainerObject.ProcessObject(addressInstance))
							{
								childrenList.AddLast(currentContainerObject);
							}
						}
						break;
					case PdfCosObjectType.Cos:
						{
							var currentDictionaryObject = (PdfCosDictionaryContainer)currentObject;

							// Only when ProcessObject returns true are this container's entries
							// pushed; a false result prunes everything below it from this path.
							if (currentDictionaryObject.ProcessObject(addressInstance))
							{
								childrenList.AddLast(currentDictionaryObject);


								// Only the four composite types are pushed, so names, numbers and
								// indirect references are not followed. Example: entries A (Array)
								// then B (Cos) are pushed in that order, so B is popped and
								// handled before A.
								foreach (var keyValue in currentDictionaryObject.DeployConnection)
								{
									currentObject = keyValue.Value;

									switch (currentObject.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Cos:
										case PdfCosObjectType.Dictionary:
											objectStack.Push(currentObject);
											break;
									}
								}
							}
						}
						break;
					// A plain dictionary is never collected itself, yet its entries are always
					// pushed, so containers nested below it are still reached.
					case PdfCosObjectType.Dictionary:
						{
							var currentDictionaryObject = (PdfCosDictionary)currentObject;
							foreach (var keyValue in currentDictionaryObject.DeployConnection)
							{
								currentObject = keyValue.Value;
								switch (currentObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Cos:
									case PdfCosObjectType.Dictionary:
										objectStack.Push(currentObject);
										break;
								}
							}
						}
						break;
					case PdfCosObjectType.Array:
						{
							// An array may also be a PdfCosArrayContainer, collected when
							// ProcessObject returns true; its elements are pushed either way, even
							// on a false result.
							PdfCosArrayContainer arrayContainer = currentObject as PdfCosArrayContainer;
							if (arrayContainer != null)
							{
								if (arrayContainer.ProcessObject(addressInstance))
								{
									childrenList.AddLast(arrayContainer);
								}
							}

							var currentArrayObject = (PdfCosArray)currentObject;
							for (int i = 0; i < currentArrayObject.Length; i++)
							{
								currentObject = currentArrayObject[i];
								switch (currentObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Cos:
									case PdfCosObjectType.Dictionary:
										objectStack.Push(currentObject);
										break;
								}
							}
						}
						break;
				}
			}
			return childrenList;
		}

		/// <summary>
		/// Goes through the children object tree and accumulates a collection 
		/// of nested dictionaries that can be modified.
		/// </summary>
		/// <returns>The collection of child dictionaries that can be modified.</returns>
		internal Dictionary<ImageConverter, bool> UncheckWindow()
		{
			// The cast picks the static PdfCosObject overload, so this page becomes the root of a
			// cycle-checked walk that needs no QueueInvoker.
			return UncheckWindow((PdfCosObject)this);
		}

		/// <summary>
		/// Checks if there was a cycle in object, and resolves it.
		/// </summary>
		/// <param name="addressInstance">The curr object.</param>
		/// <returns>The list of all nested valid dictionaries.</returns>
		internal static Dictionary<ImageConverter, bool> UncheckWindow(PdfCosObject addressInstance)
		{
			// Same stack walk as the QueueInvoker overload, but without ProcessObject or
			// AttachOptions filtering; childrenList is both the result and the visited set.
			Stack<PdfCosObject> objectStack = new Stack<PdfCosObject>();
			objectStack.Push(addressInstance);

			Dictionary<ImageConverter, bool> childrenList = new Dictionary<ImageConverter, bool>();

			while (objectStack.Count > 0)
			{
				PdfCosObject currentObject = objectStack.Pop();

				switch (currentObject.Type)
				{
					case PdfCosObjectType.CosContainer:
						{
							var currentContainerObject = (MemoryScope)currentObject;
							// A CosContainer is recorded once and never expanded.
							if (!childrenList.ContainsKey(currentContainerObject))
							{
								childrenList[currentContainerObject] = true;
							}
						}
						break;
					case PdfCosObjectType.Cos:
						{
							var currentDictionaryObject = (PdfCosDictionaryContainer)currentObject;
							// Entries are expanded only the first time this container is popped; a
							// later pop, possible when it was pushed twice before being reached,
							// does nothing.
							if (!childrenList.ContainsKey(currentDictionaryObject))
							{
								childrenList[currentDictionaryObject] = true;
								foreach (var key in currentDictionaryObject.Keys)
								{
									currentObject = currentDictionaryObject[key];
									switch (currentObject.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Dictionary:
											objectStack.Push(currentObject);
											break;
										case PdfCosObjectType.Cos:
											// A nested Cos container already recorded is not
											// pushed again, which ends a walk around a cycle.
											// Trace for A→B→A: A is recorded and pushes B; B is
											// recorded, finds A recorded and pushes nothing, so
											// the loop ends.
											if (!childrenList.ContainsKey((PdfCosDictionaryContainer)currentObject))
											{
												objectStack.Push(currentObject);
											}
											break;
									}
								}
							}
						}
						break;
					// Plain dictionaries are not recorded, so one reached twice has its entries
					// scanned twice; the recorded check on each Cos entry still stops repeats
					// below it.
					case PdfCosObjectType.Dictionary:
						{
							var currentDictionaryObject = (PdfCosDictionary)currentObject;
							foreach (var key in currentDictionaryObject.Keys)
							{
								currentObject = currentDictionaryObject[key];
								switch (currentObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										objectStack.Push(currentObject);
										break;
									case PdfCosObjectType.Cos:
										if (!childrenList.ContainsKey((PdfCosDictionaryContainer)currentObject))
										{
											objectStack.Push(currentObject);
										}
										break;
								}
							}
						}
						break;
					case PdfCosObjectType.Array:
						{
							bool processArray = true;

							// Array containers are recorded and expanded once; a plain PdfCosArray
							// is not recorded and is expanded every time it is reached.
							PdfCosArrayContainer arrayContainer = currentObject as PdfCosArrayContainer;
							if (arrayContainer != null)
							{
								if (!childrenList.ContainsKey(arrayContainer))
								{
									childrenList[arrayContainer] = true;
								}
								else
								{
									processArray = false;
								}
							}

							if (processArray)
							{
								var currentArrayObject = (PdfCosArray)currentObject;
								for (int i = 0; i < currentArrayObject.Length; i++)
								{
									currentObject = currentArrayObject[i];
									switch (currentObject.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Dictionary:
											objectStack.Push(currentObject);
											break;
										case PdfCosObjectType.Cos:
											if (!childrenList.ContainsKey((PdfCosDictionaryContainer)currentObject))
											{
												objectStack.Push(currentObject);
											}
											break;
									}
								}
							}
						}
						break;
				}
			}
			// Every value is true, so callers use only the keys, whose enumeration order
			// Dictionary does not guarantee.
			return childrenList;
		}

		/// <summary>
		/// Checks if there was a cycle in object, and resolves it.
		/// </summary>
		/// <param name="addressInstance">The current object.</param>
		/// <returns>The list of all nested valid dictionaries.</returns>
		internal Dictionary<ImageConverter, bool> CopySymbol(PdfCosDictionary addressInstance)
		{
			// Same walk as the static overload, except that the root's Type entry is set to null
			// before the loop and to Page after it, so the root ends with Type Page whatever it
			// held on entry; if the walk throws, that reset does not run.
			Stack<PdfCosObject> objectStack = new Stack<PdfCosObject>();
			objectStack.Push(addressInstance);

			//clear the Type while traversing.
			addressInstance[PdfNames.Type] = null;

			Dictionary<ImageConverter, bool> childrenList = new Dictionary<ImageConverter, bool>();

			while (objectStack.Count > 0)
			{
				PdfCosObject currentObject = objectStack.Pop();

				switch (currentObject.Type)
				{
					case PdfCosObjectType.CosContainer:
						{
							var currentContainerObject = (MemoryScope)currentObject;
							if (!childrenList.ContainsKey(currentContainerObject))
							{
								childrenList[currentContainerObject] = true;
							}
						}
						break;
					case PdfCosObjectType.Cos:
						{
							var currentDictionaryObject = (PdfCosDictionaryContainer)currentObject;
							// Reads a string from the container through AddDomain with
							// string.Empty as the second argument; when it equals either compared
							// value the container is neither recorded nor expanded, and since it
							// stays unrecorded another path reaching it repeats this check.
							var type = currentDictionaryObject.AddDomain(FileCollection.DetachQueue(24463), string.Empty);
							if (type != FileCollection.DetachQueue(455377) && type != FileCollection.DetachQueue(455430))
							{
								if (!childrenList.ContainsKey(currentDictionaryObject))
								{
									childrenList[currentDictionaryObject] = true;
									foreach (var key in currentDictionaryObject.Keys)
									{
										currentObject = currentDictionaryObject[key];
										switch (currentObject.Type)
										{
											case PdfCosObjectType.Array:
											case PdfCosObjectType.CosContainer:
											case PdfCosObjectType.Dictionary:
												objectStack.Push(currentObject);
												break;
											case PdfCosObjectType.Cos:
												if (!childrenList.ContainsKey((PdfCosDictionaryContainer)currentObject))
												{
													objectStack.Push(currentObject);
												}
												break;
										}
									}
								}
							}
						}
						break;
					case PdfCosObjectType.Dictionary:
						{
							var currentDictionaryObject = (PdfCosDictionary)currentObject;
							foreach (var key in currentDictionaryObject.Keys)
							{
								currentObject = currentDictionaryObject[key];
								switch (currentObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										objectStack.Push(currentObject);
										break;
									case PdfCosObjectType.Cos:
										if (!childrenList.ContainsKey((PdfCosDictionaryContainer)currentObject))
										{
											objectStack.Push(currentObject);
										}
										break;
								}
							}
						}
						break;
					case PdfCosObjectType.Array:
						{
							bool processArray = true;

							// Array handling matches the static overload: containers are recorded
							// and expanded once, plain arrays each time they are reached.
							var arrayContainer = currentObject as PdfCosArrayContainer;
							if (arrayContainer != null)
							{
								if (!childrenList.ContainsKey(arrayContainer))
								{
									childrenList[arrayContainer] = true;
								}
								else
								{
									processArray = false;
								}
							}

							if (processArray)
							{
								var currentArrayObject = (PdfCosArray)currentObject;
								for (int i = 0; i < currentArrayObject.Length; i++)
								{
									currentObject = currentArrayObject[i];
									switch (currentObject.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Dictionary:
											objectStack.Push(currentObject);
											break;
										case PdfCosObjectType.Cos:
											if (!childrenList.ContainsKey((PdfCosDictionaryContainer)currentObject))
											{
												objectStack.Push(currentObject);
											}
											break;
									}
								}
							}
						}
						break;
				}
			}

			//reset the type
			addressInstance[PdfNames.Type] = PdfNames.Page;

			// The result holds only recorded objects, so containers skipped by the string check
			// and everything reachable solely through them are absent.
			return childrenList;
		}
	}
}
