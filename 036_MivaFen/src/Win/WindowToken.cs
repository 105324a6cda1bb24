/*
 * Parses COS objects from a PdfStream with a FileLayout lexer, which copies each token's bytes
 * into a caller-supplied buffer and reports its ConnectionResolver type. UncheckConfig reads a
 * full numbered object: object number, generation, a keyword token, the value and an optional
 * stream body. RebuildXmlFile and BuildSelection parse array and dictionary bodies and recurse
 * into each other for nesting, while QuoteRegistry parses one bare value. Strings and stream data
 * pass through the security handler, keyed by object and generation numbers; a TemplateSettings
 * handler is used until one is assigned through UnregisterPartition. Every lexer call overwrites
 * the shared buffer, so a token's bytes must be consumed before the next read.
 */
#region Uses

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

#endregion

namespace MivaFen.Win
{
	internal class WindowToken
	{
		private PdfStream stream;
		FileLayout lexer;
		PdfSecurityHandler securityHandler;
		internal WindowToken(PdfStream stream)
		{
			this.stream = stream;
			lexer = new FileLayout(stream);
			// This is the default handler; assign another through UnregisterPartition before
			// parsing so that strings and streams go through it.
			securityHandler = new TemplateSettings();
		}
		internal PdfStream CopyEmulator { get { return stream; } }
		internal FileLayout FormatReference { get { return lexer; } }
		internal PdfSecurityHandler UnregisterPartition { get { return securityHandler; } set { securityHandler = value; } }
		/// <summary>
		/// Parses array elements until a pathHeader token closes the array. It returns null on a
		/// lexer error, on a nested failure, or on any token type not handled below. Bare integers
		/// (previousMessage) are held back because two integers followed by fontCollection form an
		/// indirect reference rather than two numbers.
		/// </summary>
		internal PdfCosArray RebuildXmlFile(byte[] buffer, long objectNumber, Int32 generationNumber)
		{
			Int32 firstNumber = 0;
			Int32 secondNumber = 0;
			// Counts the held-back integers, from 0 to 2; firstNumber is always the older of the
			// two.
			Int32 pendingNumbers = 0;
			var array = new PdfCosArray();
			while (true)
			{
				ConnectionResolver tokenType;
				Int32 tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
				if (tokenLength < 0)
					return null;
				switch (tokenType)
				{
					case ConnectionResolver.previousMessage:
						break;
					case ConnectionResolver.fontCollection:
						break;
					default:
						// Any token other than an integer or fontCollection first flushes the held
						// integers as plain numbers, in order, before the token itself is handled.
						if (pendingNumbers > 0)
							array.Add(new PdfCosNumber(firstNumber));
						if (pendingNumbers > 1)
							array.Add(new PdfCosNumber(secondNumber));
						pendingNumbers = 0;
						break;
				}
				// A third integer slides the window. With 1 and 2 held, a 3 emits 1 as a number,
				// moves 2 into firstNumber, and the case below stores 3 as secondNumber, leaving
				// two held.
				if (tokenType == ConnectionResolver.previousMessage && pendingNumbers == 2)
				{
					array.Add(new PdfCosNumber(firstNumber));
					firstNumber = secondNumber;
					pendingNumbers--;
				}
				switch (tokenType)
				{
					// These token types cannot occur inside an array, so the whole parse fails.
					case ConnectionResolver.uriLength:
					case ConnectionResolver.captionEnabled:
					case ConnectionResolver.dataInitialized:
					case ConnectionResolver.activeNode:
					case ConnectionResolver.currentId:
					case ConnectionResolver.cancelAvailable:
						return null;
					case ConnectionResolver.pathHeader:
						array.BuildProject = false;
						return array;
					case ConnectionResolver.previousMessage:
						if (pendingNumbers == 0)
						{
							firstNumber = (Int32)FormTable.RemoveContext(buffer, 0, tokenLength);
						}
						if (pendingNumbers == 1)
						{
							secondNumber = (Int32)FormTable.RemoveContext(buffer, 0, tokenLength);
						}
						++pendingNumbers;
						continue;
					case ConnectionResolver.fontCollection:
						// The reference token needs exactly two held integers, as in 12 0 followed
						// by it; otherwise the array is rejected.
						if (pendingNumbers != 2)
							return null;
						array.Add(new PdfCosIndirectReference(firstNumber, secondNumber));
						pendingNumbers = 0;
						continue;
					case ConnectionResolver.fontDisposed:
						// Recursion shares the lexer and buffer, and a failure anywhere inside
						// discards the outer array as well.
						PdfCosArray nestedArray = this.RebuildXmlFile(buffer, objectNumber, generationNumber);
						if (nestedArray == null)
							return null;
						array.Add(nestedArray);
						continue;
					case ConnectionResolver.timerDisposed:
						PdfCosDictionary nestedDictionary = this.RemoveContext(buffer, objectNumber, generationNumber);
						if (nestedDictionary == null)
							return null;
						array.Add(nestedDictionary);
						continue;
					case ConnectionResolver.namesToken:
						// Every parser in this class builds name lookups from the same prefix
						// string plus the token text, so names resolve identically in arrays,
						// dictionaries and bare values.
						array.Add(PdfNames.GetMatchingName(TreeNodeStream.RebuildEmulator(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength)));
						continue;
					case ConnectionResolver.wrapperInitialized:
						array.Add(new PdfCosNumber(FormTable.RemoveContext(buffer, 0, tokenLength)));
						continue;
					case ConnectionResolver.idHeader:
						byte[] stringBytes = new byte[tokenLength];
						Array.Copy(buffer, stringBytes, tokenLength);
						// String bytes go through the security handler with the enclosing object's
						// number and generation; a null result becomes an empty string here.
						stringBytes = this.securityHandler.TestPage(stringBytes, (int)objectNumber, generationNumber);
						if (stringBytes == null)
							stringBytes = new byte[0];
						PdfCosString cosString = new PdfCosString(FormTable.FormatReference(stringBytes, 0, stringBytes.Length));
						cosString.BinaryValue = stringBytes;
						array.Add(cosString);
						continue;
					case ConnectionResolver.handlerDisposed:
						array.Add(new PdfCosBoolean(true));
						continue;
					case ConnectionResolver.windowCollection:
						array.Add(new PdfCosBoolean(false));
						continue;
					case ConnectionResolver.namesMap:
						array.Add(PdfCosNull.AddTeltanex);
						continue;
				}
				// Token types matched by neither switch end the loop and yield null.
				break;
			}
			return null;
		}

