/*
 * Walks a tree of Cos objects with an explicit stack and collects the container objects it reaches
 * as ReferenceQueue entries. Only child values typed Array, CosContainer, Cos or Dictionary are
 * pushed, so leaf values such as names and numbers are never visited. The ComponentTable walk asks
 * each container whether to take part and returns a list in visit order. The other two walks
 * return a dictionary used as a visited set, and ShowOptions also prunes dictionaries by their
 * type entry and edits the root while it runs.
 */
namespace MivaFen.Wpf
{
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal class StoreToken : PdfCosDictionaryContainer
	{
		internal StoreToken() : base()
		{
		}

		internal StoreToken(PdfCosDictionary handlerHeader) : base(handlerHeader)
		{
		}

		/// <summary>
		/// Depth-first walk from this object. A container enters the result only when its
		/// ProcessObject returns true for handlerHeader, and a Cos dictionary's children are pushed
		/// only in that case. Plain dictionaries and arrays always have their children pushed. A
		/// parent is appended before its children are popped, so every container appears in the
		/// list ahead of the descendants reached through it.
		/// </summary>
		internal LinkedList<ReferenceQueue> FindMenuItem(ComponentTable handlerHeader)
		{
			Stack<PdfCosObject> processStack = new Stack<PdfCosObject>();
			processStack.Push(this);
			LinkedList<ReferenceQueue> processQueue = new LinkedList<ReferenceQueue>();
			while (processStack.Count > 0)
			{
				var current = processStack.Pop();
				// A Cos dictionary for which ViewProcess returns true on
				// handlerHeader.CloseConnection is dropped with its whole subtree, before
				// ProcessObject is asked.
				if (current.Type == PdfCosObjectType.Cos && ((PdfCosDictionaryContainer)current).ViewProcess(handlerHeader.CloseConnection))
				{
					continue;
				}

				switch (current.Type)
				{
					case PdfCosObjectType.CosContainer:
						{
							// A CosContainer is only recorded; its contents are not walked here.
							var container = (ConnectionSet)current;
							if (container.ProcessObject(handlerHeader))
							{
								processQueue.AddLast(container);
							}
						}
						break;

					case PdfCosObjectType.Cos:
						{
							var dict = (PdfCosDictionaryContainer)current;
							if (dict.ProcessObject(handlerHeader))
							{
								var el = processQueue.AddLast(dict);
								foreach (var item in dict.CloseFunction)
								{
									current = item.Value;

									switch (current.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Cos:
										case PdfCosObjectType.Dictionary:
											processStack.Push(current);
											break;
									}
								}
							}
						}
						break;

					// A plain dictionary is never recorded, but its children are always walked.
					case PdfCosObjectType.Dictionary:
						{
							var dict = (PdfCosDictionary)current;

							foreach (var item in dict.CloseFunction)
							{
								current = item.Value;

								switch (current.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Cos:
									case PdfCosObjectType.Dictionary:
										processStack.Push(current);
										break;
								}
							}
						}
						break;

					case PdfCosObjectType.Array:
						{
							// Only an array container can be recorded, and its elements are walked
							// whether or not ProcessObject returned true, as with any plain array.
							var arr = current as PdfCosArrayContainer;
							if (arr != null)
							{
								if (arr.ProcessObject(handlerHeader))
								{
									var el = processQueue.AddLast(arr);
								}
							}

							PdfCosArray array = (PdfCosArray)current;
							for (var i = 0; i < array.Length; i++)
							{
								current = array[i];

								switch (current.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Cos:
									case PdfCosObjectType.Dictionary:
										processStack.Push(current);
										break;
								}
							}
						}
						break;
				}
			}

			// Order follows the pops: if included children X and Y of the root are enumerated in
			// that order, the list reads the root, then Y and its subtree, then X and its subtree.
			return processQueue;
		}

		// Simple process using listing
		internal Dictionary<ReferenceQueue, bool> FindMenuItem()
		{
			return FindMenuItem(this);
		}

		/// <summary>
		/// Collects each CosContainer, Cos dictionary and array container reachable from
		/// handlerHeader, without asking any of them whether to take part. The dictionary acts as a
		/// visited set whose values are always true. Plain dictionaries and arrays are not tracked,
		/// so they are walked each time they are reached.
		/// </summary>
		internal static Dictionary<ReferenceQueue, bool> FindMenuItem(PdfCosObject handlerHeader)
		{
			Stack<PdfCosObject> processStack = new Stack<PdfCosObject>();
			processStack.Push(handlerHeader);
			Dictionary<ReferenceQueue, bool> processQueue = new Dictionary<ReferenceQueue, bool>();

			while (processStack.Count > 0)
			{
				PdfCosObject current = processStack.Pop();
				switch (current.Type)
				{
					case PdfCosObjectType.CosContainer:
						{
							var container = (ConnectionSet)current;
							// A CosContainer is recorded at most once, and its contents are not
							// walked.
							if (!processQueue.ContainsKey(container))
							{
								processQueue[container] = true;
							}
						}
						break;

					case PdfCosObjectType.Cos:
						{
							var dict = (PdfCosDictionaryContainer)current;
							// The pop-time check stops repeats. If a dictionary holds two keys
							// pointing to the same unvisited container B, B passes the push-time
							// check twice and is pushed twice. The first pop records and expands
							// it, and the second pop finds it present and does nothing.
							if (!processQueue.ContainsKey(dict))
							{
								processQueue[dict] = true;
								
								string[] keys = dict.Keys;
								for (int i = 0; i < keys.Length; i++)
								{
									current = dict[keys[i]];
									switch (current.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Dictionary:
											processStack.Push(current);
											break;

										case PdfCosObjectType.Cos:
											// Skipping already recorded Cos dictionaries here
											// keeps a cycle back to an ancestor from being pushed
											// again.
											if (!processQueue.ContainsKey((PdfCosDictionaryContainer)current))
											{
												processStack.Push(current);
											}
											break;
									}
								}
							}
						}
						break;

					case PdfCosObjectType.Dictionary:
						{
							var dict = (PdfCosDictionary)current;
							
							string[] keys = dict.Keys;
							for (int i = 0; i < keys.Length; i++)
							{
								current = dict[keys[i]];
								switch (current.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										processStack.Push(current);
										break;

									case PdfCosObjectType.Cos:
										if (!processQueue.ContainsKey((PdfCosDictionaryContainer)current))
										{
											processStack.Push(current);
										}
										break;
								}
							}
						}
						break;

					case PdfCosObjectType.Array:
						{
							// An array container seen before is neither recorded nor expanded
							// again; a plain array has no entry and is always expanded.
							var process = true;
							var arr = current as PdfCosArrayContainer;
							if (arr != null)
							{
								if (!processQueue.ContainsKey(arr))
								{
									processQueue[arr] = true;
								}
								else
								{
									process = false;
								}
							}

							if (process)
							{
								PdfCosArray array = (PdfCosArray)current;
								for (var i = 0; i < array.Length; i++)
								{
									current = array[i];
									switch (current.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Dictionary:
											processStack.Push(current);
											break;

										case PdfCosObjectType.Cos:
											if (!processQueue.ContainsKey((PdfCosDictionaryContainer)current))
											{
												processStack.Push(current);
											}
											break;
									}
								}
							}
						}
						break;
				}
			}
			return processQueue;
		}

		// Setting check process using listing (without type entry)
		internal Dictionary<ReferenceQueue, bool> ShowOptions(PdfCosDictionary handlerHeader)
		{
			// Same walk as the static FindMenuItem, except that the root's Type entry is changed
			// around the walk and some Cos dictionaries are skipped by their type entry.
			Stack<PdfCosObject> processStack = new Stack<PdfCosObject>();
			processStack.Push(handlerHeader);
			// Clears the root's Type entry before any object is popped, so the whole walk sees the
			// root without it.
			handlerHeader[PdfNames.Type] = null; // pretend not page object
			Dictionary<ReferenceQueue, bool> processQueue = new Dictionary<ReferenceQueue, bool>();

			while (processStack.Count > 0)
			{
				PdfCosObject current = processStack.Pop();
				switch (current.Type)
				{
					case PdfCosObjectType.CosContainer:
						{
							var container = (ConnectionSet)current;
							if (!processQueue.ContainsKey(container))
							{
								processQueue[container] = true;
							}
						}
						break;

					case PdfCosObjectType.Cos:
						{
							var dict = (PdfCosDictionaryContainer)current;
							string typeName = dict.DetachIcon(MemoryInfo.BatchBuildMethod(23810), "");

							// A dictionary whose type matches either name is left out entirely: it
							// is not recorded, not expanded and not remembered, so it is checked
							// again each time it is reached.
							if (typeName != MemoryInfo.BatchBuildMethod(450107) && typeName != MemoryInfo.BatchBuildMethod(450118))
							{
								if (!processQueue.ContainsKey(dict))
								{
									processQueue[dict] = true;

									string[] keys = dict.Keys;
									for (int i = 0; i < keys.Length; i++)
									{
										current = dict[keys[i]];
										switch (current.Type)
										{
											case PdfCosObjectType.Array:
											case PdfCosObjectType.CosContainer:
											case PdfCosObjectType.Dictionary:
												processStack.Push(current);
												break;

											case PdfCosObjectType.Cos:
												if (!processQueue.ContainsKey((PdfCosDictionaryContainer)current))
												{
													processStack.Push(current);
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
							var dict = (PdfCosDictionary)current;

							string[] keys = dict.Keys;
							for (int i = 0; i < keys.Length; i++)
							{
								current = dict[keys[i]];
								switch (current.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										processStack.Push(current);
										break;

									case PdfCosObjectType.Cos:
										if (!processQueue.ContainsKey((PdfCosDictionaryContainer)current))
										{
											processStack.Push(current);
										}
										break;
								}
							}
						}
						break;

					case PdfCosObjectType.Array:
						{
							var process = true;
							var arr = current as PdfCosArrayContainer;
							if (arr != null)
							{
								if (!processQueue.ContainsKey(arr))
								{
									processQueue[arr] = true;
								}
								else
								{
									process = false;
								}
							}

							if (process)
							{
								PdfCosArray array = (PdfCosArray)current;
								for (var i = 0; i < array.Length; i++)
								{
									current = array[i];
									switch (current.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
										case PdfCosObjectType.Dictionary:
											processStack.Push(current);
											break;

										case PdfCosObjectType.Cos:
											if (!processQueue.ContainsKey((PdfCosDictionaryContainer)current))
											{
												processStack.Push(current);
											}
											break;
									}
								}
							}
						}
						break;
				}
			}
			// Writes PdfNames.Page back regardless of what the entry held before; this step runs
			// only if the loop finishes without throwing.
			handlerHeader[PdfNames.Type] = PdfNames.Page; // Set Page type back
			return processQueue;
		}
	}
}
