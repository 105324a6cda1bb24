/*
 * Writes a signature-style COS dictionary to an output stream and gathers container objects
 * reachable from a COS object graph. SolutionScope is built from a PdfBaseDigitalSignature or
 * copied from a parsed dictionary. While WriteNoCheck streams its entries, it records the stream
 * offsets of the ByteRange and Contents values in fields exposed through three properties, so
 * those values can be overwritten in place later. AssistantResolver walks dictionaries, arrays and
 * containers with an explicit stack instead of recursion; each walk differs in which objects it
 * keeps, which it skips and how it avoids visiting an object twice.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.DigitalSignatures;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class SolutionScope : PdfCosDictionaryContainer
	{
		// Methods

		internal SolutionScope(PdfBaseDigitalSignature previousOutput)
		{
			sessionInitialized = previousOutput;
		}

		/// <summary>
		/// Copies every entry through ClearWindow(), leaving sessionInitialized null, so
		/// WriteNoCheck later keeps Contents as copied here rather than rebuilding a placeholder.
		/// </summary>
		internal SolutionScope(PdfCosDictionary previousOutput)
		{
			foreach (string k in previousOutput.Keys)
			{
				this[k] = previousOutput[k].ClearWindow();
			}
			// A string Contents is re-encoded through ActionLayout.ProcessDockingPane and wrapped
			// in a FileToken, the same form WriteNoCheck gives a fresh placeholder. Any other
			// Contents type keeps its copied form.
			if (previousOutput[PdfNames.Contents] is PdfCosString cosString)
			{
				string value = ActionLayout.ProcessDockingPane(cosString.BinaryValue);
				this[PdfNames.Contents] = new FileToken(value);
			}
		}

		/// <summary>
		/// Sends every write of this object through WriteNoCheck, so the offset fields are set
		/// however the object is reached.
		/// </summary>
		internal override void AttachMenuItem(CommandInvoker previousOutput, long activeLock)
		{
			WriteNoCheck(previousOutput, activeLock);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			CommandInvoker commandInvoker = saveContextObj as CommandInvoker;
			if (sessionInitialized != null)
			{
				// The placeholder is a zero-filled byte array of NavigateTemplate() bytes passed
				// through ProcessDockingPane; with a count of 8192, for example, 8192 zero bytes
				// are encoded, which reserves room for a result of that size.
				int count = sessionInitialized.NavigateTemplate();
				string value = ActionLayout.ProcessDockingPane(new byte[count]);
				this[PdfNames.Contents] = new FileToken(value);
			}
			// Both values are placeholders when a signature is attached. Contents is sized from
			// NavigateTemplate() so the final signature can be written over it in place, and
			// ByteRange is patched once the offsets below are known.
			this[PdfNames.ByteRange] = new FileToken(MethodContext.EditConnection(140664));
			// Stores the stream position where this object starts under its own number
			// AddCondition in BatchBuildMethod, before any bytes of the object are written.
			commandInvoker.BatchBuildMethod[AddCondition] = commandInvoker.RegisterAssembly.Position;
			ToolboxStream.NavigateTemplate(commandInvoker.RegisterAssembly, new long[] { AddCondition });
			ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, MethodContext.EditConnection(621917));
			ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, MethodContext.EditConnection(80830));
			foreach (KeyValuePair<PdfCosName, PdfCosObject> closeReference in CloseReference)
			{
				// A value that is itself a dictionary container is not written inline: only its
				// key, its AddCondition number and fixed strings go out, and no offset is recorded
				// for it.
				if (closeReference.Value is PdfCosDictionaryContainer pdfCosDictionaryContainer)
				{
					ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, closeReference.Key.Value + MethodContext.EditConnection(18657));
					ToolboxStream.NavigateTemplate(commandInvoker.RegisterAssembly, new long[] { pdfCosDictionaryContainer.AddCondition });
					ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, MethodContext.EditConnection(621930));
					continue;
				}
				ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, closeReference.Key.Value + MethodContext.EditConnection(18657));
				// The ByteRange start is taken after its key has been written, so it points at the
				// first byte of the value itself.
				if (closeReference.Key.Equals(PdfNames.ByteRange))
				{
					variableHeader = commandInvoker.RegisterAssembly.Position;
				}
				// Contents is bracketed on both sides of its own write. If the value starts at
				// offset 1000 and is 1500 bytes long, RebuildDatabase becomes 1000 and QuoteMenu
				// becomes 2500.
				if (closeReference.Key.Equals(PdfNames.Contents))
				{
					colorInitialized = commandInvoker.RegisterAssembly.Position;
				}
				closeReference.Value.AttachMenuItem(commandInvoker, objectNumber);
				if (closeReference.Key.Equals(PdfNames.Contents))
				{
					nextFont = commandInvoker.RegisterAssembly.Position;
				}
			}
			ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, MethodContext.EditConnection(621724));
			ToolboxStream.EditConnection(commandInvoker.RegisterAssembly, MethodContext.EditConnection(621939));
		}

		// Properties

		internal long RebuildDatabase
		{
			get
			{
				return colorInitialized;
			}
			set
			{
				colorInitialized = value;
			}
		}

		internal long QuoteMenu
		{
			get
			{
				return nextFont;
			}
			set
			{
				nextFont = value;
			}
		}

		internal long ExtractDeployment
		{
			get
			{
				return variableHeader;
			}
			set
			{
				variableHeader = value;
			}
		}

		// Fields

		private PdfBaseDigitalSignature sessionInitialized;
		
		// location of the beginning of the value of the Contents field
		private long colorInitialized;
		
		// location of the end of the value of the Contents field
		private long nextFont;
		
		// location of the beginning of the value of the ByteRange field
		private long variableHeader;
	}

	/// <summary>
	/// Walks COS object graphs depth first with a stack, so the children pushed last are visited
	/// first.
	/// </summary>
	internal class AssistantResolver : PdfCosDictionaryContainer
	{
		internal AssistantResolver()
		{
		}

		internal AssistantResolver(PdfCosDictionary previousOutput) : base(previousOutput)
		{
		}

		/// <summary>
		/// Collects, in visit order, the containers whose ProcessObject accepts the invoker. A
		/// dictionary container for which OpenStub returns true is skipped with its whole subtree.
		/// Only accepted dictionary containers have their children walked, while plain dictionaries
		/// and arrays always do. There is no visited set, so an object reachable along two paths is
		/// processed once per path. Children of a TreeNodeConverter are never walked.
		/// </summary>
		internal LinkedList<OutlineSerializer> CloseImage(CommandInvoker previousOutput)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(this);

			var objects = new LinkedList<OutlineSerializer>();
			while (stack.Count > 0)
			{
				var obj = stack.Pop();

				// This test comes before the switch so a stubbed container is neither processed
				// nor expanded.
				if (obj.Type == PdfCosObjectType.Cos)
				{
					if ((obj as PdfCosDictionaryContainer).OpenStub(previousOutput.RebuildTextFile))
					{
						continue;
					}
				}

				switch (obj.Type)
				{
					case PdfCosObjectType.CosContainer:
					{
						var containerObj = obj as TreeNodeConverter;
						if (containerObj.ProcessObject(previousOutput))
						{
							objects.AddLast(containerObj as OutlineSerializer);
						}
						break;
					}
					case PdfCosObjectType.Cos:
					{
						var containerObj = obj as PdfCosDictionaryContainer;
						if (containerObj.ProcessObject(previousOutput))
						{
							objects.AddLast(containerObj as OutlineSerializer);

							foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in containerObj.CloseReference)
							{
								obj = kvp.Value;
								switch (obj.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Cos:
									case PdfCosObjectType.Dictionary:
										stack.Push(obj);
										break;
								}
							}
						}
						break;
					}
					case PdfCosObjectType.Dictionary:
					{
						foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in (obj as PdfCosDictionary).CloseReference)
						{
							obj = kvp.Value;
							switch (obj.Type)
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Cos:
								case PdfCosObjectType.Dictionary:
									stack.Push(obj);
									break;
							}
						}
						break;
					}
					// An array may also be a PdfCosArrayContainer; it is offered to ProcessObject,
					// but its items are walked whether or not the container is accepted.
					case PdfCosObjectType.Array:
					{
						var containerObj = obj as PdfCosArrayContainer;
						if (containerObj != null)
						{
							if (containerObj.ProcessObject(previousOutput))
							{
								objects.AddLast(containerObj as OutlineSerializer);
							}
						}

						var array = obj as PdfCosArray;
						for (int i = 0; i < array.Length; i++)
						{
							obj = array[i];
							switch (obj.Type)
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Cos:
								case PdfCosObjectType.Dictionary:
									stack.Push(obj);
									break;
							}
						}
						break;
					}
				}
			}

			return objects;
		}

		/// <summary>
		/// Runs the static walk from this object.
		/// </summary>
		internal Dictionary<OutlineSerializer, bool> CloseImage()
		{
			return CloseImage(this);
		}

		/// <summary>
		/// Returns every container reachable from the root, used as a set: each value is true.
		/// Dictionary containers and array containers are expanded only on first sight, which stops
		/// cycles through them. Plain dictionaries and arrays carry no mark and are expanded each
		/// time they are reached.
		/// </summary>
		internal static Dictionary<OutlineSerializer, bool> CloseImage(PdfCosObject previousOutput)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(previousOutput);

			var objects = new Dictionary<OutlineSerializer, bool>();
			while (stack.Count > 0)
			{
				var obj = stack.Pop();
				switch (obj.Type)
				{
					case PdfCosObjectType.CosContainer:
					{
						var containerObj = obj as TreeNodeConverter;
						if (!objects.ContainsKey(containerObj))
						{
							objects[containerObj] = true;
						}
						break;
					}
					case PdfCosObjectType.Cos:
					{
						var containerObj = obj as PdfCosDictionaryContainer;
						if (!objects.ContainsKey(containerObj))
						{
							objects[containerObj] = true;

							foreach (string key in containerObj.Keys)
							{
								obj = containerObj[key];
								switch (obj.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(obj);
										break;
									// The pre-push check only trims the stack. A container pushed
									// twice before it is popped is still expanded once, because
									// the check at the pop decides.
									case PdfCosObjectType.Cos:
										if (!objects.ContainsKey(obj as PdfCosDictionaryContainer))
										{
											stack.Push(obj);
										}
										break;
								}
							}
						}
						break;
					}
					case PdfCosObjectType.Dictionary:
					{
						var containerObj = obj as PdfCosDictionary;
						var keys = containerObj.Keys;
						for (int i = 0; i < keys.Length; i++)
						{
							obj = containerObj[keys[i]];
							switch (obj.Type)
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stack.Push(obj);
									break;
								case PdfCosObjectType.Cos:
									if (!objects.ContainsKey(obj as PdfCosDictionaryContainer))
									{
										stack.Push(obj);
									}
									break;
							}
						}
						break;
					}
					case PdfCosObjectType.Array:
					{
						// accessGrant turns false only for an array container already recorded, so
						// its items are not pushed again.
						bool accessGrant = true;
						var containerObj = obj as PdfCosArrayContainer;
						if (containerObj != null)
						{
							if (!objects.ContainsKey(containerObj))
							{
								objects[containerObj] = true;
							}
							else
							{
								accessGrant = false;
							}
						}

						if (accessGrant)
						{
							var array = obj as PdfCosArray;
							for (int i = 0; i < array.Length; i++)
							{
								obj = array[i];
								switch (obj.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(obj);
										break;
									case PdfCosObjectType.Cos:
										if (!objects.ContainsKey(obj as PdfCosDictionaryContainer))
										{
											stack.Push(obj);
										}
										break;
								}
							}
						}
						break;
					}
				}
			}

			return objects;
		}

		/// <summary>
		/// Same collection as the static CloseImage, except that any dictionary container whose
		/// HideFunction lookup equals either of two fixed strings is neither recorded nor expanded.
		/// Such a container can be pushed and dropped again each time it is reached.
		/// </summary>
		internal Dictionary<OutlineSerializer, bool> BatchBuildPath(PdfCosDictionary previousOutput)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(previousOutput);

			// Clears the root's Type entry for the whole walk. If the walk throws, the entry stays
			// null.
			previousOutput[PdfNames.Type] = null;

			var objects = new Dictionary<OutlineSerializer, bool>();
			while (stack.Count > 0)
			{
				var obj = stack.Pop();
				switch (obj.Type)
				{
					case PdfCosObjectType.CosContainer:
					{
						var containerObj = obj as TreeNodeConverter;
						if (!objects.ContainsKey(containerObj))
						{
							objects[containerObj] = true;
						}
						break;
					}
					case PdfCosObjectType.Cos:
					{
						var containerObj = obj as PdfCosDictionaryContainer;
						// An absent entry reads as the empty string, so a container without it
						// passes both tests and is expanded.
						var type = containerObj.HideFunction(MethodContext.EditConnection(24147), "");
						if (type != MethodContext.EditConnection(455061))
						{
							if (type != MethodContext.EditConnection(455114))
							{
								if (!objects.ContainsKey(containerObj))
								{
									objects[containerObj] = true;

									foreach (string key in containerObj.Keys)
									{
										obj = containerObj[key];
										switch (obj.Type)
										{
											case PdfCosObjectType.Array:
											case PdfCosObjectType.CosContainer:
											case PdfCosObjectType.Dictionary:
												stack.Push(obj);
												break;
											case PdfCosObjectType.Cos:
												if (!objects.ContainsKey(obj as PdfCosDictionaryContainer))
												{
													stack.Push(obj);
												}
												break;
										}
									}
								}
							}
						}
						break;
					}
					case PdfCosObjectType.Dictionary:
					{
						var containerObj = obj as PdfCosDictionary;
						var keys = containerObj.Keys;
						for (int i = 0; i < keys.Length; i++)
						{
							obj = containerObj[keys[i]];
							switch (obj.Type)
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stack.Push(obj);
									break;
								case PdfCosObjectType.Cos:
									if (!objects.ContainsKey(obj as PdfCosDictionaryContainer))
									{
										stack.Push(obj);
									}
									break;
							}
						}
						break;
					}
					case PdfCosObjectType.Array:
					{
						bool accessGrant = true;
						var containerObj = obj as PdfCosArrayContainer;
						if (containerObj != null)
						{
							if (!objects.ContainsKey(containerObj))
							{
								objects[containerObj] = true;
							}
							else
							{
								accessGrant = false;
							}
						}

						if (accessGrant)
						{
							var array = obj as PdfCosArray;
							for (int i = 0; i < array.Length; i++)
							{
								obj = array[i];
								switch (obj.Type)
								{
									case PdfCosObjectType.Array:
									case PdfCosObjectType.CosContainer:
									case PdfCosObjectType.Dictionary:
										stack.Push(obj);
										break;
									case PdfCosObjectType.Cos:
										if (!objects.ContainsKey(obj as PdfCosDictionaryContainer))
										{
											stack.Push(obj);
										}
										break;
								}
							}
						}
						break;
					}
				}
			}

			// Type is set to Page whatever the root held before the walk.
			previousOutput[PdfNames.Type] = PdfNames.Page;

			return objects;
		}
	}
}
