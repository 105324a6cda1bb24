/*
 * Walks a graph of PDF COS objects with explicit stacks to find the container objects reachable
 * from a root, and defines a few small COS value types that take part in ResolveOutline.
 * SymbolDesigner's converter-based ShowServer asks each reachable container to process itself and
 * returns those that accept, in visit order. The parameterless ShowServer and QuoteLine instead
 * gather every reachable container into a dictionary used as a set, and QuoteLine also excludes
 * some dictionary containers and rewrites the root's Type entry around the walk. All walks are
 * depth-first: the child pushed last is visited first. FileCollection and OptionsToken hand their
 * text to ActionDictionary.OpenNode when resolved, while EmulatorStream and IconTable do nothing
 * there.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class SymbolDesigner : PdfCosDictionaryContainer
	{
		internal SymbolDesigner()
		{
		}

		internal SymbolDesigner(PdfCosDictionary versionCache) : base(versionCache)
		{
		}

		/// <summary>
		/// Returns, in pop order, each reachable container whose ProcessObject(versionCache)
		/// returns true. A dictionary container is skipped, with nothing below it visited, when
		/// FindSolution on the converter's NavigateRegistry returns true; otherwise its children
		/// are pushed only if it accepted processing. Plain dictionaries and arrays are always
		/// descended into, and an array container's elements are walked whether or not it accepted.
		/// No visited set is kept here, so an object reached by two paths is popped each time, and
		/// only FindSolution or ProcessObject can keep a container from being listed twice.
		/// </summary>
		internal LinkedList<StubScope> ShowServer(CommandConverter versionCache)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(this);
			LinkedList<StubScope> linkedList = new LinkedList<StubScope>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				// The cast to PdfCosDictionaryContainer runs only when Type is Cos, because the ||
				// short-circuits for every other type.
				if (pdfCosObject.Type != PdfCosObjectType.Cos || !((PdfCosDictionaryContainer) pdfCosObject).FindSolution(versionCache.NavigateRegistry))
				{
					switch (pdfCosObject.Type)
					{
						// A CosContainer is a leaf in this walk: it may be listed, but nothing
						// inside it is pushed.
						case PdfCosObjectType.CosContainer:
						{
							DeploymentEventArgs deploymentEventArgs = (DeploymentEventArgs) pdfCosObject;
							if (deploymentEventArgs.ProcessObject(versionCache))
							{
								linkedList.AddLast(deploymentEventArgs);
							}
							break;
						}
						case PdfCosObjectType.Cos:
						{
							PdfCosDictionaryContainer pdfCosDictionaryContainer2 = (PdfCosDictionaryContainer) pdfCosObject;
							if (pdfCosDictionaryContainer2.ProcessObject(versionCache))
							{
								// The container is appended before its children are pushed, so it
								// precedes everything listed beneath it.
								LinkedListNode<StubScope> node = linkedList.AddLast(pdfCosDictionaryContainer2);
								Dictionary<PdfCosName, PdfCosObject> rebuildDatabase = pdfCosDictionaryContainer2.RebuildDatabase;
								{
									// Only child types that can hold further objects are pushed; a
									// child of any other type is dropped.
									foreach (KeyValuePair<PdfCosName, PdfCosObject> item in rebuildDatabase)
									{
										pdfCosObject = item.Value;
										switch (pdfCosObject.Type)
										{
											case PdfCosObjectType.Array:
											case PdfCosObjectType.Cos:
											case PdfCosObjectType.CosContainer:
											case PdfCosObjectType.Dictionary:
												stack.Push(pdfCosObject);
												break;
										}
									}
								}
							}
							break;
						}
						case PdfCosObjectType.Dictionary:
						{
							PdfCosDictionary pdfCosDictionary = (PdfCosDictionary) pdfCosObject;
							Dictionary<PdfCosName, PdfCosObject> rebuildDatabase2 = pdfCosDictionary.RebuildDatabase;
							{
								foreach (KeyValuePair<PdfCosName, PdfCosObject> item2 in rebuildDatabase2)
								{
									KeyValuePair<PdfCosName, PdfCosObject> keyValuePair = item2;
									pdfCosObject = keyValuePair.Value;
									switch (pdfCosObject.Type)
									{
										case PdfCosObjectType.Array:
										case PdfCosObjectType.Cos:
										case PdfCosObjectType.CosContainer:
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
							// Plain arrays also have type Array, so the as-cast separates the
							// container form, which alone can be processed and listed, from arrays
							// that are only walked.
							PdfCosArrayContainer pdfCosArrayContainer = pdfCosObject as PdfCosArrayContainer;
							if (pdfCosArrayContainer != null && pdfCosArrayContainer.ProcessObject(versionCache))
							{
								LinkedListNode<StubScope> node2 = linkedList.AddLast(pdfCosArrayContainer);
							}
							PdfCosArray pdfCosArray = (PdfCosArray) pdfCosObject;
							for (int i = 0; i < pdfCosArray.Length; i++)
							{
								pdfCosObject = pdfCosArray[i];
								switch (pdfCosObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.Cos:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(pdfCosObject);
										break;
								}
							}
							break;
						}
					}
				}
			}
			return linkedList;
		}

		/// <summary>
		/// Collects every container reachable from this object itself.
		/// </summary>
		internal Dictionary<StubScope, bool> ShowServer()
		{
			return ShowServer((PdfCosObject) this);
		}

		/// <summary>
		/// Collects each reachable container as a key whose value is always true, so the dictionary
		/// acts as a set. A dictionary container is added before its entries are pushed, and a
		/// child dictionary container already in the set is not pushed again, which stops shared or
		/// cyclic references from being walked twice; it can still be pushed twice before its first
		/// pop, so the set is checked again on pop. Plain dictionaries and plain arrays carry no
		/// mark and are walked each time they are reached.
		/// </summary>
		internal static Dictionary<StubScope, bool> ShowServer(PdfCosObject versionCache)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(versionCache);
			Dictionary<StubScope, bool> dictionary = new Dictionary<StubScope, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				switch (pdfCosObject.Type)
				{
					// CosContainer objects are recorded but never looked into.
					case PdfCosObjectType.CosContainer:
					{
						DeploymentEventArgs deploymentEventArgs = (DeploymentEventArgs) pdfCosObject;
						if (!dictionary.ContainsKey(deploymentEventArgs))
						{
							dictionary[deploymentEventArgs] = true;
						}
						break;
					}
					case PdfCosObjectType.Cos:
					{
						PdfCosDictionaryContainer pdfCosDictionaryContainer2 = (PdfCosDictionaryContainer) pdfCosObject;
						if (!dictionary.ContainsKey(pdfCosDictionaryContainer2))
						{
							dictionary[pdfCosDictionaryContainer2] = true;
							// Entries are read through Keys and the indexer, not through
							// RebuildDatabase as in the converter-based walk.
							string[] keys = pdfCosDictionaryContainer2.Keys;
							for (int i = 0; i < keys.Length; i++)
							{
								pdfCosObject = pdfCosDictionaryContainer2[keys[i]];
								switch (pdfCosObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(pdfCosObject);
										break;
									case PdfCosObjectType.Cos:
										if (!dictionary.ContainsKey((PdfCosDictionaryContainer) pdfCosObject))
										{
											stack.Push(pdfCosObject);
										}
										break;
								}
							}
						}
						break;
					}
					case PdfCosObjectType.Dictionary:
					{
						PdfCosDictionary pdfCosDictionary = (PdfCosDictionary) pdfCosObject;
						string[] keys2 = pdfCosDictionary.Keys;
						for (int j = 0; j < keys2.Length; j++)
						{
							pdfCosObject = pdfCosDictionary[keys2[j]];
							switch (pdfCosObject.Type)
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stack.Push(pdfCosObject);
									break;
								case PdfCosObjectType.Cos:
									if (!dictionary.ContainsKey((PdfCosDictionaryContainer) pdfCosObject))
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
						// flag stays true for plain arrays, which have no set entry, and turns
						// false only for an array container already recorded. Example: an array
						// container reached from two parents is recorded on its first pop and its
						// elements are skipped on the second.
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
							PdfCosArray pdfCosArray = (PdfCosArray) pdfCosObject;
							for (int k = 0; k < pdfCosArray.Length; k++)
							{
								pdfCosObject = pdfCosArray[k];
								switch (pdfCosObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(pdfCosObject);
										break;
									case PdfCosObjectType.Cos:
										if (!dictionary.ContainsKey((PdfCosDictionaryContainer) pdfCosObject))
										{
											stack.Push(pdfCosObject);
										}
										break;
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
		/// Runs the same set-building walk as the static ShowServer from versionCache, but a
		/// dictionary container whose NavigateControl result equals either of two looked-up values
		/// is neither recorded nor descended into. Such a container is never marked, so it is
		/// checked again every time it is reached.
		/// </summary>
		internal Dictionary<StubScope, bool> QuoteLine(PdfCosDictionary versionCache)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(versionCache);
			// The root's Type entry is null for the whole walk and is set to Page afterwards,
			// whatever it held before the call; if the walk throws, it stays null because no
			// finally block sets it back.
			versionCache[PdfNames.Type] = null;
			Dictionary<StubScope, bool> dictionary = new Dictionary<StubScope, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				switch (pdfCosObject.Type)
				{
					case PdfCosObjectType.CosContainer:
					{
						DeploymentEventArgs deploymentEventArgs = (DeploymentEventArgs) pdfCosObject;
						if (!dictionary.ContainsKey(deploymentEventArgs))
						{
							dictionary[deploymentEventArgs] = true;
						}
						break;
					}
					case PdfCosObjectType.Cos:
					{
						PdfCosDictionaryContainer pdfCosDictionaryContainer2 = (PdfCosDictionaryContainer) pdfCosObject;
						// The entry is read with an empty string as the second argument, so text
						// is compared against the two excluded values below.
						string text = pdfCosDictionaryContainer2.NavigateControl(FunctionResolver.OpenNode(23810), "");
						if (text != FunctionResolver.OpenNode(455377) && text != FunctionResolver.OpenNode(455430) && !dictionary.ContainsKey(pdfCosDictionaryContainer2))
						{
							dictionary[pdfCosDictionaryContainer2] = true;
							string[] keys = pdfCosDictionaryContainer2.Keys;
							for (int i = 0; i < keys.Length; i++)
							{
								pdfCosObject = pdfCosDictionaryContainer2[keys[i]];
								switch (pdfCosObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(pdfCosObject);
										break;
									case PdfCosObjectType.Cos:
										if (!dictionary.ContainsKey((PdfCosDictionaryContainer) pdfCosObject))
										{
											stack.Push(pdfCosObject);
										}
										break;
								}
							}
						}
						break;
					}
					case PdfCosObjectType.Dictionary:
					{
						PdfCosDictionary pdfCosDictionary = (PdfCosDictionary) pdfCosObject;
						string[] keys2 = pdfCosDictionary.Keys;
						for (int j = 0; j < keys2.Length; j++)
						{
							pdfCosObject = pdfCosDictionary[keys2[j]];
							switch (pdfCosObject.Type)
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stack.Push(pdfCosObject);
									break;
								case PdfCosObjectType.Cos:
									if (!dictionary.ContainsKey((PdfCosDictionaryContainer) pdfCosObject))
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
							PdfCosArray pdfCosArray = (PdfCosArray) pdfCosObject;
							for (int k = 0; k < pdfCosArray.Length; k++)
							{
								pdfCosObject = pdfCosArray[k];
								switch (pdfCosObject.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(pdfCosObject);
										break;
									case PdfCosObjectType.Cos:
										if (!dictionary.ContainsKey((PdfCosDictionaryContainer) pdfCosObject))
										{
											stack.Push(pdfCosObject);
										}
										break;
								}
							}
						}
						break;
					}
				}
			}
			versionCache[PdfNames.Type] = PdfNames.Page;
			return dictionary;
		}
	}

	/// <summary>
	/// A COS name whose ResolveOutline passes the inherited value, together with the converter's
	/// RemoveStream, to ActionDictionary.OpenNode; rootContainer is not used.
	/// </summary>
	internal class FileCollection : PdfCosName
	{
		public FileCollection(string versionCache) : base(versionCache)
		{
		}

		internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
		{
			ActionDictionary.OpenNode(versionCache.RemoveStream, value);
		}
	}

	/// <summary>
	/// A COS name whose ResolveOutline has an empty body, so resolving it emits nothing.
	/// </summary>
	internal class EmulatorStream : PdfCosName
	{
		internal EmulatorStream(string versionCache) : base(versionCache)
		{
		}

		internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
		{
		}
	}

	/// <summary>
	/// A COS number whose ResolveOutline has an empty body, so resolving it emits nothing.
	/// </summary>
	internal class IconTable : PdfCosNumber
	{
		internal IconTable(double versionCache) : base(versionCache)
		{
		}

		internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
		{
		}
	}

	/// <summary>
	/// A COS string object: the constructors set its type to String, and its text lives in address.
	/// </summary>
	internal class OptionsToken : PdfCosObject
	{
		private string address;

		/// <summary>
		/// Leaves address null, so ToString returns null and two unset tokens match in
		/// IsLogicalMatch until ConnectPartition is assigned.
		/// </summary>
		internal OptionsToken()
		{
			containerID = PdfCosObjectType.String;
		}

		internal OptionsToken(string versionCache) : this()
		{
			ConnectPartition = versionCache;
		}

		internal string ConnectPartition
		{
			get
			{
				return address;
			}
			// Null and empty text are both rejected with ArgumentNullException, so text set
			// through here always has at least one character.
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(622390));
				}
				address = value;
			}
		}

		public override string ToString()
		{
			return address;
		}

		/// <summary>
		/// Passes the same text that ToString returns to ActionDictionary.OpenNode along with the
		/// converter's RemoveStream; rootContainer is not used.
		/// </summary>
		internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
		{
			ActionDictionary.OpenNode(versionCache.RemoveStream, ToString());
		}

		/// <summary>
		/// Two tokens match when both are OptionsToken and their text is equal by ordinal string
		/// comparison; null or any other object type gives false. Example: tokens built from "a"
		/// and "a" match, while "a" and "A" do not.
		/// </summary>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			OptionsToken optionsToken = objectToMatch as OptionsToken;
			if (optionsToken == null)
			{
				return false;
			}
			return optionsToken.ConnectPartition == ConnectPartition;
		}
	}
}
