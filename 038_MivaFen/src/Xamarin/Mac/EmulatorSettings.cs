/*
 * Parses PDF object syntax from a stream into COS objects, reading tokens through a ContextToken
 * built over the same PdfStream. Each parse method passes one byte buffer to the tokenizer, which
 * overwrites it with every token, so token bytes are used or copied before the next read.
 * BuildAspect handles arrays and NavigateGroup handles dictionaries, each recursing into the other
 * for nested values. RebuildSolution parses an object header, its value and any stream data, which
 * DisableComponent reads directly from the stream. String bytes and stream data pass through the
 * replaceable security handler, together with the object and generation numbers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
	class EmulatorSettings
	{
		/// <summary>
		/// The stream being parsed. The tokenizer reads from it, and RebuildSolution and
		/// DisableComponent also read it directly, so all of them share one position.
		/// </summary>
		private PdfStream _activeOptions;
		/// <summary>
		/// Tokenizer whose RebuildSolution fills the caller's buffer with one token's bytes and
		/// returns their count, or a negative value on failure, along with the token type.
		/// </summary>
		private ContextToken _parentFilter;
		/// <summary>
		/// Receives string bytes and stream data together with object and generation numbers. It
		/// starts as a TeltanexType and can be replaced through OrderMenuItem before parsing.
		/// </summary>
		private PdfSecurityHandler _messageCount;

		internal EmulatorSettings(PdfStream activeOptions)
		{
			_activeOptions = activeOptions;
			_parentFilter = new ContextToken(activeOptions);
			_messageCount = new TeltanexType();
		}

		internal PdfStream IncreaseDevice
		{
			get { return _activeOptions; }
		}

		internal ContextToken CheckNode
		{
			get
			{
				return _parentFilter;
			}
		}

		internal PdfSecurityHandler OrderMenuItem
		{
			get
			{
				return _messageCount;
			}
			set
			{
				_messageCount = value;
			}
		}

		/// <summary>
		/// Reads array items until a firstAddress token, after the opening token has already been
		/// consumed. parentFilter and messageCount are the object and generation numbers handed to
		/// the handler for strings. Returns null if the tokenizer fails, an unexpected token
		/// appears or a nested item fails.
		/// </summary>
		internal PdfCosArray BuildAspect(byte[] activeOptions, long parentFilter, int messageCount)
		{
			// count is how many integer tokens are held back (0 to 2), because two integers
			// followed by a messageCount token form an indirect reference rather than two numbers.
			int objNumber = 0, genNumber = 0, count = 0;
			ActivityType type;
			PdfCosArray arr = new PdfCosArray();
			while (true)
			{
				int length = _parentFilter.RebuildSolution(activeOptions, out type);
				if (length < 0)
				{
					return null;
				}
				// Any other token ends the pending run, so held integers are added as plain
				// numbers in source order. This runs before the firstAddress return, so an array
				// ending in two integers keeps both.
				switch (type)
				{
					case ActivityType.activeOptions:
					case ActivityType.messageCount:
						break;
					default:
						if (count > 0)
						{
							arr.Add(new PdfCosNumber(objNumber));
						}
						if (count > 1)
						{
							arr.Add(new PdfCosNumber(genNumber));
						}
						count = 0;
						break;
				}
				// A third integer while two are pending pushes out the oldest. For 1 2 3 then
				// messageCount, 1 is added as a number, objNumber becomes 2, the new value lands
				// in genNumber, and the reference is 2 3.
				if (type == ActivityType.activeOptions && count == 2)
				{
					arr.Add(new PdfCosNumber(objNumber));
					objNumber = genNumber;
					count--;
				}
				switch (type)
				{
					case ActivityType.pathSet:
					case ActivityType.namesInstance:
					case ActivityType.pathInitialized:
					case ActivityType.parentLine:
					case ActivityType.currentWrapper:
					case ActivityType.nameHeader:
						return null;
					case ActivityType.firstAddress:
						arr.FreeAddin = false;
						return arr;
					case ActivityType.activeOptions:
						if (count == 0)
						{
							objNumber = (int)EmulatorStream.CheckVector(activeOptions, 0, length);
						}
						if (count == 1)
						{
							genNumber = (int)EmulatorStream.CheckVector(activeOptions, 0, length);
						}
						count++;
						break;
					case ActivityType.messageCount:
						// A messageCount token without exactly two pending integers fails the
						// whole array.
						if (count != 2)
						{
							return null;
						}
						arr.Add(new PdfCosIndirectReference(objNumber, genNumber));
						count = 0;
						break;
					case ActivityType.handlerPosition:
						// The nested parse consumes tokens from the same tokenizer, so this loop
						// resumes after the nested closing token.
						PdfCosArray innerArray = BuildAspect(activeOptions, parentFilter, messageCount);
						if (innerArray == null)
						{
							return null;
						}
						arr.Add(innerArray);
						break;
					case ActivityType.uriCount:
						PdfCosDictionary innerDict = CheckVector(activeOptions, parentFilter, messageCount);
						if (innerDict == null)
						{
							return null;
						}
						arr.Add(innerDict);
						break;
					case ActivityType.lastAddress:
						// The name is looked up as the ClearVector(131) prefix plus the token text
						// decoded as UTF-8.
						arr.Add(PdfNames.GetMatchingName(TreeNodeService.ClearVector(131) + System.Text.Encoding.UTF8.GetString(activeOptions, 0, length)));
						break;
					case ActivityType.parentFilter:
						arr.Add(new PdfCosNumber(EmulatorStream.CheckVector(activeOptions, 0, length)));
						break;
					case ActivityType.currentAddress:
						// The bytes are copied out because the next token read overwrites the
						// buffer. If the handler returns null for the copy, the string is built
						// from an empty array.
						byte[] actualBytes = new byte[length];
						Array.Copy(activeOptions, actualBytes, length);
						actualBytes = _messageCount.OpenTreeNode(actualBytes, (int)parentFilter, messageCount);
						if (actualBytes == null)
						{
							actualBytes = new byte[0];
						}
						// Text comes from EmulatorStream.CheckNode, while BinaryValue keeps the
						// handler's bytes.
						PdfCosString str = new PdfCosString(EmulatorStream.CheckNode(actualBytes, 0, actualBytes.Length));
						str.BinaryValue = actualBytes;
						arr.Add(str);
						break;
					case ActivityType.cancelID:
						arr.Add(new PdfCosBoolean(true));
						break;
					case ActivityType.versionPosition:
						arr.Add(new PdfCosBoolean(false));
						break;
					case ActivityType.lastFilter:
						arr.Add(PdfCosNull.UpdateBookmark);
						break;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Wraps the pairs from NavigateGroup in a PdfCosDictionary. Both the array and dictionary
		/// parsers use it for nested dictionaries.
		/// </summary>
		internal PdfCosDictionary CheckVector(byte[] activeOptions, long parentFilter, int messageCount)
		{
			return new PdfCosDictionary(NavigateGroup(activeOptions, parentFilter, messageCount));
		}

		/// <summary>
		/// Reads key/value pairs after the opening token until a parentLine token or a two-byte
		/// idHandle token with bytes 73 and 68. Every key must be a lastAddress token. A repeated
		/// key keeps its later value. Returns null on failure.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> NavigateGroup(byte[] activeOptions, long parentFilter, int messageCount)
		{
			ActivityType type;
			string name = null;
			PdfCosObject obj;

			long objNumber, genNumber;
			int length;

			bool read = true;
			Dictionary<PdfCosName, PdfCosObject> dict = new Dictionary<PdfCosName, PdfCosObject>();
			while (true)
			{
				length = _parentFilter.RebuildSolution(activeOptions, out type);
				if (length < 0)
				{
					return null;
				}

				// The inner loop lets a lookahead token, read after a bare integer value, be
				// handled as the next key without reading another token. read becomes true only on
				// that path.
				read = true;
				while (read)
				{
					read = false;

					if (type == ActivityType.parentLine)
					{
						return dict;
					}
					if (type == ActivityType.idHandle && length == 2 && activeOptions[0] == 73 && activeOptions[1] == 68)
					{
						return dict;
					}

					if (type != ActivityType.lastAddress)
					{
						return null;
					}

					// The key text is captured before the buffer is reused for the value token.
					name = Encoding.UTF8.GetString(activeOptions, 0, length);

					length = _parentFilter.RebuildSolution(activeOptions, out type);
					if (length < 0)
					{
						return null;
					}
					switch (type)
					{
						case ActivityType.handlerPosition:
							obj = BuildAspect(activeOptions, parentFilter, messageCount);
							if (obj == null)
							{
								return null;
							}
							break;
						case ActivityType.uriCount:
							obj = CheckVector(activeOptions, parentFilter, messageCount);
							if (obj == null)
							{
								return null;
							}
							break;
						case ActivityType.lastAddress:
							obj = PdfNames.GetMatchingName(TreeNodeService.ClearVector(131) + System.Text.Encoding.UTF8.GetString(activeOptions, 0, length));
							break;
						case ActivityType.parentFilter:
							obj = new PdfCosNumber(EmulatorStream.CheckVector(activeOptions, 0, length));
							break;
						case ActivityType.currentAddress:
							byte[] actualBytes = new byte[length];
							Array.Copy(activeOptions, actualBytes, length);
							actualBytes = _messageCount.OpenTreeNode(actualBytes, (int)parentFilter, messageCount);
							// A null handler result gives an empty PdfCosString here, whereas
							// BuildAspect uses an empty byte array and RebuildSolution stores a
							// null object.
							if (actualBytes != null)
							{
								obj = new PdfCosString(EmulatorStream.CheckNode(actualBytes, 0, actualBytes.Length));
								(obj as PdfCosString).BinaryValue = actualBytes;
							}
							else
							{
								obj = new PdfCosString();
							}
							break;
						case ActivityType.cancelID:
							obj = new PdfCosBoolean(true);
							break;
						case ActivityType.versionPosition:
							obj = new PdfCosBoolean(false);
							break;
						case ActivityType.lastFilter:
							obj = PdfCosNull.UpdateBookmark;
							break;
						case ActivityType.activeOptions:
							// An integer value needs lookahead. If the next token ends the
							// dictionary or is another key, the integer is stored alone. Otherwise
							// an integer and then a messageCount token must follow: 12, 0,
							// messageCount yields reference 12 0.
							objNumber = (long)EmulatorStream.CheckVector(activeOptions, 0, length);
							length = _parentFilter.RebuildSolution(activeOptions, out type);
							if (length < 0)
							{
								return null;
							}
							if (type == ActivityType.parentLine || type == ActivityType.lastAddress ||
								(type == ActivityType.idHandle && length == 2 && activeOptions[0] == 73 && activeOptions[1] == 68))
							{
								PdfCosName name2 = PdfNames.GetMatchingName(TreeNodeService.ClearVector(131) + name);
								dict[name2] = new PdfCosNumber(objNumber);
								read = true;
								// continue restarts the inner loop with the lookahead token still
								// in type and the buffer, skipping the shared store below.
								continue;
							}
							if (type == ActivityType.activeOptions)
							{
								genNumber = (long)EmulatorStream.CheckVector(activeOptions, 0, length);
								length = _parentFilter.RebuildSolution(activeOptions, out type);
								if (length < 0)
								{
									return null;
								}
								if (type == ActivityType.messageCount)
								{
									obj = new PdfCosIndirectReference((int)objNumber, (int)genNumber);
									break;
								}
							}
							return null;
						default:
							return null;
					}
					// The value is stored under the prefixed name, then both are cleared so the
					// next pair starts empty.
					if (name != null)
					{
						PdfCosName name2 = PdfNames.GetMatchingName(TreeNodeService.ClearVector(131) + name);
						dict[name2] = obj;
					}

					name = null;
					obj = null;
				}
			}
		}

		/// <summary>
		/// Parses a single value with no object header. Nested parses get 0 and 0 as encryption
		/// numbers, and string bytes skip the handler. Both integer token types become plain
		/// numbers with no reference detection. Containers are tagged with parentFilter as their
		/// number.
		/// </summary>
		internal PdfCosObject FindPane(byte[] activeOptions, int parentFilter)
		{
			ActivityType type;
			PdfCosObject cosObject = null;
			int length = _parentFilter.RebuildSolution(activeOptions, out type);
			if (length < 0)
			{
				return null;
			}

			switch (type)
			{
				case ActivityType.handlerPosition:
					cosObject = BuildAspect(activeOptions, 0, 0);
					if (cosObject == null)
					{
						return null;
					}
					// ViewPackage turns the array into a container so it can carry the object
					// number.
					cosObject = (cosObject as PdfCosArray).ViewPackage();
					(cosObject as PdfCosArrayContainer).TogglePage = parentFilter;
					(cosObject as PdfCosArrayContainer).OriginalObjectNumber = parentFilter;
					break;
				case ActivityType.uriCount:
					Dictionary<PdfCosName, PdfCosObject> dict = NavigateGroup(activeOptions, 0, 0);
					if (dict == null)
					{
						return null;
					}
					cosObject = new PdfCosDictionaryContainer(dict);
					(cosObject as PdfCosDictionaryContainer).TogglePage = parentFilter;
					(cosObject as PdfCosDictionaryContainer).OriginalObjectNumber = parentFilter;
					break;
				case ActivityType.lastAddress:
					cosObject = PdfNames.GetMatchingName(TreeNodeService.ClearVector(131) + System.Text.Encoding.UTF8.GetString(activeOptions, 0, length));
					break;
				case ActivityType.activeOptions:
				case ActivityType.parentFilter:
					cosObject = new PdfCosNumber(EmulatorStream.CheckVector(activeOptions, 0, length));
					break;
				case ActivityType.currentAddress:
					byte[] bytes = new byte[length];
					Buffer.BlockCopy(activeOptions, 0, bytes, 0, length);
					cosObject = new PdfCosString(EmulatorStream.CheckNode(activeOptions, 0, length));
					(cosObject as PdfCosString).BinaryValue = bytes;
					break;
				case ActivityType.cancelID:
					cosObject = new PdfCosBoolean(true);
					break;
				case ActivityType.versionPosition:
					cosObject = new PdfCosBoolean(false);
					break;
				case ActivityType.lastFilter:
					// A new PdfCosNull instance is created here, where the other methods use the
					// shared UpdateBookmark.
					cosObject = new PdfCosNull();
					break;
				default:
					return null;
			}

			return cosObject;
		}

		/// <summary>
		/// Parses an integer, an integer and a namesInstance token, then a value and optional
		/// stream data. parentFilter decides whether stream data is read now. If messageCount
		/// equals ClearVector(504718), only a number value is accepted. Returns null on any
		/// mismatch.
		/// </summary>
		internal PdfCosObject RebuildSolution(byte[] activeOptions, bool parentFilter = true, string messageCount = "")
		{
			PdfCosObject cosObj = null;
			long objNumber = 0;
			int genNumber = 0;
			long streamDataStart = 0;

			ActivityType type;
			int length;
			int secondLength = 0;

			PdfBlockStream streamData = null;

			length = _parentFilter.RebuildSolution(activeOptions, out type);
			if (length < 0)
			{
				return null;
			}
			if (type != ActivityType.activeOptions)
			{
				return null;
			}
			else
			{
				objNumber = (int)EmulatorStream.CheckVector(activeOptions, 0, length);
			}

			length = _parentFilter.RebuildSolution(activeOptions, out type);
			if (length < 0)
			{
				return null;
			}
			if (type != ActivityType.activeOptions)
			{
				return null;
			}
			else
			{
				genNumber = (int)EmulatorStream.CheckVector(activeOptions, 0, length);
			}

			length = _parentFilter.RebuildSolution(activeOptions, out type);
			if (length < 0)
			{
				return null;
			}
			if (type != ActivityType.namesInstance)
			{
				return null;
			}

			length = _parentFilter.RebuildSolution(activeOptions, out type);
			if (length < 0)
			{
				return null;
			}

			// posChange marks that parsing the value already read the token that follows it, so
			// the read after the switch is skipped.
			bool posChange = false;
			if (messageCount == TreeNodeService.ClearVector(504718))
			{
				if (type != ActivityType.parentFilter && type != ActivityType.activeOptions)
					return null;
			}

			switch (type)
			{
				case ActivityType.handlerPosition:
					cosObj = BuildAspect(activeOptions, objNumber, genNumber);
					if (cosObj == null)
					{
						return null;
					}
					break;
				case ActivityType.uriCount:
					cosObj = CheckVector(activeOptions, objNumber, genNumber);
					if (cosObj == null)
					{
						return null;
					}
					break;
				case ActivityType.lastAddress:
					cosObj = PdfNames.GetMatchingName(TreeNodeService.ClearVector(131) + System.Text.Encoding.UTF8.GetString(activeOptions, 0, length));
					break;
				case ActivityType.parentFilter:
					cosObj = new PdfCosNumber(EmulatorStream.CheckVector(activeOptions, 0, length));
					break;
				case ActivityType.currentAddress:
					byte[] actualBytes = new byte[length];
					Array.Copy(activeOptions, actualBytes, length);
					actualBytes = _messageCount.OpenTreeNode(actualBytes, (int)objNumber, genNumber);
					if (actualBytes != null)
					{
						cosObj = new PdfCosString(EmulatorStream.CheckNode(actualBytes, 0, actualBytes.Length));
						(cosObj as PdfCosString).BinaryValue = actualBytes;
					}
					else
					{
						cosObj = PdfCosNull.UpdateBookmark;
					}
					break;
				case ActivityType.cancelID:
					cosObj = new PdfCosBoolean(true);
					break;
				case ActivityType.versionPosition:
					cosObj = new PdfCosBoolean(false);
					break;
				case ActivityType.lastFilter:
					cosObj = PdfCosNull.UpdateBookmark;
					break;
				case ActivityType.activeOptions:
					int numObj = (int)EmulatorStream.CheckVector(activeOptions, 0, length);
					length = _parentFilter.RebuildSolution(activeOptions, out type);
					if (length < 0)
					{
						return null;
					}
					// A number followed by activePropStore or pathInitialized stands alone, and
					// that already-read token is what the stream check below examines.
					if (type == ActivityType.activePropStore || type == ActivityType.pathInitialized)
					{
						cosObj = new PdfCosNumber(numObj);
						posChange = true;
					}
					else
					{
						if (type == ActivityType.activeOptions)
						{
							secondLength = (int)EmulatorStream.CheckVector(activeOptions, 0, length);
							length = _parentFilter.RebuildSolution(activeOptions, out type);
							if (length < 0)
							{
								return null;
							}
							if (type == ActivityType.messageCount)
							{
								cosObj = new PdfCosIndirectReference(numObj, secondLength);
								break;
							}
						}
						return null;
					}
					break;
				case ActivityType.pathInitialized:
					cosObj = PdfCosNull.UpdateBookmark;
					posChange = true;
					break;
				default:
					return null;
			}

			// From here on, type holds the token after the value.
			if (!posChange)
			{
				length = _parentFilter.RebuildSolution(activeOptions, out type);
				if (length < 0)
				{
					return null;
				}
			}

			if (type == ActivityType.activePropStore)
			{
				// Bytes are read straight from the stream: every 32 is skipped, then a 13 and an
				// immediately following 10 are consumed, so streamDataStart is the first data
				// byte.
				int b = _activeOptions.ReadByte();
				while (b == 32)
				{
					b = _activeOptions.ReadByte();
				}

				if (b == 13)
				{
					b = _activeOptions.Peek();
					if (b == 10)
					{
						b = _activeOptions.ReadByte();
					}
				}

				streamDataStart = _activeOptions.Position;


				PdfCosDictionary dict = cosObj as PdfCosDictionary;
				if (dict == null)
				{
					return null;
				}
				// The length comes from the ClearVector(454410) key and is -1 if absent.
				int streamLength = dict.CloneActivity(TreeNodeService.ClearVector(454410), -1);
				if (streamLength < 0)
				{
					string type2 = dict.GetKeyValueAsString(PdfNames.Type, "");
					string filter = dict.GetKeyValueAsString(PdfNames.Filter, "");

					// Without a length, if Type equals ClearVector(458139) and there is no Filter,
					// the length is the sum of the W entries times Size. For example, W of 1, 2, 1
					// with Size 10 gives 40. Results above int.MaxValue become -1, so no data is
					// read.
					if (type2 == TreeNodeService.ClearVector(458139) && filter == "")
					{
						int size = dict.CloneActivity(PdfNames.Size, 0);
						PdfCosArray arr = dict[PdfNames.W] as PdfCosArray;
						if (arr != null)
						{
							int[] ws = arr.UnregisterDevice();
							long totalLength = 0;
							for (int i = 0; i < ws.Length; i++)
							{
								totalLength += ws[i];
							}

							totalLength *= size;
							streamLength = totalLength >= 0 && totalLength <= int.MaxValue ? (int)totalLength : -1;
						}
					}
				}

				if (streamLength >= 0)
				{
					// When parentFilter is false, the data is left unread. The container below
					// still records its start, and ExitProcess is set to true.
					if (parentFilter)
						streamData = DisableComponent(streamLength, (int)objNumber, genNumber, _messageCount, activeOptions);
				}
			}
			else if (type == ActivityType.pathInitialized)
			{
				streamDataStart = 0;
			}
			else
			{
				streamDataStart = 0;
			}

			if (cosObj.Type == PdfCosObjectType.Dictionary)
			{
				PdfCosDictionaryContainer cont = null;
				// A positive start position is what marks the dictionary as a stream. Otherwise
				// DetachFile builds a plain container.
				if (streamDataStart > 0)
				{
					// InternalStream stays null when the data was not read, because parentFilter
					// was false or the length was unknown.
					cont = (cosObj as PdfCosDictionary).BuildAddin();
					(cont as PdfCosStream).InternalStream = streamData;
					(cont as PdfCosStream).ChangePlugin = streamDataStart;
					(cont as PdfCosStream).ExitProcess = !parentFilter;
				}
				else
				{
					cont = (cosObj as PdfCosDictionary).DetachFile();
				}

				// TogglePage and OriginalObjectNumber both receive the object number.
				cont.TogglePage = objNumber;
				cont.OriginalObjectNumber = objNumber;
				cont.SequenceNumber = genNumber;
				cosObj = cont;
			}

			if (cosObj.Type == PdfCosObjectType.Array)
			{
				PdfCosArrayContainer cont = (cosObj as PdfCosArray).ViewPackage();
				cont.TogglePage = objNumber;
				cont.OriginalObjectNumber = objNumber;
				cont.SequenceNumber = genNumber;
				cosObj = cont;
			}

			return cosObj;
		}

		/// <summary>
		/// Reads activeOptions bytes from the stream into a PdfBlockStream, then runs the result
		/// through cancelID with the object and generation numbers. versionPosition serves as the
		/// read buffer, so its contents are overwritten and its length sets the chunk size.
		/// </summary>
		internal PdfBlockStream DisableComponent(int activeOptions, int parentFilter, int messageCount, PdfSecurityHandler cancelID, byte[] versionPosition)
		{
			int len = 0, rLen = 0;

			PdfBlockStream tempStream = new PdfBlockStream();
			// The loop stops once the count is reached or a read returns fewer bytes than asked.
			// For example, 10000 bytes with a 4096-byte buffer reads 4096, 4096, then 1808.
			do
			{
				len = versionPosition.Length < activeOptions ? versionPosition.Length : activeOptions;
				rLen = _activeOptions.Read(versionPosition, 0, len);
				tempStream.Write(versionPosition, 0, rLen);
				activeOptions -= rLen;

			} while (activeOptions > 0 && len == rLen);

			// The stream is rewound so the handler reads the data from the beginning.
			tempStream.Position = 0;

			// The as cast yields null if the handler returns any other stream type.
			tempStream = cancelID.OpenTreeNode(tempStream, parentFilter, messageCount) as PdfBlockStream;

			return tempStream;
		}
	}
}
