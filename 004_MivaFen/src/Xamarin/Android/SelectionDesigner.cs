/*
 * Parses PDF COS values from tokens that a ToolboxContext reads from a PdfStream, building arrays,
 * dictionaries, scalars, indirect references and whole indirect objects with optional stream data.
 * ReadArray and ReadDictionaryStorage call each other for nested containers, while ReadObject and
 * ReadNativeObject read the first token themselves and wrap the result in container types carrying
 * object numbers. Every method uses the caller's buffer as the token scratch area, so a token's
 * bytes must be used or copied before the next SplitTextFile call. String bytes and stream data go
 * through the current securityHandler, which ReadObject swaps out for a fresh ResourceProvider
 * while it parses containers. An unexpected token or a tokenizer failure usually makes a method
 * return null, and that null passes up through every enclosing call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Android
{
	
	internal class SelectionDesigner
	{
		/// <summary>
		/// The same stream feeds the tokenizer and is also read directly for stream data by
		/// ReadNativeObject and AttachDatabase.
		/// </summary>
		PdfStream stream;
		/// <summary>
		/// SplitTextFile writes the next token into the given buffer from index 0. It returns the
		/// token's length, which is negative on failure, along with the token type.
		/// </summary>
		ToolboxContext context;
		/// <summary>
		/// Gets the object and generation numbers together with string bytes or stream data.
		/// Callers can replace it through SecurityHandler.
		/// </summary>
		PdfSecurityHandler securityHandler;

		internal SelectionDesigner(PdfStream stream)
		{
			this.stream = stream;
			this.context = new ToolboxContext(stream);
			this.securityHandler = new ResourceProvider();
		}

		internal PdfStream Stream
		{
			get { return this.stream; }
		}

		internal ToolboxContext Context
		{
			get { return this.context; }
		}

		internal PdfSecurityHandler SecurityHandler
		{
			get { return this.securityHandler; }
			set { this.securityHandler = value; }
		}

		/// <summary>
		/// Reads tokens after an array has been opened, up to its closing token. Two numbers
		/// followed by R form an indirect reference, so numbers cannot be added as soon as they are
		/// seen. Up to two are held in objectNumber and generationNumber, with readCount saying how
		/// many. Example: "1 2 3 0 R ]" commits 1, slides to hold 2 and 3, commits 2, holds 3 and
		/// 0, then R adds reference 3 0, giving [1 2 3 0 R]. objNumber and genNumber are those of
		/// the enclosing object and are only passed to the handler and to nested reads.
		/// </summary>
		internal PdfCosArray ReadArray(byte[] buffer, long objNumber, int genNumber)
		{
			int objectNumber = 0;
			int generationNumber = 0;
			int readCount = 0;
			int tokenLength = 0;

			PdfCosArray array = new PdfCosArray();

			while (true)
			{
				tokenLength = this.context.SplitTextFile(buffer, out var tokenType);

				if (tokenLength < 0)
					return null;

				switch (tokenType)
				{
					// required for correct detection of R token
					case ContextQueue.versionCache:
						break;
					case ContextQueue.containerCache:
						break;
					// Any token other than a number or R flushes the held numbers as plain values
					// before the token itself is handled. Example: "5 /N" adds 5 and then the
					// name.
					default:
						if (readCount > 0)
							array.Add(new PdfCosNumber((double)objectNumber));

						if (readCount > 1)
							array.Add(new PdfCosNumber((double)generationNumber));

						readCount = 0;
						break;
				}

				// A third number in a row commits the oldest one and shifts the window, so the
				// newest two stay candidates for a reference.
				if (tokenType == ContextQueue.versionCache && readCount == 2)
				{
					array.Add(new PdfCosNumber((double)objectNumber));
					objectNumber = generationNumber;
					readCount--;
				}

				switch (tokenType)
				{
					case ContextQueue.namePosition:
						array.DeleteLine = false;
						return array;
					case ContextQueue.versionCache:
						{
							if (readCount == 0)
								objectNumber = (int)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

							if (readCount == 1)
								generationNumber = (int)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

							readCount++;
						}
						break;
					case ContextQueue.containerCache:
						{
							// R is valid only directly after exactly two held numbers.
							if (readCount != 2)
								return null;

							array.Add(new PdfCosIndirectReference(objectNumber, generationNumber));
							readCount = 0;
							break;
						}
					case ContextQueue.generatorEnabled:
						{
							// A nested array reads from the same tokenizer, so it must consume up
							// to and including its own closing token before this loop continues.
							PdfCosArray childArray = this.ReadArray(buffer, objNumber, genNumber);

							if (childArray == null)
								return null;

							array.Add(childArray);
						}
						break;
					case ContextQueue.nodeID:
						{
							PdfCosDictionary dict = this.ReadDictionary(buffer, objNumber, genNumber);

							if (dict == null)
								return null;

							array.Add(dict);
						}
						break;
					case ContextQueue.optionsHandle:
						// The name text is prefixed with the string from
						// FunctionResolver.OpenNode(131) and resolved through
						// PdfNames.GetMatchingName. The same steps are used everywhere below.
						array.Add(PdfNames.GetMatchingName(FunctionResolver.OpenNode(131) + Encoding.UTF8.GetString(buffer, 0, tokenLength)));
						break;
					case ContextQueue.rootContainer:
						array.Add(new PdfCosNumber(DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength)));
						break;
					case ContextQueue.fontCache:
						// The bytes are copied out because the buffer is overwritten by the next
						// token. The handler is given the enclosing object's numbers, not anything
						// specific to the array.
						byte[] tempBuffer = new byte[tokenLength];
						System.Array.Copy(buffer, tempBuffer, tokenLength);
						tempBuffer = this.securityHandler.DisableOptions(tempBuffer, (int)objNumber, genNumber);

						// A null from the handler still produces a string element, built from an
						// empty byte array.
						if (tempBuffer == null)
							tempBuffer = new byte[0];

						PdfCosString cosString = new PdfCosString(DirectoryInvoker.QuoteSolution(tempBuffer, 0, tempBuffer.Length));
						// The COS string holds QuoteSolution's text, and BinaryValue keeps the raw
						// handler output.
						cosString.BinaryValue = tempBuffer;
						array.Add(cosString);
						break;
					case ContextQueue.cancelEnabled:
						array.Add(new PdfCosBoolean(true));
						break;
					case ContextQueue.outputList:
						array.Add(new PdfCosBoolean(false));
						break;
					case ContextQueue.pathEnabled:
						array.Add(PdfCosNull.AddFile);
						break;
					default:
						// Any unlisted token type fails the whole array.
						return null;
				}
			}
		}

		internal PdfCosDictionary ReadDictionary(byte[] buffer, long objNumber, int genNumber)
		{
			var dictionaryStorage = ReadDictionaryStorage(buffer, objNumber, genNumber);

			if (dictionaryStorage == null)
				return null;

			var cosDictionary = new PdfCosDictionary(dictionaryStorage);
			return cosDictionary;
		}

		/// <summary>
		/// Reads key/value pairs after a dictionary has been opened. It stops at the closing token,
		/// or at an ID keyword, which ends an inline image dictionary. Every key must be a name
		/// token. When a key repeats, the indexer keeps the last value. keepToken lets a token
		/// already read during number lookahead be checked again as the next key without reading
		/// another one.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> ReadDictionaryStorage(byte[] buffer, long objNumber, int genNumber)
		{
			ContextQueue tokenType;
			string longName = null;
			PdfCosObject obj;
			int tokenLength;
			long prevObjNumber, prevGenNumber;
			bool keepToken = true;

			var dictionaryStorage = new Dictionary<PdfCosName, PdfCosObject>();

			while (true)
			{
				tokenLength = this.context.SplitTextFile(buffer, out tokenType);

				if (tokenLength < 0)
					return null;

				keepToken = true;

				while (keepToken)
				{
					keepToken = false;

					// An immediately closed dictionary returns an empty map, not null.
					if (tokenType == ContextQueue.colorAvailable)
						return dictionaryStorage;

					// an inline image dictionary ends with the ID keyword
					if (tokenType == ContextQueue.messageCount && tokenLength == 2)
						if (buffer[0] == 'I' && buffer[1] == 'D')
							return dictionaryStorage;

					if (tokenType != ContextQueue.optionsHandle)
						return null;

					// The key text is saved now because the value token will overwrite the buffer.
					longName = Encoding.UTF8.GetString(buffer, 0, tokenLength);

					tokenLength = this.context.SplitTextFile(buffer, out tokenType);

					if (tokenLength < 0)
						return null;

					switch (tokenType)
					{
						case ContextQueue.generatorEnabled:
							obj = this.ReadArray(buffer, objNumber, genNumber);

							if (obj == null)
								return null;

							break;
						case ContextQueue.nodeID:
							obj = this.ReadDictionary(buffer, objNumber, genNumber);

							if (obj == null)
								return null;

							break;
						case ContextQueue.optionsHandle:
							obj = PdfNames.GetMatchingName(FunctionResolver.OpenNode(131) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
							break;
						case ContextQueue.rootContainer:
							obj = new PdfCosNumber(DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength));
							break;
						case ContextQueue.fontCache:
							byte[] tempBuffer = new byte[tokenLength];
							System.Array.Copy(buffer, tempBuffer, tokenLength);
							tempBuffer = this.securityHandler.DisableOptions(tempBuffer, (int)objNumber, genNumber);

							// If the handler returns null, the value becomes a PdfCosString from
							// the parameterless constructor, with no BinaryValue.
							if (tempBuffer != null)
							{
								obj = new PdfCosString(DirectoryInvoker.QuoteSolution(tempBuffer, 0, tempBuffer.Length));
								(obj as PdfCosString).BinaryValue = tempBuffer;
							}
							else
							{
								obj = new PdfCosString();
							}

							break;
						case ContextQueue.cancelEnabled:
							obj = new PdfCosBoolean(true);
							break;
						case ContextQueue.outputList:
							obj = new PdfCosBoolean(false);
							break;
						case ContextQueue.pathEnabled:
							obj = PdfCosNull.AddFile;
							break;
						// A number value needs up to two more tokens to tell a plain number from
						// "n g R". Example: in "/Length 12 /Filter" the name after 12 stores 12
						// and is then treated as the next key. In "/Parent 4 0 R" a reference 4 0
						// is stored.
						case ContextQueue.versionCache:
							prevObjNumber = (long)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

							tokenLength = this.context.SplitTextFile(buffer, out tokenType);

							if (tokenLength < 0)
								return null;

							bool isValueEnd = tokenType == ContextQueue.colorAvailable || tokenType == ContextQueue.optionsHandle;

							if (tokenType == ContextQueue.messageCount && tokenLength == 2 && buffer[0] == 'I' && buffer[1] == 'D')
							{
								isValueEnd = true;
							}

							// the number is a plain value, the current token is processed again
							if (isValueEnd)
							{
								PdfCosName numberName = PdfNames.GetMatchingName(FunctionResolver.OpenNode(131) + longName);
								dictionaryStorage[numberName] = new PdfCosNumber((double)prevObjNumber);
								keepToken = true;
								continue;
							}

							if (tokenType == ContextQueue.versionCache)
							{
								prevGenNumber = (long)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

								tokenLength = this.context.SplitTextFile(buffer, out tokenType);

								if (tokenLength < 0)
									return null;

								if (tokenType == ContextQueue.containerCache)
								{
									obj = new PdfCosIndirectReference((int)prevObjNumber, (int)prevGenNumber);
									break;
								}
							}

							// Two numbers not followed by R, or a number followed by any other
							// kind of token, fail the whole dictionary.
							return null;
						default:
							return null;
					}

					if (longName != null)
					{
						PdfCosName name = PdfNames.GetMatchingName(FunctionResolver.OpenNode(131) + longName);
						dictionaryStorage[name] = obj;
					}

					longName = null;
					obj = null;
				}
			}
		}

		/// <summary>
		/// Reads one value whose first token has not been read yet. objNumber is stamped on the
		/// resulting array or dictionary container. While a container is parsed, a fresh
		/// ResourceProvider replaces the handler, so nested strings are transformed with numbers 0
		/// and 0. The finally block restores the caller's handler even if parsing throws.
		/// </summary>
		internal PdfCosObject ReadObject(byte[] buffer, int objNumber)
		{
			ContextQueue type;

			PdfCosObject obj = null;
			PdfSecurityHandler savedHandler = this.securityHandler;

			int tokenLength = this.context.SplitTextFile(buffer, out type);

			if (tokenLength < 0)
				return null;

			switch (type)
			{
				case ContextQueue.generatorEnabled:
					this.securityHandler = new ResourceProvider();
					try { obj = this.ReadArray(buffer, 0, 0); }
					finally { this.securityHandler = savedHandler; }

					if (obj == null)
						return null;

					// EnableImage's result is used as a PdfCosArrayContainer so that it can carry
					// the object numbers.
					obj = (obj as PdfCosArray).EnableImage();
					(obj as PdfCosArrayContainer).EditView = objNumber;
					(obj as PdfCosArrayContainer).OriginalObjectNumber = objNumber;
					break;
				case ContextQueue.nodeID:
					Dictionary<PdfCosName, PdfCosObject> dict;
					this.securityHandler = new ResourceProvider();
					try { dict = this.ReadDictionaryStorage(buffer, 0, 0); }
					finally { this.securityHandler = savedHandler; }

					if (dict == null)
						return null;

					obj = new PdfCosDictionaryContainer(dict);
					(obj as PdfCosDictionaryContainer).EditView = objNumber;
					(obj as PdfCosDictionaryContainer).OriginalObjectNumber = objNumber;
					break;
				case ContextQueue.optionsHandle:
					obj = PdfNames.GetMatchingName(FunctionResolver.OpenNode(131) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
					break;
				// No lookahead happens here, so a leading number is returned alone and is never
				// read as a reference.
				case ContextQueue.versionCache:
				case ContextQueue.rootContainer:
					obj = new PdfCosNumber(DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength));
					break;
				case ContextQueue.fontCache:
					// A top-level string is not passed to any handler. Its raw bytes are copied
					// because the buffer is reused.
					byte[] localBuffer = new byte[tokenLength];
					Buffer.BlockCopy(buffer, 0, localBuffer, 0, tokenLength);
					obj = new PdfCosString(DirectoryInvoker.QuoteSolution(buffer, 0, tokenLength));
					(obj as PdfCosString).BinaryValue = localBuffer;
					break;
				case ContextQueue.cancelEnabled:
					obj = new PdfCosBoolean(true);
					break;
				case ContextQueue.outputList:
					obj = new PdfCosBoolean(false);
					break;
				case ContextQueue.pathEnabled:
					obj = new PdfCosNull();
					break;
				default:
					return null;
			}

			return obj;
		}

		/// <summary>
		/// Expects "number number &lt;optionsMap token&gt; value" and returns null as soon as the
		/// header differs. bufSize holds the first number, which is used as the object number for
		/// the handler and for stamping. When readObjectType equals
		/// FunctionResolver.OpenNode(504718), only numeric first value tokens are accepted.
		/// </summary>
		internal PdfCosObject ReadNativeObject(byte[] buffer, bool readStream = true, string readObjectType = "")
		{
			PdfCosObject obj = null;
			long bufSize = 0;
			int bufSizeGen = 0;
			long streamStart = 0;
			ContextQueue type;
			PdfBlockStream dataStream = null;

			int tokenLength = this.context.SplitTextFile(buffer, out type);

			if (tokenLength < 0)
				return null;

			if (type != ContextQueue.versionCache)
				return null;

			bufSize = (int)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

			tokenLength = this.context.SplitTextFile(buffer, out type);

			if (tokenLength < 0)
				return null;

			if (type != ContextQueue.versionCache)
				return null;

			bufSizeGen = (int)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

			tokenLength = this.context.SplitTextFile(buffer, out type);

			if (tokenLength < 0)
				return null;

			if (type != ContextQueue.optionsMap)
				return null;

			tokenLength = this.context.SplitTextFile(buffer, out type);

			if (tokenLength < 0)
				return null;

			bool nextTokenRead = false;

			if (readObjectType == FunctionResolver.OpenNode(504718) && type != ContextQueue.rootContainer && type != ContextQueue.versionCache)
				return null;

			switch (type)
			{
				case ContextQueue.generatorEnabled:
					obj = this.ReadArray(buffer, bufSize, bufSizeGen);

					if (obj == null)
						return null;

					break;
				case ContextQueue.nodeID:
					obj = this.ReadDictionary(buffer, bufSize, bufSizeGen);

					if (obj == null)
						return null;

					break;
				case ContextQueue.optionsHandle:
					obj = PdfNames.GetMatchingName(FunctionResolver.OpenNode(131) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
					break;
				case ContextQueue.rootContainer:
					obj = new PdfCosNumber(DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength));
					break;
				case ContextQueue.fontCache:
					byte[] tempBuffer = new byte[tokenLength];
					System.Array.Copy(buffer, tempBuffer, tokenLength);
					tempBuffer = this.securityHandler.DisableOptions(tempBuffer, (int)bufSize, bufSizeGen);

					if (tempBuffer != null)
					{
						obj = new PdfCosString(DirectoryInvoker.QuoteSolution(tempBuffer, 0, tempBuffer.Length));
						(obj as PdfCosString).BinaryValue = tempBuffer;
					}
					else
					{
						obj = PdfCosNull.AddFile;
					}
					break;
				case ContextQueue.cancelEnabled:
					obj = new PdfCosBoolean(true);
					break;
				case ContextQueue.outputList:
					obj = new PdfCosBoolean(false);
					break;
				case ContextQueue.pathEnabled:
					obj = PdfCosNull.AddFile;
					break;
				// An integer value needs lookahead. A lastName or reasonHeader token next means a
				// plain number, and nextTokenRead records that the following token is already in
				// hand. Two integers followed by R give a reference. Anything else returns null.
				case ContextQueue.versionCache:
					int valueNumber = (int)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

					tokenLength = this.context.SplitTextFile(buffer, out type);

					if (tokenLength < 0)
						return null;

					if (type == ContextQueue.lastName || type == ContextQueue.reasonHeader)
					{
						obj = new PdfCosNumber((double)valueNumber);
						nextTokenRead = true;
						break;
					}

					if (type == ContextQueue.versionCache)
					{
						int valueGenNumber = (int)DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);

						tokenLength = this.context.SplitTextFile(buffer, out type);

						if (tokenLength < 0)
							return null;

						if (type == ContextQueue.containerCache)
						{
							obj = new PdfCosIndirectReference(valueNumber, valueGenNumber);
							break;
						}
					}

					return null;
				// A reasonHeader straight after the header yields a null value, with that token
				// already consumed.
				case ContextQueue.reasonHeader:
					obj = PdfCosNull.AddFile;
					nextTokenRead = true;
					break;
				default:
					return null;
			}

			if (!nextTokenRead)
			{
				tokenLength = this.context.SplitTextFile(buffer, out type);

				if (tokenLength < 0)
					return null;
			}

			// A lastName token means stream data follows. Spaces are skipped and the next byte is
			// consumed as the line end. For a CR, an LF that follows it is also consumed, so
			// Position lands on the first data byte after CRLF, LF or CR.
			if (type == ContextQueue.lastName)
			{
				int b = this.stream.ReadByte();

				while (b == ' ')
					b = this.stream.ReadByte();

				if (b == '\r')
				{
					b = this.stream.Peek();

					if (b == '\n')
						b = this.stream.ReadByte();
				}

				streamStart = this.stream.Position;
				PdfCosDictionary dictionaryObj = obj as PdfCosDictionary;
				// A negative result means no usable length was found in the dictionary.
				int streamLength = dictionaryObj.PublishPartition(FunctionResolver.OpenNode(454410), -1);

				if (streamLength < 0)
				{
					string dictType = dictionaryObj.GetKeyValueAsString(PdfNames.Type, "");
					string filter = dictionaryObj.GetKeyValueAsString(PdfNames.Filter, "");

					// Fallback when the dictionary's Type matches
					// FunctionResolver.OpenNode(458139) and it has no Filter: the length is the
					// sum of the W entries multiplied by Size. Example: W [1 2 1] and Size 10 give
					// (1+2+1)*10 = 40 bytes.
					if (dictType == FunctionResolver.OpenNode(458139))
					{
						if (filter == "")
						{
							int containerSize = dictionaryObj.PublishPartition(PdfNames.Size, 0);
							PdfCosArray w = dictionaryObj[PdfNames.W] as PdfCosArray;

							if (w != null)
							{
								var indexFormatSize = w.AttachTemplate();
								streamLength = 0;

								for (int i = 0; i < indexFormatSize.Length; i++)
									streamLength += indexFormatSize[i];

								streamLength *= containerSize;
							}
						}
					}
				}

				// If the length is still unknown, or readStream is false, dataStream stays null,
				// but a stream object is still built below.
				if (streamLength >= 0 && readStream)
					dataStream = this.AttachDatabase(streamLength, (int)bufSize, bufSizeGen, this.securityHandler, buffer);
			}
			else if (type == ContextQueue.reasonHeader)
			{
				streamStart = 0;
			}
			else
			{
				streamStart = 0;
			}

			if (obj.Type == PdfCosObjectType.Dictionary)
			{
				PdfCosDictionaryContainer dict = null;

				// A streamStart of 0 marks a plain dictionary. Otherwise CopyTeltanex yields a
				// PdfCosStream holding the data, its start position, and ExitServer, which is set
				// to the inverse of readStream.
				if (streamStart == 0)
				{
					dict = (obj as PdfCosDictionary).RebuildPath();
				}
				else // stream
				{
					dict = (obj as PdfCosDictionary).CopyTeltanex();
					(dict as PdfCosStream).InternalStream = dataStream;
					(dict as PdfCosStream).FindTreeNode = streamStart;
					(dict as PdfCosStream).ExitServer = !readStream;
				}

				// Both object-number properties get the first header number, and SequenceNumber
				// gets the second.
				dict.EditView = bufSize;
				dict.OriginalObjectNumber = bufSize;
				dict.SequenceNumber = bufSizeGen;

				obj = dict;
			}

			if (obj.Type == PdfCosObjectType.Array)
			{
				PdfCosArrayContainer array = null;
				array = (obj as PdfCosArray).EnableImage();

				array.EditView = bufSize;
				array.OriginalObjectNumber = bufSize;
				array.SequenceNumber = bufSizeGen;

				obj = array;
			}

			return obj;
		}

		/// <summary>
		/// Copies length bytes from the stream into a new PdfBlockStream in chunks of at most
		/// buffer.Length, using the shared buffer. Example: a length of 10000 with a 4096-byte
		/// buffer reads 4096, 4096 and then 1808. The loop also stops on a short read, so a
		/// truncated stream gives fewer bytes. A length of 0 reads nothing and yields an empty
		/// stream.
		/// </summary>
		internal PdfBlockStream AttachDatabase(int length, int streamObjNumber, int streamGenNumber, PdfSecurityHandler securityHandler, byte[] buffer)
		{
			int readCount = 0;
			int read = 0;

			PdfBlockStream blockStream = new PdfBlockStream();

			do
			{
				readCount = buffer.Length < length ? buffer.Length : length;
				read = this.stream.Read(buffer, 0, readCount);

				blockStream.Write(buffer, 0, read);

				length -= read;

				if (length <= 0)
					break;

			} while (readCount == read);

			// The stream is rewound so the handler processes it from the first byte. If the
			// handler returns something that is not a PdfBlockStream, the as cast yields null.
			blockStream.Position = 0;

			blockStream = securityHandler.DisableOptions(blockStream, streamObjNumber, streamGenNumber) as PdfBlockStream;
			return blockStream;
		}
	}
}
