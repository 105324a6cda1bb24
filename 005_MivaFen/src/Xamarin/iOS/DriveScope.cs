/*
 * Turns a stream of COS tokens into PdfCosObject values. An AspectAttribute tokenizer reads the
 * same stream and fills the caller's token buffer with one token at a time. FindView reads a
 * numbered object header, then its value, then any stream body that follows. PrintCondition reads
 * a single value with no header. SearchClient and AddConnection call each other to build nested
 * arrays and dictionaries. String tokens and stream bodies pass through the replaceable
 * PdfSecurityHandler together with the object's number and generation. The parsing methods report
 * a malformed or cut-off token sequence by returning null.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class DriveScope 
	{
		/// <summary>
		/// The underlying stream. Stream bodies are read from it directly, and the tokenizer in
		/// firstColor is built on it, so both advance the same position.
		/// </summary>
		PdfStream previousMessage;
		/// <summary>
		/// Tokenizer. AddDatabase writes the next token into the given buffer, returns its length
		/// (negative on failure) and reports its kind through the out parameter.
		/// </summary>
		AspectAttribute firstColor;

		/// <summary>
		/// Starts as a RegistryQueue and can be replaced through ProcessAction. Whatever handler is
		/// set when parsing runs is the one applied to strings and stream bodies.
		/// </summary>
		PdfSecurityHandler keywordList;

		internal DriveScope(PdfStream stream)
		{
			previousMessage = stream;
			firstColor = new AspectAttribute(stream);
			keywordList = new RegistryQueue();
		}

		internal PdfSecurityHandler ProcessAction
		{
			get
			{
				return keywordList;
			}

			set
			{
				keywordList = value;
			}
		}

		internal PdfStream ShowVector
		{
			get
			{
				return previousMessage;
			}
		}

		internal AspectAttribute AttachNode
		{
			get
			{
				return firstColor;
			}
		}

		/// <summary>
		/// Expects two DeviceList.previousMessage tokens and a cancelHandle token before the value.
		/// The first two become the object number and generation, which are later stamped on any
		/// dictionary or array result and passed to the security handler. Returns null when any
		/// step fails.
		/// </summary>
		internal PdfCosObject FindView(byte[] token, bool applyToDictionaries = true, string subtypeFilter = "")
		{
			PdfCosObject result = null;
			long number = 0;
			int generation = 0;
			long streamPosition = 0;

			DeviceList tokenType;
			int valueLength = firstColor.AddDatabase(token, out tokenType);
			if(valueLength < 0)
				return null;
			if(tokenType != DeviceList.previousMessage)
				return null;
			number = (int)DeploymentList.PrintCondition(token, 0, valueLength);
			valueLength = firstColor.AddDatabase(token, out tokenType);
			if(valueLength < 0)
				return null;
			if(tokenType != DeviceList.previousMessage)
				return null;
			generation = (int)DeploymentList.PrintCondition(token, 0, valueLength);
			valueLength = firstColor.AddDatabase(token, out tokenType); 
			if(valueLength < 0)
				return null;
			if(tokenType != DeviceList.cancelHandle)
				return null;
			valueLength = firstColor.AddDatabase(token, out tokenType);
			if(valueLength < 0)
				return null;

			bool tokenRead = false;

			// When subtypeFilter equals that ShowVector string, only values whose token is
			// firstColor or previousMessage are accepted. Any other value ends the parse with
			// null.
			if(subtypeFilter == DiskService.ShowVector(504718) && tokenType != DeviceList.firstColor && tokenType != DeviceList.previousMessage)
			{
				return null;
			}
			
			switch(tokenType)
			{
				case DeviceList.parentWindow:
					result = SearchClient(token, number, generation);
					if(result == null)
						return null;
					break;
				case DeviceList.keywordsID:
					result = SortQueue(token, number, generation);
					if(result == null)
						return null;
					break;
				case DeviceList.childId:
					// A name is looked up as ShowVector(131) joined with the UTF-8 text of the
					// token. The same rule is used wherever names are built in this class.
					result = PdfNames.GetMatchingName(DiskService.ShowVector(131) + Encoding.UTF8.GetString(token, 0, valueLength));
					break;
				case DeviceList.firstColor:
					result = new PdfCosNumber(DeploymentList.PrintCondition(token, 0, valueLength));
					break;	
				case DeviceList.nameToken:
					byte[] stringValue = new byte[valueLength];
					Array.Copy(token, stringValue, valueLength);
					// The copy is made because the token buffer is overwritten by the next
					// AddDatabase call. If the handler returns null, the value becomes the shared
					// null object instead of a string.
					stringValue = keywordList.QuoteContext(stringValue, (int)number, generation);
					if(stringValue != null)
					{
						result = new PdfCosString(DeploymentList.SearchClient(stringValue, 0, stringValue.Length));
						(result as PdfCosString).BinaryValue = stringValue;
					}
					else
					{
						result = PdfCosNull.TestFunction;
					}
					break;
				case DeviceList.queryInstance:
					result = new PdfCosBoolean(true);
					break;
				case DeviceList.nextCategory:
					result = new PdfCosBoolean(false);
					break;
				case DeviceList.reasonList:
					result = PdfCosNull.TestFunction;
					break;
				case DeviceList.previousMessage:
						// A number alone is not yet a complete value. The next token decides it:
						// urlAvailable or addressID means a plain number, and tokenRead keeps that
						// token for the checks below. A second previousMessage token followed by
						// generatorList forms an indirect reference such as number 5, generation
						// 0. Any other sequence yields null.
						int numberValue = (int)DeploymentList.PrintCondition(token, 0, valueLength);
						valueLength = firstColor.AddDatabase(token, out tokenType);
						if(valueLength < 0)
							return null;

						if(tokenType == DeviceList.urlAvailable || tokenType == DeviceList.addressID)
						{
							result = new PdfCosNumber(numberValue);
							tokenRead = true;
						}
						else if(tokenType == DeviceList.previousMessage)			
						{
							int referenceGeneration = (int)DeploymentList.PrintCondition(token, 0, valueLength);
							valueLength = firstColor.AddDatabase(token, out tokenType);
							if(valueLength < 0)
								return null;

							if(tokenType == DeviceList.generatorList)	
							{
								result = new PdfCosIndirectReference(numberValue, referenceGeneration);
							}
							else
								return null;
						}
						else
							return null;
					
					break;
				case DeviceList.addressID:
					result = PdfCosNull.TestFunction;
					tokenRead = true;
					break;
				default:
					return null;
			}

			PdfBlockStream internalStream = null;

			// For most value kinds, the token that ends the object has not been read yet. It is
			// read here so the stream check below can run.
			if(!tokenRead)
			{
				valueLength = firstColor.AddDatabase(token, out tokenType);
				if(valueLength < 0)
					return null;
			}

			// A stream body follows. Bytes equal to 32 are skipped. A 13 is consumed, and a 10
			// after it is consumed too. The body's start is then the current stream position.
			if(tokenType == DeviceList.urlAvailable)
			{
				int ch = (int)previousMessage.ReadByte();

				while(ch == 32)
				{
					ch = (int)previousMessage.ReadByte();
				};

				if(ch == 13)
				{
					ch = previousMessage.Peek();
					if(ch == 10)
						ch = (int)previousMessage.ReadByte();
				}

				streamPosition = previousMessage.Position;

				PdfCosDictionary dictionary = result as PdfCosDictionary;

				// A negative result means no usable length entry was found. In that case, a
				// dictionary of type ShowVector(458139) with no Filter value gets its length from
				// the W widths times Size. For example, W [1,2,1] with Size 10 gives 4 × 10 = 40
				// bytes. A negative width, or a product above int.MaxValue, leaves the length
				// negative.
				int length = dictionary.DisposeFile(DiskService.ShowVector(454410), -1);

				if(length < 0)
				{
					string type = dictionary.GetKeyValueAsString(PdfNames.Type, "");
					string filter = dictionary.GetKeyValueAsString(PdfNames.Filter, "");

					if(type == DiskService.ShowVector(458139) && filter == "")
					{
						int size = dictionary.DisposeFile(PdfNames.Size, 0);
						PdfCosArray wArray = dictionary[PdfNames.W] as PdfCosArray;

						if(wArray != null && size >= 0)
						{
							int[] wComponents = wArray.PublishProject();
							long entryLength = 0;
							bool validWidths = true;
							for(int i = 0; i < wComponents.Length; ++i)
							{
								if(wComponents[i] < 0)
								{
									validWidths = false;
									break;
								}
								entryLength += wComponents[i];
							}
							long totalLength = entryLength * size;
							if(validWidths && totalLength <= int.MaxValue)
							{
								length = (int)totalLength;
							}
						}
					}
				}

				// The body is only read into memory when applyToDictionaries is true. Otherwise
				// only its position is recorded, and FindPackage marks the stream as not loaded.
				if(length >= 0 && applyToDictionaries)
				{
					internalStream = UncheckPlugin(length, (int)number, generation, keywordList, token);
				}        
			}
			else if(tokenType == DeviceList.addressID) 
			{
				streamPosition = 0;
			}
			else
			{
				streamPosition = 0;
			}

			if(result.Type == PdfCosObjectType.Dictionary)
			{
				PdfCosDictionaryContainer dictionary = null;
				// A position above zero shows a stream body was found. The dictionary then becomes
				// a PdfCosStream container carrying the body and its offset. Without one, it
				// becomes an ordinary dictionary container.
				if(streamPosition > 0)
				{
					dictionary = (result as PdfCosDictionary).DisposeProject();
					
					(dictionary as PdfCosStream).InternalStream = internalStream;
					(dictionary as PdfCosStream).LoadPackage = streamPosition;
					(dictionary as PdfCosStream).FindPackage = !applyToDictionaries;
				}
				else
				{
					dictionary = (result as PdfCosDictionary).QuotePlugin();
				}
				dictionary.EnableStore = number;
				dictionary.OriginalObjectNumber = number;
				dictionary.SequenceNumber = generation;
				result = dictionary;
			}

			// Arrays are wrapped in a container the same way, so a top-level object always carries
			// its object number and generation.
			if(result.Type == PdfCosObjectType.Array)
			{
				PdfCosArrayContainer array = (result as PdfCosArray).CleanConfig();
				array.EnableStore = number;
				array.OriginalObjectNumber = number;
				array.SequenceNumber = generation;
				result = array;
			}

			return result;
			
		}

		/// <summary>
		/// Copies up to length bytes from the stream into a new PdfBlockStream, using tempBuffer as
		/// scratch space. For example, length 10000 with a 4096-byte buffer reads 4096, 4096 and
		/// then 1808. The loop also stops early when a read returns fewer bytes than asked for. The
		/// result is rewound and passed through keys.QuoteContext with the object number and
		/// generation.
		/// </summary>
		internal PdfBlockStream UncheckPlugin(int length, int number, int generation, PdfSecurityHandler keys, byte[] tempBuffer)
		{
			int bufferSize = 0;
			int readBytes = 0;

			PdfBlockStream internalStream = new PdfBlockStream();

			do
			{
				bufferSize = (tempBuffer.Length < length) ? tempBuffer.Length : length;
				readBytes = (int)previousMessage.Read(tempBuffer, 0, bufferSize);
				internalStream.Write(tempBuffer, 0, (int)readBytes);
				length -= readBytes;
			} while (length > 0 && bufferSize == readBytes);

			internalStream.Position = 0;
			internalStream = keys.QuoteContext(internalStream, number, generation) as PdfBlockStream;

			return internalStream;
		}

		/// <summary>
		/// Parses one value that has no object header. Nested arrays and dictionaries use object
		/// number 0 and generation 0. Only a top-level array or dictionary container is given
		/// objectNumber.
		/// </summary>
		internal PdfCosObject PrintCondition(byte[] token, int objectNumber)
		{
			DeviceList tokenType;
			PdfCosObject instance = null;
			int valueLength = firstColor.AddDatabase(token, out tokenType);
			if(valueLength < 0)
				return null;

			switch(tokenType)
			{
				case DeviceList.parentWindow:
						
						instance = SearchClient(token, 0, 0);
						if(instance == null)
							return null;
						instance = (instance as PdfCosArray).CleanConfig() as PdfCosObject;
						(instance as PdfCosArrayContainer).EnableStore = objectNumber;
						(instance as PdfCosArrayContainer).OriginalObjectNumber = objectNumber;
					break;
				case DeviceList.keywordsID:
						Dictionary<PdfCosName, PdfCosObject> dictionaryHash = AddConnection(token, 0, 0);

						if(dictionaryHash == null)
							return null;

						instance = new PdfCosDictionaryContainer(dictionaryHash);
						(instance as PdfCosDictionaryContainer).EnableStore = objectNumber;
						(instance as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
					break;
				case DeviceList.childId:
					instance = PdfNames.GetMatchingName(DiskService.ShowVector(131) + Encoding.UTF8.GetString(token, 0, valueLength));
					break;
				case DeviceList.firstColor:
				case DeviceList.previousMessage:
					// Unlike FindView, a previousMessage token is taken as a plain number here. No
					// reference is formed.
					instance = new PdfCosNumber(DeploymentList.PrintCondition(token, 0, valueLength));
					break;
				case DeviceList.nameToken:
					
					byte[] buffer = new byte[valueLength];
					Buffer.BlockCopy(token, 0, buffer, 0, valueLength);
					// The string is built straight from the token bytes without the security
					// handler, and BinaryValue holds a copy of those bytes.
					instance = new PdfCosString(DeploymentList.SearchClient(token, 0, valueLength));
					(instance as PdfCosString).BinaryValue = buffer;
					break;
				case DeviceList.queryInstance:
					instance = new PdfCosBoolean(true);
					break;
				case DeviceList.nextCategory:
					instance = new PdfCosBoolean(false);
					break;
				case DeviceList.reasonList:
					instance = new PdfCosNull();
					break;
				default:
					return null;
			}            

			return instance;
		}

		/// <summary>
		/// Reads tokens until urlInitialized closes the array. It returns null on an error token or
		/// failed read. Numbers are held back in firstObject and secondObject, up to two at a time,
		/// because a following generatorList token turns the last two into an indirect reference.
		/// </summary>
		internal PdfCosArray SearchClient(byte[] token, long objectNumber, int generation)
		{
			long firstObject = 0;
			long secondObject = 0;
			int enumLevel = 0;

			DeviceList tokenType;
			PdfCosArray resultArray = new PdfCosArray();

			while(true)
			{
				int valueLength = firstColor.AddDatabase(token, out tokenType);
				if(valueLength < 0)
					return null;

				switch(tokenType)
				{
					case DeviceList.previousMessage:
						break;
					case DeviceList.generatorList:
						break;
					default:
						if(enumLevel > 0)
						{
							resultArray.Add(new PdfCosNumber(firstObject));
						}
						if(enumLevel > 1)
						{
							resultArray.Add(new PdfCosNumber(secondObject));
						}
						enumLevel = 0;
						break;
				}

				// A third number in a row means the oldest pending one cannot be part of a
				// reference. It is emitted, and the second slides into the first. For example, 1 2
				// 3 followed by the closing token gives [1, 2, 3], while 1 2 R gives one
				// reference.
				if(tokenType == DeviceList.previousMessage && enumLevel == 2)
				{
					resultArray.Add(new PdfCosNumber(firstObject));
					firstObject = secondObject;
					enumLevel--;
				}

				switch(tokenType)
				{
					case DeviceList.managerCollection:
					case DeviceList.cancelHandle:
					case DeviceList.addressID:
					case DeviceList.syncObject:
					case DeviceList.keywordsHeader:
					case DeviceList.syncObjectID:
						return null;
					case DeviceList.urlInitialized:
						resultArray.ClearFunction = false;
						return resultArray;
					case DeviceList.previousMessage:
						if(enumLevel == 0)
						{
							firstObject = (int)DeploymentList.PrintCondition(token, 0, valueLength);
						}
						if(enumLevel == 1)
						{
							secondObject = (int)DeploymentList.PrintCondition(token, 0, valueLength);
						}
						enumLevel++;
						break;
					case DeviceList.generatorList:
						if(enumLevel != 2)
							return null;
						resultArray.Add(new PdfCosIndirectReference((int)firstObject, (int)secondObject));
						enumLevel = 0;
						break;
					case DeviceList.parentWindow:
						PdfCosArray innerArray = SearchClient(token, objectNumber, generation);
						if(innerArray == null)
							return null;
						else
							resultArray.Add(innerArray);
						break;
					case DeviceList.keywordsID:
						PdfCosDictionary innerDictionary = SortQueue(token, objectNumber, generation);
						if(innerDictionary == null)
							return null;
						else
							resultArray.Add(innerDictionary);
						break;
					case DeviceList.childId:

						resultArray.Add(PdfNames.GetMatchingName(DiskService.ShowVector(131) + Encoding.UTF8.GetString(token, 0, valueLength)));

						break;
					case DeviceList.firstColor:
						resultArray.Add(new PdfCosNumber(DeploymentList.PrintCondition(token, 0, valueLength)));
						break;	
					case DeviceList.nameToken:
						byte[] tempBuffer = new byte[valueLength];
						Array.Copy(token, tempBuffer, valueLength);
						// If the handler returns null, the string is kept as an empty byte array,
						// so the array keeps its element count.
						tempBuffer = (keywordList.QuoteContext(tempBuffer, (int)objectNumber, generation));
						if(tempBuffer == null)
						{
							tempBuffer = new byte[0];
						}
						PdfCosString stringObject = new PdfCosString(DeploymentList.SearchClient(tempBuffer, 0, tempBuffer.Length));
						stringObject.BinaryValue = tempBuffer;
						resultArray.Add(stringObject);
						break;
					case DeviceList.queryInstance: 
						resultArray.Add(new PdfCosBoolean(true));
						break;
					case DeviceList.nextCategory:
						resultArray.Add(new PdfCosBoolean(false));
						break;
					case DeviceList.reasonList:
						resultArray.Add(PdfCosNull.TestFunction);
						break;
					default:
						return null;
				}
			}
		}

		internal PdfCosDictionary SortQueue(byte[] token, long objectNumber, int generation)
		{
			Dictionary<PdfCosName, PdfCosObject> dictionaryHash = AddConnection(token, objectNumber, generation);
			if(dictionaryHash == null)
				return null;
			return new PdfCosDictionary(dictionaryHash);
		}

		/// <summary>
		/// Reads key/value pairs until a syncObject token, or a two-byte outputLength token with
		/// bytes 73 and 68. The closing token is consumed. A repeated key overwrites the earlier
		/// value.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> AddConnection(byte[] token, long objectNumber, int generation)
		{

			DeviceList tokenType;
			string key = null;
			PdfCosObject obj;
			int valueLength;
			long firstObject, secondObject;
			bool arrayClosed = true;
			Dictionary<PdfCosName, PdfCosObject> dictionaryHash = new System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject>();

			while(true)
			{
				valueLength = firstColor.AddDatabase(token, out tokenType);
				if(valueLength < 0)
					return null;

				arrayClosed = true;
				// arrayClosed lets an already-read token be handled as the next key without a new
				// read. This is needed after a number value, where telling a lone number from a
				// reference uses up one extra token.
				while(arrayClosed)
				{
					arrayClosed = false;

					if(tokenType == DeviceList.syncObject)
						return dictionaryHash;

					if(tokenType == DeviceList.outputLength && valueLength == 2 && token[0] == 73 && token[1] == 68)
						return dictionaryHash;

					if(tokenType != DeviceList.childId)
						return null;

					key = Encoding.UTF8.GetString(token, 0, valueLength);

					valueLength = firstColor.AddDatabase(token, out tokenType);
					if(valueLength < 0)
						return null;
					
					switch(tokenType)
					{
						case DeviceList.parentWindow:
							obj = SearchClient(token, objectNumber, generation);
							if(obj == null)
								return null;
							break;
						case DeviceList.keywordsID:
							obj = SortQueue(token, objectNumber, generation);
							if(obj == null)
								return null;
							break;
						case DeviceList.childId:
							obj = PdfNames.GetMatchingName(DiskService.ShowVector(131) + Encoding.UTF8.GetString(token, 0, valueLength));
							break;
						case DeviceList.firstColor:
							obj = new PdfCosNumber(DeploymentList.PrintCondition(token, 0, valueLength));
							break;	
						case DeviceList.nameToken:
							byte[] tempBuffer = new byte[valueLength];
							Array.Copy(token, tempBuffer, valueLength);
							tempBuffer = (keywordList.QuoteContext(tempBuffer, (int)objectNumber, generation));
							if(tempBuffer != null)
							{
								obj = new PdfCosString(DeploymentList.SearchClient(tempBuffer, 0, tempBuffer.Length));
								(obj as PdfCosString).BinaryValue = tempBuffer;
							}
							else
							{
								// Unlike in arrays and in FindView, a string the handler returns
								// null for becomes an empty PdfCosString.
								obj = new PdfCosString();
							}
							break;
						case DeviceList.queryInstance:
							obj = new PdfCosBoolean(true); 
							break;
						case DeviceList.nextCategory:
							obj = new PdfCosBoolean(false); 
							break;
						case DeviceList.reasonList: 
							obj = PdfCosNull.TestFunction;
							break;
						case DeviceList.previousMessage:
							firstObject = (long)DeploymentList.PrintCondition(token, 0, valueLength);
							valueLength = firstColor.AddDatabase(token, out tokenType);
							if(valueLength < 0)
								return null;

							// When the token after the number closes the dictionary or starts the
							// next key, the number is stored as is. continue re-enters the inner
							// loop to process that token, and key/obj reset is skipped because the
							// number is already stored.
							bool keyFollows = tokenType == DeviceList.syncObject || tokenType == DeviceList.childId ||
								(tokenType == DeviceList.outputLength && valueLength == 2 && token[0] == 73 && token[1] == 68);

							if(keyFollows)
							{
								var keyName = PdfNames.GetMatchingName(DiskService.ShowVector(131) + key);
								dictionaryHash[keyName] = new PdfCosNumber(firstObject);
								arrayClosed = true;
								continue;
							}

							if(tokenType == DeviceList.previousMessage)
							{
								secondObject = (long)DeploymentList.PrintCondition(token, 0, valueLength);
								valueLength = firstColor.AddDatabase(token, out tokenType);
								if(valueLength < 0)
									return null;
								if(tokenType == DeviceList.generatorList)
								{
									obj = new PdfCosIndirectReference((int)firstObject, (int)secondObject);
									break;
								}
							}
							// A number followed by a second number, but not by generatorList, has
							// no valid reading, so the whole dictionary fails.
							return null;
						default:
							return null;
					}

					// key is always set at this point in the current code, since it is assigned
					// just before the value is parsed. The entry is stored under the matched name,
					// and both variables are cleared before the next pair.
					if(key != null)
					{
						var objName = PdfNames.GetMatchingName(DiskService.ShowVector(131) + key);
						dictionaryHash[objName] = obj;
					}
					key = null;
					obj = null;
				}
			}
		}
	}
}
