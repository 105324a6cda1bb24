/*
 * Parses object syntax from a byte stream into Cos objects: numbers, names, strings, booleans,
 * nulls, indirect references, arrays, dictionaries and whole numbered objects with optional stream
 * bodies. A DialogFactory built over the same PdfStream supplies tokens; each reader pulls the
 * next token into a caller-supplied byte buffer and switches on its EditorConverter kind. Arrays
 * and dictionaries recurse through ShowDisk, DeleteView and UncheckPartition, each guarded by an
 * execution-stack check. String and stream bytes pass through the PdfSecurityHandler in
 * messageToken with the object and generation numbers, and QuoteDisk can replace that handler. Any
 * failure is reported by returning null rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Holds no parse state between calls apart from the stream, the tokenizer and the handler, so
	/// the token buffer passed in by callers is the only per-call scratch space.
	/// </summary>
	internal class PaneTree
	{
		/// <summary>
		/// Source stream: the tokenizer is built on it, and ConnectRegistry and BatchBuildTemplate
		/// also read from it directly once stream data begins.
		/// </summary>
		private PdfStream fontHeader;
		private DialogFactory reasonPosition;
		/// <summary>
		/// Receives string and stream bytes together with object and generation numbers; its
		/// SplitOptions result replaces the raw bytes.
		/// </summary>
		private PdfSecurityHandler messageToken;
		
		internal PaneTree(PdfStream fontHeader)
		{
			this.fontHeader = fontHeader;
			this.reasonPosition = new DialogFactory(fontHeader);
			// A ReferenceDesigner is the handler until QuoteDisk sets another one.
			this.messageToken = new ReferenceDesigner();
		}

		internal PdfStream DisposeAssistant
		{
			get
			{
				return this.fontHeader;
			}
		}

		internal DialogFactory ToggleServer
		{
			get
			{
				return this.reasonPosition;
			}
		}

		/// <summary>
		/// Replacing the handler affects only later parse calls; UnregisterView never uses it.
		/// </summary>
		internal PdfSecurityHandler QuoteDisk
		{
			get
			{
				return this.messageToken;
			}

			set
			{
				this.messageToken = value;
			}
		}

		/// <summary>
		/// Turns InsufficientExecutionStackException into false so that deeply nested arrays or
		/// dictionaries end the parse with null instead of overflowing the stack.
		/// </summary>
		private static bool HasStackRoom()
		{
			try
			{
				RuntimeHelpers.EnsureSufficientExecutionStack();
				return true;
			}
			catch (InsufficientExecutionStackException)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads array elements after the opening token until a valuesEnabled token, reusing
		/// fontHeader as the buffer for each token's bytes; reasonPosition and messageToken are the
		/// object and generation numbers handed to the security handler for strings.
		/// </summary>
		internal PdfCosArray ShowDisk(byte[] fontHeader, long reasonPosition, int messageToken)
		{
			if (!HasStackRoom())
			{
				return null;
			}
			// Up to two integers are held back here, because two integers followed by a
			// messageToken token form an indirect reference rather than two numbers.
			int objectNumber = 0;
			int generation = 0;
			int pendingCount = 0;
			PdfCosArray pdfCosArray = new PdfCosArray();
			while (true)
			{
				EditorConverter editorConverter;
				int length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
				if (length < 0)
				{
					return null;
				}
				// Any token other than an integer or messageToken ends the chance of a reference,
				// so held-back integers are emitted as plain numbers first; e.g. "5 0" then
				// valuesEnabled adds 5 and 0 and returns.
				switch (editorConverter)
				{
				case EditorConverter.fontHeader:
				case EditorConverter.messageToken:
					break;
				default:
					if (pendingCount > 0)
					{
						pdfCosArray.Add(new PdfCosNumber((double)objectNumber));
					}
					if (pendingCount > 1)
					{
						pdfCosArray.Add(new PdfCosNumber((double)generation));
					}
					pendingCount = 0;
					break;
				}
				// A third integer while two are pending emits the oldest and shifts: for "1 2 3"
				// then messageToken, 1 is added, objectNumber becomes 2, and 3 is then stored as
				// generation, giving a reference 2 3.
				if (editorConverter == EditorConverter.fontHeader && pendingCount == 2)
				{
					pdfCosArray.Add(new PdfCosNumber((double)objectNumber));
					objectNumber = generation;
					pendingCount--;
				}
				switch (editorConverter)
				{
				// These token kinds cannot appear inside an array, so the whole array fails.
				case EditorConverter.nodeCollection:
				case EditorConverter.variableList:
				case EditorConverter.valuesList:
				case EditorConverter.messageCache:
				case EditorConverter.namesToken:
				case EditorConverter.containerPosition:
					return null;
				case EditorConverter.valuesEnabled:
					pdfCosArray.ExitDialog = false;
					return pdfCosArray;
				case EditorConverter.fontHeader:
					if (pendingCount == 0)
					{
						objectNumber = (int)ServerStack.DeleteView(fontHeader, 0, length);
					}
					if (pendingCount == 1)
					{
						generation = (int)ServerStack.DeleteView(fontHeader, 0, length);
					}
					pendingCount++;
					break;
				case EditorConverter.messageToken:
					// A messageToken token is only valid directly after exactly two pending
					// integers.
					if (pendingCount != 2)
					{
						return null;
					}
					pdfCosArray.Add(new PdfCosIndirectReference(objectNumber, generation));
					pendingCount = 0;
					break;
				case EditorConverter.containerSet:
				{
					// Nested containers get the same object and generation numbers, so their
					// strings go to the handler under the enclosing object's numbers.
					PdfCosArray nestedArray = this.ShowDisk(fontHeader, reasonPosition, messageToken);
					if (nestedArray == null)
					{
						return null;
					}
					pdfCosArray.Add(nestedArray);
					break;
				}
				case EditorConverter.childKeywords:
				{
					PdfCosDictionary cos = this.DeleteView(fontHeader, reasonPosition, messageToken);
					if (cos == null)
					{
						return null;
					}
					pdfCosArray.Add(cos);
					break;
				}
				case EditorConverter.lineMap:
					// The name text is the UTF-8 token bytes prefixed with the string from
					// PaneInfo.ReplaceView(131), then resolved through PdfNames.GetMatchingName.
					pdfCosArray.Add(PdfNames.GetMatchingName(PaneInfo.ReplaceView(131) + Encoding.UTF8.GetString(fontHeader, 0, length)));
					break;
				case EditorConverter.reasonPosition:
					pdfCosArray.Add(new PdfCosNumber(ServerStack.DeleteView(fontHeader, 0, length)));
					break;
				case EditorConverter.currentHandler:
				{
					// Only the first length bytes belong to this token, so they are copied out
					// before the shared buffer is overwritten by the next token.
					byte[] array = new byte[length];
					Array.Copy(fontHeader, array, length);
					array = this.messageToken.SplitOptions(array, (int)reasonPosition, messageToken);
					if (array == null)
					{
						// A null handler result becomes an empty byte array, so the element is
						// still added as an empty string.
						array = new byte[0];
					}
					PdfCosString pdfCosString = new PdfCosString(ServerStack.ToggleServer(array, 0, array.Length));
					pdfCosString.BinaryValue = array;
					pdfCosArray.Add(pdfCosString);
					break;
				}
				case EditorConverter.outputHeader:
					pdfCosArray.Add(new PdfCosBoolean(true));
					break;
				case EditorConverter.dataList:
					pdfCosArray.Add(new PdfCosBoolean(false));
					break;
				case EditorConverter.childSession:
					pdfCosArray.Add(PdfCosNull.SplitCondition);
					break;
				default:
					return null;
				}
			}
		}

		/// <summary>
		/// Wraps the map from UncheckPartition; a null map propagates as null.
		/// </summary>
		internal PdfCosDictionary DeleteView(byte[] fontHeader, long reasonPosition, int messageToken)
		{
			Dictionary<PdfCosName, PdfCosObject> dictionary = this.UncheckPartition(fontHeader, reasonPosition, messageToken);
			if (dictionary == null)
			{
				return null;
			}
			return new PdfCosDictionary(dictionary);
		}

		/// <summary>
		/// Reads name keys and their values until a messageCache token or a reasonCache token of
		/// the two bytes 73 and 68; a key that repeats overwrites its earlier value, and any
		/// non-name token in key position fails the parse.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> UncheckPartition(byte[] fontHeader, long reasonPosition, int messageToken)
		{
			if (!HasStackRoom())
			{
				return null;
			}
			EditorConverter editorConverter;
			string text = null;
			PdfCosObject obj;
			int length;
			long objectNumber;
			long generation;
			bool reprocess = true;
			Dictionary<PdfCosName, PdfCosObject> dictionary = new Dictionary<PdfCosName, PdfCosObject>();
			while (true)
			{
				length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
				if (length < 0)
				{
					return null;
				}
				reprocess = true;
				// Repeats without reading a fresh token when an integer value's lookahead token
				// has already been read and must be handled as the next key or as the end.
				while (reprocess)
				{
					reprocess = false;
					if (editorConverter == EditorConverter.messageCache)
					{
						return dictionary;
					}
					if (editorConverter == EditorConverter.reasonCache && length == 2 && fontHeader[0] == 73 && fontHeader[1] == 68)
					{
						return dictionary;
					}
					if (editorConverter != EditorConverter.lineMap)
					{
						return null;
					}
					// The key text is captured now because the buffer will hold the value's bytes
					// after the next read.
					text = Encoding.UTF8.GetString(fontHeader, 0, length);
					length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
					if (length < 0)
					{
						return null;
					}
					switch (editorConverter)
					{
					case EditorConverter.containerSet:
						obj = this.ShowDisk(fontHeader, reasonPosition, messageToken);
						if (obj == null)
						{
							return null;
						}
						break;
					case EditorConverter.childKeywords:
						obj = this.DeleteView(fontHeader, reasonPosition, messageToken);
						if (obj == null)
						{
							return null;
						}
						break;
					case EditorConverter.lineMap:
						obj = PdfNames.GetMatchingName(PaneInfo.ReplaceView(131) + Encoding.UTF8.GetString(fontHeader, 0, length));
						break;
					case EditorConverter.reasonPosition:
						obj = new PdfCosNumber(ServerStack.DeleteView(fontHeader, 0, length));
						break;
					case EditorConverter.currentHandler:
					{
						byte[] array = new byte[length];
						Array.Copy(fontHeader, array, length);
						array = this.messageToken.SplitOptions(array, (int)reasonPosition, messageToken);
						if (array != null)
						{
							obj = new PdfCosString(ServerStack.ToggleServer(array, 0, array.Length));
							(obj as PdfCosString).BinaryValue = array;
						}
						else
						{
							obj = new PdfCosString();
						}
						break;
					}
					case EditorConverter.outputHeader:
						obj = new PdfCosBoolean(true);
						break;
					case EditorConverter.dataList:
						obj = new PdfCosBoolean(false);
						break;
					case EditorConverter.childSession:
						obj = PdfCosNull.SplitCondition;
						break;
					// An integer value needs lookahead to decide between a plain number and an
					// indirect reference.
					case EditorConverter.fontHeader:
						objectNumber = (long)ServerStack.DeleteView(fontHeader, 0, length);
						length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
						if (length < 0)
						{
							return null;
						}
						// E.g. a key with value 12 followed by another name: 12 is stored under
						// the current key, and reprocess sends the name token, still in the
						// buffer, back through the loop as the next key.
						if (editorConverter == EditorConverter.messageCache || editorConverter == EditorConverter.lineMap ||
							(editorConverter == EditorConverter.reasonCache && length == 2 && fontHeader[0] == 73 && fontHeader[1] == 68))
						{
							PdfCosName numberKey = PdfNames.GetMatchingName(PaneInfo.ReplaceView(131) + text);
							dictionary[numberKey] = new PdfCosNumber((double)objectNumber);
							reprocess = true;
							continue;
						}
						// Two integers must be followed by messageToken to form a reference;
						// anything else there fails the dictionary.
						if (editorConverter == EditorConverter.fontHeader)
						{
							generation = (long)ServerStack.DeleteView(fontHeader, 0, length);
							length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
							if (length < 0)
							{
								return null;
							}
							if (editorConverter == EditorConverter.messageToken)
							{
								obj = new PdfCosIndirectReference((int)objectNumber, (int)generation);
								break;
							}
						}
						return null;
					default:
						return null;
					}
					// Keys are stored with the same ReplaceView(131) prefix used for name values.
					if (text != null)
					{
						PdfCosName pdfCosName = PdfNames.GetMatchingName(PaneInfo.ReplaceView(131) + text);
						dictionary[pdfCosName] = obj;
					}
					text = null;
					obj = null;
				}
			}
		}
		
		/// <summary>
		/// Parses one bare value; reasonPosition is stored as OrderForm and OriginalObjectNumber on
		/// array and dictionary containers. Nested parses get numbers 0, integers never become
		/// references, and strings bypass the handler.
		/// </summary>
		internal PdfCosObject UnregisterView(byte[] fontHeader, int reasonPosition)
		{
			EditorConverter editorConverter;
			PdfCosObject pdfCosObject = null;
			int length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
			if (length < 0)
			{
				return null;
			}
			switch (editorConverter)
			{
			case EditorConverter.fontHeader:
			case EditorConverter.reasonPosition:
				pdfCosObject = new PdfCosNumber(ServerStack.DeleteView(fontHeader, 0, length));
				break;
			case EditorConverter.outputHeader:
				pdfCosObject = new PdfCosBoolean(true);
				break;
			case EditorConverter.dataList:
				pdfCosObject = new PdfCosBoolean(false);
				break;
			case EditorConverter.childSession:
				pdfCosObject = new PdfCosNull();
				break;
			case EditorConverter.childKeywords:
			{
				Dictionary<PdfCosName, PdfCosObject> dictionary = this.UncheckPartition(fontHeader, 0L, 0);
				if (dictionary == null)
				{
					return null;
				}
				pdfCosObject = new PdfCosDictionaryContainer(dictionary);
				(pdfCosObject as PdfCosDictionaryContainer).OrderForm = reasonPosition;
				(pdfCosObject as PdfCosDictionaryContainer).OriginalObjectNumber = reasonPosition;
				break;
			}
			case EditorConverter.containerSet:
				pdfCosObject = this.ShowDisk(fontHeader, 0L, 0);
				if (pdfCosObject == null)
				{
					return null;
				}
				pdfCosObject = (pdfCosObject as PdfCosArray).AddControl();
				(pdfCosObject as PdfCosArrayContainer).OrderForm = reasonPosition;
				(pdfCosObject as PdfCosArrayContainer).OriginalObjectNumber = reasonPosition;
				break;
			case EditorConverter.lineMap:
				pdfCosObject = PdfNames.GetMatchingName(PaneInfo.ReplaceView(131) + Encoding.UTF8.GetString(fontHeader, 0, length));
				break;
			case EditorConverter.currentHandler:
			{
				byte[] array = new byte[length];
				// BinaryValue gets its own copy because fontHeader is reused by later reads.
				Buffer.BlockCopy(fontHeader, 0, array, 0, length);
				pdfCosObject = new PdfCosString(ServerStack.ToggleServer(fontHeader, 0, length));
				(pdfCosObject as PdfCosString).BinaryValue = array;
				break;
			}
			default:
				return null;
			}
			return pdfCosObject;
		}
		
		/// <summary>
		/// Parses a whole numbered object: an integer, a second integer and a variableList token,
		/// then one value and an optional stream body. reasonPosition says whether the body is
		/// read; messageToken set to the string from PaneInfo.ReplaceView(504718) restricts the
		/// value to integer and reasonPosition tokens.
		/// </summary>
		internal PdfCosObject ConnectRegistry(byte[] fontHeader, bool reasonPosition = true, string messageToken = "")
		{
			PdfCosObject pdfCosObject = null;
			long objectNumber = 0L;
			int generation = 0;
			long offset = 0L;
			EditorConverter editorConverter;
			PdfBlockStream internalStream = null;
			int length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
			if (length < 0)
			{
				return null;
			}
			if (editorConverter != EditorConverter.fontHeader)
			{
				return null;
			}
			// The object and generation numbers are kept for the handler calls and for stamping
			// onto the returned container.
			objectNumber = (int)ServerStack.DeleteView(fontHeader, 0, length);
			length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
			if (length < 0)
			{
				return null;
			}
			if (editorConverter != EditorConverter.fontHeader)
			{
				return null;
			}
			generation = (int)ServerStack.DeleteView(fontHeader, 0, length);
			length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
			if (length < 0)
			{
				return null;
			}
			if (editorConverter != EditorConverter.variableList)
			{
				return null;
			}
			length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
			if (length < 0)
			{
				return null;
			}
			bool nextTokenRead = false;
			if (messageToken == PaneInfo.ReplaceView(504718) && editorConverter != EditorConverter.reasonPosition && editorConverter != EditorConverter.fontHeader)
			{
				return null;
			}
			switch (editorConverter)
			{
			case EditorConverter.containerSet:
				pdfCosObject = this.ShowDisk(fontHeader, objectNumber, generation);
				if (pdfCosObject == null)
				{
					return null;
				}
				break;
			case EditorConverter.childKeywords:
				pdfCosObject = this.DeleteView(fontHeader, objectNumber, generation);
				if (pdfCosObject == null)
				{
					return null;
				}
				break;
			case EditorConverter.lineMap:
				pdfCosObject = PdfNames.GetMatchingName(PaneInfo.ReplaceView(131) + Encoding.UTF8.GetString(fontHeader, 0, length));
				break;
			case EditorConverter.reasonPosition:
				pdfCosObject = new PdfCosNumber(ServerStack.DeleteView(fontHeader, 0, length));
				break;
			case EditorConverter.currentHandler:
			{
				byte[] array = new byte[length];
				Array.Copy(fontHeader, array, length);
				array = this.messageToken.SplitOptions(array, (int)objectNumber, generation);
				if (array == null)
				{
					pdfCosObject = PdfCosNull.SplitCondition;
					break;
				}
				pdfCosObject = new PdfCosString(ServerStack.ToggleServer(array, 0, array.Length));
				(pdfCosObject as PdfCosString).BinaryValue = array;
				break;
			}
			case EditorConverter.outputHeader:
				pdfCosObject = new PdfCosBoolean(true);
				break;
			case EditorConverter.dataList:
				pdfCosObject = new PdfCosBoolean(false);
				break;
			case EditorConverter.childSession:
				pdfCosObject = PdfCosNull.SplitCondition;
				break;
			// If the token after an integer is categoryEnabled or valuesList, the integer is a
			// plain value and that lookahead token is kept; otherwise two integers and
			// messageToken give a reference.
			case EditorConverter.fontHeader:
			{
				int firstNumber = (int)ServerStack.DeleteView(fontHeader, 0, length);
				length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
				if (length < 0)
				{
					return null;
				}
				if (editorConverter == EditorConverter.categoryEnabled || editorConverter == EditorConverter.valuesList)
				{
					pdfCosObject = new PdfCosNumber((double)firstNumber);
					nextTokenRead = true;
					break;
				}
				if (editorConverter != EditorConverter.fontHeader)
				{
					return null;
				}
				int secondNumber = (int)ServerStack.DeleteView(fontHeader, 0, length);
				length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
				if (length < 0)
				{
					return null;
				}
				if (editorConverter != EditorConverter.messageToken)
				{
					return null;
				}
				pdfCosObject = new PdfCosIndirectReference(firstNumber, secondNumber);
				break;
			}
			// A valuesList token in value position yields the null object and also serves as the
			// token after the value.
			case EditorConverter.valuesList:
				pdfCosObject = PdfCosNull.SplitCondition;
				nextTokenRead = true;
				break;
			default:
				return null;
			}
			// The token after the value decides whether stream data follows; only categoryEnabled
			// starts it.
			if (!nextTokenRead)
			{
				length = this.reasonPosition.ConnectRegistry(fontHeader, out editorConverter);
				if (length < 0)
				{
					return null;
				}
			}
			if (editorConverter == EditorConverter.categoryEnabled)
			{
				// Bytes equal to 32 are skipped; the next byte is consumed whatever it is, and
				// when it is 13 a following 10 is consumed as well, so offset points at the first
				// data byte.
				int i = this.fontHeader.ReadByte();
				while (i == 32)
				{
					i = this.fontHeader.ReadByte();
				}
				if (i == 13)
				{
					i = this.fontHeader.Peek();
					if (i == 10)
					{
						i = this.fontHeader.ReadByte();
					}
				}
				offset = this.fontHeader.Position;
				PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
				// The body length comes from the dictionary key named by
				// PaneInfo.ReplaceView(454410), with -1 meaning absent.
				int streamLength = pdfCosDictionary.ExitView(PaneInfo.ReplaceView(454410), -1);
				if (streamLength < 0)
				{
					string keyValueAsString = pdfCosDictionary.GetKeyValueAsString(PdfNames.Type, "");
					string keyValueAsString2 = pdfCosDictionary.GetKeyValueAsString(PdfNames.Filter, "");
					// Without a length, a dictionary whose Type matches
					// PaneInfo.ReplaceView(458139) and that has no Filter gets length sum(W) times
					// Size; e.g. W of 1, 2 and 1 with Size 10 gives 40 bytes.
					if (keyValueAsString == PaneInfo.ReplaceView(458139))
					{
						if (keyValueAsString2 == "")
						{
							int size = pdfCosDictionary.ExitView(PdfNames.Size, 0);
							PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.W] as PdfCosArray;
							if (pdfCosArray != null)
							{
								int[] widths = pdfCosArray.IncreasePane();
								streamLength = 0;
								for (int j = 0; j < widths.Length; j++)
								{
									streamLength += widths[j];
								}
								streamLength *= size;
							}
						}
					}
				}
				// The body is loaded only when a length is known and reading was requested;
				// otherwise internalStream stays null and only the offset is kept.
				if (streamLength >= 0 && reasonPosition)
				{
					internalStream = this.BatchBuildTemplate(streamLength, (int)objectNumber, generation, this.messageToken, fontHeader);
				}
			}
			PdfCosDictionaryContainer pdfCosDictionaryContainer;
			if (pdfCosObject.Type == PdfCosObjectType.Dictionary)
			{
				// A positive offset occurs only after stream data was located, so it selects a
				// stream container; other dictionaries become plain dictionary containers.
				if (offset <= 0L)
				{
					pdfCosDictionaryContainer = (pdfCosObject as PdfCosDictionary).NavigateMenu();
				}
				else
				{
					pdfCosDictionaryContainer = (pdfCosObject as PdfCosDictionary).DisposeLine();
					(pdfCosDictionaryContainer as PdfCosStream).InternalStream = internalStream;
					(pdfCosDictionaryContainer as PdfCosStream).DisconnectEditor = offset;
					(pdfCosDictionaryContainer as PdfCosStream).ListFile = !reasonPosition;
				}
				// Each container gets the parsed object number and generation, whatever kind of
				// value was read.
				pdfCosDictionaryContainer.OrderForm = objectNumber;
				pdfCosDictionaryContainer.OriginalObjectNumber = objectNumber;
				pdfCosDictionaryContainer.SequenceNumber = generation;
				pdfCosObject = pdfCosDictionaryContainer;
			}
			// Arrays are wrapped the same way; other value kinds are returned without numbers.
			if (pdfCosObject.Type == PdfCosObjectType.Array)
			{
				PdfCosArrayContainer pdfCosArrayContainer = (pdfCosObject as PdfCosArray).AddControl();
				pdfCosArrayContainer.OrderForm = objectNumber;
				pdfCosArrayContainer.OriginalObjectNumber = objectNumber;
				pdfCosArrayContainer.SequenceNumber = generation;
				pdfCosObject = pdfCosArrayContainer;
			}
			return pdfCosObject;
		}
		
		/// <summary>
		/// Copies fontHeader bytes from the stream, using dataList as the scratch buffer in chunks
		/// of its length, then rewinds the copy and passes it to the handler with the object and
		/// generation numbers.
		/// </summary>
		internal PdfBlockStream BatchBuildTemplate(int fontHeader, int reasonPosition, int messageToken, PdfSecurityHandler outputHeader, byte[] dataList)
		{
			int requested = 0;
			int read = 0;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			do
			{
				// E.g. 10000 bytes with a 4096-byte buffer are read as 4096, 4096 and 1808.
				requested = ((dataList.Length >= fontHeader) ? fontHeader : dataList.Length);
				read = this.fontHeader.Read(dataList, 0, requested);
				pdfBlockStream.Write(dataList, 0, read);
				fontHeader -= read;
			}
			while (fontHeader > 0 && requested == read);
			pdfBlockStream.Position = 0L;
			// The handler's result is cast with as, so a result that is not a PdfBlockStream comes
			// back as null.
			pdfBlockStream = (outputHeader.SplitOptions(pdfBlockStream, reasonPosition, messageToken) as PdfBlockStream);
			return pdfBlockStream;
		}
	}
}