		internal PdfCosDictionary RemoveContext(byte[] buffer, long objectNumber, Int32 generationNumber)
		{
			return new PdfCosDictionary(this.BuildSelection(buffer, objectNumber, generationNumber));
		}

		/// <summary>
		/// Reads key/value pairs until an activeNode token or a two-byte ID token of type
		/// nextSyncObject ends the dictionary; that ending token is consumed. A key that is not a
		/// name, or an unsupported value, makes the whole result null. A duplicate key keeps its
		/// last value.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> BuildSelection(byte[] buffer, long objectNumber, Int32 generationNumber)
		{
			string keyName = null;
			bool reuseToken = true;
			var entries = new Dictionary<PdfCosName, PdfCosObject>();
			while (true)
			{
				ConnectionResolver tokenType;
				Int32 tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
				if (tokenLength < 0)
					return null;
				reuseToken = true;
				// reuseToken lets a token already read as lookahead, after an integer value, be
				// handled as the next key or as the end marker without another lexer read.
				while (reuseToken)
				{
					reuseToken = false;
					if (tokenType == ConnectionResolver.activeNode)
						return entries;
					if (tokenType == ConnectionResolver.nextSyncObject &&
						 tokenLength == 2 && buffer[0] == (byte)'I' && buffer[1] == (byte)'D')
						 return entries;
					// The end-of-dictionary checks above must run first, because the same token
					// position can hold either a key or the terminator.
					if (tokenType != ConnectionResolver.namesToken)
						return null;
					keyName = Encoding.UTF8.GetString(buffer, 0, tokenLength);
					tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
					if (tokenLength < 0)
						return null;
					PdfCosObject value;
					switch (tokenType)
					{
						case ConnectionResolver.fontDisposed:
							value = this.RebuildXmlFile(buffer, objectNumber, generationNumber);
							if (value == null)
								return null;
							break;
						case ConnectionResolver.timerDisposed:
							value = this.RemoveContext(buffer, objectNumber, generationNumber);
							if (value == null)
								return null;
							break;
						case ConnectionResolver.namesToken:
							value = PdfNames.GetMatchingName(TreeNodeStream.RebuildEmulator(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
							break;
						case ConnectionResolver.wrapperInitialized:
							value = new PdfCosNumber(FormTable.RemoveContext(buffer, 0, tokenLength));
							break;
						case ConnectionResolver.idHeader:
							byte[] stringBytes = new byte[tokenLength];
							Array.Copy(buffer, stringBytes, tokenLength);
							// Unlike the array parser, a null result from the handler gives a new
							// PdfCosString instead of one built from empty bytes.
							stringBytes = this.securityHandler.TestPage(stringBytes, (int)objectNumber, generationNumber);
							if (stringBytes != null)
							{
								value = new PdfCosString(FormTable.FormatReference(stringBytes, 0, stringBytes.Length));
								((PdfCosString)value).BinaryValue = stringBytes;
							}
							else
								value = new PdfCosString();
							break;
						case ConnectionResolver.handlerDisposed:
							value = new PdfCosBoolean(true);
							break;
						case ConnectionResolver.windowCollection:
							value = new PdfCosBoolean(false);
							break;
						case ConnectionResolver.namesMap:
							value = PdfCosNull.AddTeltanex;
							break;
						case ConnectionResolver.previousMessage:
							// An integer value needs lookahead. If the next token is a key or the
							// end, the integer is a plain number; if it is a second integer
							// followed by fontCollection, the pair becomes an indirect reference,
							// as in 5 0 followed by that token.
							long referencedNumber = (long)FormTable.RemoveContext(buffer, 0, tokenLength);
							tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
							if (tokenLength < 0)
								return null;
							if (tokenType == ConnectionResolver.activeNode || tokenType == ConnectionResolver.namesToken ||
								 (tokenType == ConnectionResolver.nextSyncObject &&
								 tokenLength == 2 && buffer[0] == (byte)'I' && buffer[1] == (byte)'D'))
							{
								// The number is stored at once, and the loop continues with
								// reuseToken set, so the lookahead token still in the buffer is
								// treated as the next key or the end.
								PdfCosName numberKey = PdfNames.GetMatchingName(TreeNodeStream.RebuildEmulator(525) + keyName);
								entries[numberKey] = (PdfCosObject)new PdfCosNumber(referencedNumber);
								reuseToken = true;
								continue;
							}
							if (tokenType == ConnectionResolver.previousMessage)
							{
								long referencedGeneration = (long)FormTable.RemoveContext(buffer, 0, tokenLength);
								tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
								if (tokenLength < 0)
									return null;
								if (tokenType == ConnectionResolver.fontCollection)
								{
									value = new PdfCosIndirectReference(
										 (int)referencedNumber, (int)referencedGeneration);
									break;
								}
							}
							// Reached when two integers are not followed by fontCollection, or one
							// integer is followed by anything else; both cases fail the
							// dictionary.
							return null;
						default:
							return null;
					}
					if (keyName != null)
					{
						var key = 
							PdfNames.GetMatchingName(TreeNodeStream.RebuildEmulator(525) + keyName);
						entries[key] = value;
					}
					keyName = null;
					value = null;
				}
			}
		}

		/// <summary>
		/// Parses one bare value with no object header, passing zero object and generation numbers
		/// to nested parsers. Arrays and dictionaries become containers stamped with the given
		/// objectNumber. An integer is always a plain number here, because there is no lookahead
		/// for references.
		/// </summary>
		internal PdfCosObject QuoteRegistry(byte[] buffer, Int32 objectNumber)
		{
			PdfCosObject result = null;
			ConnectionResolver tokenType;
			Int32 tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
			if (tokenLength < 0)
				return null;
			switch (tokenType)
			{
				case ConnectionResolver.fontDisposed:
					result = this.RebuildXmlFile(buffer, 0, 0);
					if (result == null)
						return null;
					result = ((PdfCosArray)result).ReplaceWindow();
					((PdfCosArrayContainer)result).RebuildToolbox = objectNumber;
					((PdfCosArrayContainer)result).OriginalObjectNumber = objectNumber;
					break;
				case ConnectionResolver.timerDisposed:
					Dictionary<PdfCosName, PdfCosObject> entries = this.BuildSelection(buffer, 0, 0);
					if (entries == null)
						return null;
					result = new PdfCosDictionaryContainer(entries);
					((PdfCosDictionaryContainer)result).RebuildToolbox = objectNumber;
					((PdfCosDictionaryContainer)result).OriginalObjectNumber = objectNumber;
					break;
				case ConnectionResolver.namesToken:
					result = PdfNames.GetMatchingName(TreeNodeStream.RebuildEmulator(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
					break;
				case ConnectionResolver.previousMessage:
				case ConnectionResolver.wrapperInitialized:
					result = new PdfCosNumber(FormTable.RemoveContext(buffer, 0, tokenLength));
					break;
				// The raw bytes are kept as they are; this path does not call the security
				// handler.
				case ConnectionResolver.idHeader:
					byte[] stringBytes = new byte[tokenLength];
					Buffer.BlockCopy(buffer, 0, stringBytes, 0, tokenLength);
					result = new PdfCosString(FormTable.FormatReference(buffer, 0, tokenLength));
					((PdfCosString)result).BinaryValue = stringBytes;
					break;
				case ConnectionResolver.handlerDisposed:
					result = new PdfCosBoolean(true);
					break;
				case ConnectionResolver.windowCollection:
					result = new PdfCosBoolean(false);
					break;
				case ConnectionResolver.namesMap:
					// This path creates a new PdfCosNull, where the other parsers use the shared
					// AddTeltanex instance.
					result = new PdfCosNull();
					break;
				default:
					return null;
			}
			return result;
		}

		/// <summary>
		/// Expects an integer object number, an integer generation and a captionEnabled token, in
		/// that order, and returns null at the first mismatch or lexer error. After the value it
		/// reads one more token: uriInstance means a stream body follows. Dictionaries and arrays
		/// are returned as containers stamped with the object and generation numbers.
		/// </summary>
		internal PdfCosObject UncheckConfig(byte[] buffer, bool loadStreamData = true, string parseMode = "")
		{
			PdfCosObject parsedObject = null;
			long objectNumber = 0;
			int generationNumber = 0;
			long streamOffset = 0;
			PdfBlockStream streamData = null;
			ConnectionResolver tokenType;
			Int32 tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
			if (tokenLength < 0)
				return null;
			if (tokenType != ConnectionResolver.previousMessage)
				return null;
			objectNumber = (int)FormTable.RemoveContext(buffer, 0, tokenLength);
			tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
			if (tokenLength < 0)
				return null;
			if (tokenType != ConnectionResolver.previousMessage)
				return null;
			generationNumber = (int)FormTable.RemoveContext(buffer, 0, tokenLength);
			tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
			if (tokenLength < 0)
				return null;
			if (tokenType != ConnectionResolver.captionEnabled)
				return null;
			tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
			if (tokenLength < 0)
				return null;
			bool tokenAlreadyRead = false;
			// When parseMode equals that string, only a number or integer token is accepted as the
			// value; anything else yields null.
			if (parseMode == TreeNodeStream.RebuildEmulator(537854))
			{
				if (tokenType != ConnectionResolver.wrapperInitialized && tokenType != ConnectionResolver.previousMessage)
					return null;
			}
			switch (tokenType)
			{
				case ConnectionResolver.fontDisposed:
					parsedObject = this.RebuildXmlFile(buffer, objectNumber, generationNumber);
					if (parsedObject == null)
						return null;
					break;
				case ConnectionResolver.timerDisposed:
					parsedObject = this.RemoveContext(buffer, objectNumber, generationNumber);
					if (parsedObject == null)
						return null;
					break;
				case ConnectionResolver.namesToken:
					parsedObject = PdfNames.GetMatchingName(TreeNodeStream.RebuildEmulator(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
					break;
				case ConnectionResolver.wrapperInitialized:
					parsedObject = new PdfCosNumber(FormTable.RemoveContext(buffer, 0, tokenLength));
					break;
				case ConnectionResolver.idHeader:
					byte[] stringBytes = new byte[tokenLength];
					Array.Copy(buffer, stringBytes, tokenLength);
					stringBytes = this.securityHandler.TestPage(stringBytes, (int)objectNumber, generationNumber);
					if (stringBytes != null)
					{
						parsedObject = new PdfCosString(FormTable.FormatReference(stringBytes, 0, stringBytes.Length));
						((PdfCosString)parsedObject).BinaryValue = stringBytes;
					}
					else
						parsedObject = PdfCosNull.AddTeltanex;
					break;
				case ConnectionResolver.handlerDisposed:
					parsedObject = new PdfCosBoolean(true);
					break;
				case ConnectionResolver.windowCollection:
					parsedObject = new PdfCosBoolean(false);
					break;
				case ConnectionResolver.namesMap:
					parsedObject = PdfCosNull.AddTeltanex;
					break;
				case ConnectionResolver.previousMessage:
					int firstNumber = (int)FormTable.RemoveContext(buffer, 0, tokenLength);
					tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
					if (tokenLength < 0)
						return null;
					// An integer followed directly by uriInstance or dataInitialized is a plain
					// value. That token is kept, so the stream check below sees it without reading
					// another.
					if (tokenType == ConnectionResolver.uriInstance || tokenType == ConnectionResolver.dataInitialized)
					{
						parsedObject = new PdfCosNumber((double)firstNumber);
						tokenAlreadyRead = true;
					}
					else
					{
						if (tokenType == ConnectionResolver.previousMessage)
						{
							int secondNumber = (int)FormTable.RemoveContext(buffer, 0, tokenLength);
							tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
							if (tokenLength < 0)
								return null;
							if (tokenType == ConnectionResolver.fontCollection)
							{
								parsedObject = new PdfCosIndirectReference(firstNumber, secondNumber);
								break;
							}
						}
						// Reached when the integer starts neither a plain value nor a complete
						// reference, for example two integers without fontCollection.
						return null;
					}
					break;
				// A dataInitialized token in the value position produces null and counts as the
				// token that follows the value.
				case ConnectionResolver.dataInitialized:
					parsedObject = PdfCosNull.AddTeltanex;
					tokenAlreadyRead = true;
					break;
				default:
					return null;
			}
			if (!tokenAlreadyRead)
			{
				tokenLength = this.lexer.UncheckConfig(buffer, out tokenType);
				if (tokenLength < 0)
					return null;
			}
			if (tokenType == ConnectionResolver.uriInstance)
			{
				// Consumes any spaces and then the next byte. When that byte is CR, a following LF
				// is also consumed, so after the usual CRLF or LF line ending streamOffset is the
				// first data byte.
				int nextByte = this.stream.ReadByte();
				while (nextByte == ' ')
				{
					nextByte = this.stream.ReadByte();
				}

				if (nextByte == '\r')
				{
					nextByte = this.stream.Peek();
					if (nextByte == '\n')
					{
						nextByte = this.stream.ReadByte();
					}
				}

				streamOffset = this.stream.Position;
				PdfCosDictionary streamDictionary = parsedObject as PdfCosDictionary;
				// AttachCondition is given -1 as the fallback, so a negative length means the
				// length entry did not yield a usable value.
				Int32 streamLength = streamDictionary.AttachCondition(TreeNodeStream.RebuildEmulator(483436), -1);
				if (streamLength < 0)
				{
					string xrefObjectType = streamDictionary.GetKeyValueAsString(PdfNames.Type, "");
					string filterName = streamDictionary.GetKeyValueAsString(PdfNames.Filter, "");
					// Without a usable length, an unfiltered dictionary whose Type matches this
					// string gets a computed length: the sum of the W widths times Size. For
					// example, W of 1 2 1 with Size 10 gives 40 bytes.
					if (xrefObjectType == TreeNodeStream.RebuildEmulator(483376))
					{
						if (filterName == String.Empty)
						{
							int indexSize = streamDictionary.AttachCondition(PdfNames.Size, 0);
							var widthsArray = streamDictionary[PdfNames.W] as PdfCosArray;
							if (widthsArray != null)
							{
								int[] widths = widthsArray.AllocateTreeNode();
								streamLength = 0;
								for (int i = 0; i < widths.Length; ++i)
									streamLength += widths[i];
								streamLength *= indexSize;
							}
						}
					}
				}

				// Data is read only when the length is known and loadStreamData is set. The offset
				// is recorded either way, so a stream left unread is marked through ReduceFile.
				if (streamLength >= 0 & loadStreamData)
					streamData = this.TestEditor(streamLength, (int)objectNumber, generationNumber, this.securityHandler, buffer);
			}
			else if (tokenType == ConnectionResolver.dataInitialized)
			{
				streamOffset = 0;
			}
			else
				streamOffset = 0;

			// A dictionary with a recorded stream offset becomes a PdfCosStream container through
			// JoinDevice; any other dictionary becomes a plain container through ReduceMemory.
			if (parsedObject.Type == PdfCosObjectType.Dictionary)
			{
				PdfCosDictionaryContainer container = null;
				if (streamOffset > 0)
				{
					container = (parsedObject as PdfCosDictionary).JoinDevice();
					(container as PdfCosStream).InternalStream = streamData;
					(container as PdfCosStream).SelectTemplate = streamOffset;
					(container as PdfCosStream).ReduceFile = !loadStreamData;
				}
				else
				{
					container = (parsedObject as PdfCosDictionary).ReduceMemory();
				}

				container.RebuildToolbox = objectNumber;
				container.OriginalObjectNumber = objectNumber;
				container.SequenceNumber = generationNumber;
				parsedObject = container;
			}

			if (parsedObject.Type == PdfCosObjectType.Array)
			{
				PdfCosArrayContainer arrayContainer = (parsedObject as PdfCosArray).ReplaceWindow();
				arrayContainer.RebuildToolbox = objectNumber;
				arrayContainer.OriginalObjectNumber = objectNumber;
				arrayContainer.SequenceNumber = generationNumber;
				parsedObject = arrayContainer;
			}

			return parsedObject;
		}

		/// <summary>
		/// Copies length bytes from the stream in slices of at most buffer.Length and stops early
		/// when a read returns fewer bytes than asked. It then rewinds the result and passes it
		/// through the handler. For example, a 4096-byte buffer and a length of 10000 read 4096,
		/// 4096 and 1808 bytes.
		/// </summary>
		internal PdfBlockStream TestEditor(int length, int objectNumber, int generationNumber, PdfSecurityHandler handler, byte[] buffer)
		{
			int sliceLength = 0;
			Int32 bytesRead = 0;
			PdfBlockStream data = new PdfBlockStream();
			while (true)
			{
				sliceLength = (buffer.Length < length) ? buffer.Length : length;
				bytesRead = this.stream.Read(buffer, 0, sliceLength);
				data.Write(buffer, 0, bytesRead);
				length -= bytesRead;
				if (length > 0)
				{
					// A short read means the underlying stream ran out, so the loop ends with
					// fewer bytes than requested rather than looping forever.
					if (sliceLength == bytesRead)
						continue;
				}
				break;
			}
			data.Position = 0;
			// The as cast yields null if the handler returns a Stream that is not a
			// PdfBlockStream.
			data = handler.TestPage((Stream)data, objectNumber, generationNumber) as PdfBlockStream;
			return data;
		}
	}
}
