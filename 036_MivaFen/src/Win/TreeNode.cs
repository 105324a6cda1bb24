/*
 * Walks a graph of COS objects iteratively with an explicit stack, collecting the container
 * objects reachable from a root. Dictionaries and arrays are only traversed, Cos containers are
 * recorded and their values traversed, and CosContainer objects are recorded but not entered. The
 * writer-based FormatVector also asks each candidate whether it applies to the given writer and
 * returns the accepted ones as a list in pop order. The other overloads return a set keyed by
 * object and enter each Cos container at most once. ListMemory runs the same walk from a page
 * dictionary, leaves out Cos containers that match a filter, and rewrites the page's Type entry.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents Cos Dictionary.
	/// </summary>
	internal class TreeNode : PdfCosDictionaryContainer
	{
		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNode"/> class.
		/// </summary>
		internal TreeNode()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNode"/> class.
		/// </summary>
		/// <param name="cosDictionary">The cos dictionary.</param>
		internal TreeNode(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns the list of containers that need to be written as indirect objects.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <returns>The list of containers that need to be written as indirect objects.</returns>
		internal LinkedList<ToolboxOptions> FormatVector(BookmarkTree writer)
		{
            // An explicit stack instead of recursion keeps deep nesting from growing the call
            // stack; popping makes the walk depth-first, so the last value pushed is examined
            // first.
            var stack = new Stack<PdfCosObject>();
			stack.Push(this);

			var result = new LinkedList<ToolboxOptions>();

			// This overload keeps no visited set; whether a node is revisited depends only on what
			// ProcessProject and ProcessObject return for it.
			while (stack.Count > 0)
			{
				var cosObject = stack.Pop();

                // A Cos container for which ProcessProject returns true for the writer's
                // EnableEmulator value is skipped, together with anything reachable only through
                // it; every other object goes on to the type switch.
                if (cosObject.Type != PdfCosObjectType.Cos || !((PdfCosDictionaryContainer)cosObject).ProcessProject(writer.EnableEmulator))
                {


                    // Objects of any type not listed here are ignored.
                    switch (cosObject.Type)
                    {
                        case PdfCosObjectType.CosContainer:

                            var containerObject = (OptionsDesigner)cosObject;
                            // A container is added only when its ProcessObject returns true for
                            // this writer; what it refers to is never descended into here.
                            if (containerObject.ProcessObject(writer))
                            {
                                result.AddLast(containerObject);
                            }

                            break;

                        case PdfCosObjectType.Cos:

                            var dictObject = (PdfCosDictionaryContainer)cosObject;
                            // A Cos container that is not added is also not descended into, so its
                            // values can be reached only through other paths.
                            if (dictObject.ProcessObject(writer))
                            {
                                result.AddLast(dictObject);

                                // Only values of the four structured types are pushed; values of
                                // any other type are neither collected nor walked.
                                foreach (var item in dictObject.HideDomain)
                                {
                                    cosObject = item.Value;
                                    switch (cosObject.Type)
                                    {
                                        case PdfCosObjectType.Dictionary:
                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Cos:
                                            stack.Push(cosObject);
                                            break;
                                    }
                                }
                            }

                            break;

                        // Plain dictionaries and arrays are never added to the result; they only
                        // lead on to their values.
                        case PdfCosObjectType.Dictionary:

                            foreach (var item in ((PdfCosDictionary)cosObject).HideDomain)
                            {
                                cosObject = item.Value;
                                switch (cosObject.Type)
                                {
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                        stack.Push(cosObject);
                                        break;
                                }
                            }

                            break;

                        // Array elements are pushed in index order, so the last element is
                        // examined first.
                        case PdfCosObjectType.Array:

                            var arrayObject = (PdfCosArray)cosObject;
                            for (var index = 0; index < arrayObject.Length; index++)
                            {
                                cosObject = arrayObject[index];
                                switch (cosObject.Type)
                                {
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                        stack.Push(cosObject);
                                        break;
                                }
                            }

                            break;
                    }
                }
            }

			// The list follows pop order, and a container reached through several paths can appear
			// more than once if it is accepted each time.
			return result;
		}






		/// <summary>
		/// Runs the static overload with this node as the root.
		/// </summary>
		internal Dictionary<ToolboxOptions, bool> FormatVector()
		{
			return TreeNode.FormatVector(this);
		}

		/// <summary>
		/// Returns the containers reachable from the specified cos object.
		/// </summary>
		/// <param name="rootObject">The cos object.</param>
		/// <returns>The containers reachable from the specified cos object.</returns>
		internal static Dictionary<ToolboxOptions, bool> FormatVector(PdfCosObject rootObject)
		{
			var stack = new Stack<PdfCosObject>();
			stack.Push(rootObject);

			// The dictionary serves as a set: every stored value is true, and only the keys
			// matter.
			var result = new Dictionary<ToolboxOptions, bool>();

			while (stack.Count > 0)
			{
				var cosObject = stack.Pop();

				// Objects of any type other than these four are ignored.
				switch (cosObject.Type)
				{
					case PdfCosObjectType.CosContainer:
						var containerObject = (OptionsDesigner)cosObject;
						// A container may be reached from several places; ContainsKey keeps it to
						// a single entry.
						if (!result.ContainsKey(containerObject))
						{
							result[containerObject] = true;
						}
						break;
					case PdfCosObjectType.Cos:
						var dictObject = (PdfCosDictionaryContainer)cosObject;
						// This check on pop is what stops the walk from re-entering a Cos
						// container. The check before each push below only avoids pushing
						// containers already recorded, and a container pushed twice before it is
						// popped is still entered once.
						if (!result.ContainsKey(dictObject))
						{
							result[dictObject] = true;

							foreach (var childKey in dictObject.Keys)
							{
								cosObject = dictObject[childKey];
								switch (cosObject.Type)
								{
									case PdfCosObjectType.Dictionary:
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
										stack.Push(cosObject);
										break;
									case PdfCosObjectType.Cos:
										if (!result.ContainsKey((PdfCosDictionaryContainer)cosObject))
										{
											stack.Push(cosObject);
										}
										break;
								}
							}
						}
						break;
					// Plain dictionaries and arrays are not recorded, so one that is reachable
					// through two paths is walked each time it is reached.
					case PdfCosObjectType.Dictionary:
						var dictionary = (PdfCosDictionary)cosObject;
						foreach (var childKey in dictionary.Keys)
						{
							cosObject = dictionary[childKey];
							switch (cosObject.Type)
							{
								case PdfCosObjectType.Dictionary:
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
									stack.Push(cosObject);
									break;
								case PdfCosObjectType.Cos:
									if (!result.ContainsKey((PdfCosDictionaryContainer)cosObject))
									{
										stack.Push(cosObject);
									}
									break;
							}
						}

						break;
					case PdfCosObjectType.Array:

						var arrayObject = (PdfCosArray)cosObject;
						for (var index = 0; index < arrayObject.Length; index++)
						{
							cosObject = arrayObject[index];
							switch (cosObject.Type)
							{
								case PdfCosObjectType.Dictionary:
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
									stack.Push(cosObject);
									break;
								case PdfCosObjectType.Cos:
									if (!result.ContainsKey((PdfCosDictionaryContainer)cosObject))
									{
										stack.Push(cosObject);
									}
									break;
							}
						}

						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the containers reachable from the specified page dictionary.
		/// </summary>
		/// <param name="pageDictionary">The page dictionary.</param>
		/// <returns>The containers reachable from the specified page dictionary.</returns>
		internal Dictionary<ToolboxOptions, bool> ListMemory(PdfCosDictionary pageDictionary)
		{
			// Same walk as the static FormatVector, rooted at the page dictionary.
			var stack = new Stack<PdfCosObject>();
			stack.Push(pageDictionary);

			// Type is set to null while the walk runs and set to PdfNames.Page afterwards,
			// whatever it held before; if the walk throws, it stays null.
			pageDictionary[PdfNames.Type] = null;



			var result = new Dictionary<ToolboxOptions, bool>();

			while (stack.Count > 0)
			{
				var cosObject = stack.Pop();

				switch (cosObject.Type)
				{
					// CosContainer objects are recorded once and not entered, as in the static
					// overload.
					case PdfCosObjectType.CosContainer:
						var containerObject = (OptionsDesigner)cosObject;
						if (!result.ContainsKey(containerObject))
						{
							result[containerObject] = true;
						}
						break;
					case PdfCosObjectType.Cos:
						var dictObject = (PdfCosDictionaryContainer)cosObject;


						// A Cos container whose value under one key, read with an empty-string
						// default, equals either of two strings from DeploymentList.DeleteControl
						// is neither recorded nor entered, so objects reachable only through it
						// are left out of the result.
						if (dictObject.UnregisterTextFile(DeploymentList.DeleteControl(24430), "") != DeploymentList.DeleteControl(483023) && dictObject.UnregisterTextFile(DeploymentList.DeleteControl(24430), "") != DeploymentList.DeleteControl(483034))
						{
							if (!result.ContainsKey(dictObject))
							{
								result[dictObject] = true;
								foreach (var childKey in dictObject.Keys)
								{
									cosObject = dictObject[childKey];
									switch (cosObject.Type)
									{
										case PdfCosObjectType.Dictionary:
										case PdfCosObjectType.Array:
										case PdfCosObjectType.CosContainer:
											stack.Push(cosObject);
											break;
										case PdfCosObjectType.Cos:
											if (!result.ContainsKey((PdfCosDictionaryContainer)cosObject))
											{
												stack.Push(cosObject);
											}
											break;
									}
								}
							}
						}
						break;
					// Dictionary and array handling matches the static overload: values are
					// pushed, and the structure itself is not recorded.
					case PdfCosObjectType.Dictionary:
						var dictionary = (PdfCosDictionary)cosObject;
						foreach (var childKey in dictionary.Keys)
						{
							cosObject = dictionary[childKey];
							switch (cosObject.Type)
							{
								case PdfCosObjectType.Dictionary:
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
									stack.Push(cosObject);
									break;
								case PdfCosObjectType.Cos:
									if (!result.ContainsKey((PdfCosDictionaryContainer)cosObject))
									{
										stack.Push(cosObject);
									}
									break;
							}
						}

						break;
					case PdfCosObjectType.Array:

						var arrayObject = (PdfCosArray)cosObject;
						for (var index = 0; index < arrayObject.Length; index++)
						{
							cosObject = arrayObject[index];
							switch (cosObject.Type)
							{
								case PdfCosObjectType.Dictionary:
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
									stack.Push(cosObject);
									break;
								case PdfCosObjectType.Cos:
									if (!result.ContainsKey((PdfCosDictionaryContainer)cosObject))
									{
										stack.Push(cosObject);
									}
									break;
							}
						}
						break;
				}
			}

			// Runs only when the walk finishes without an exception.
			pageDictionary[PdfNames.Type] = PdfNames.Page;


			return result;
		}
		#endregion
	}
}
