/*
 * Parses PDF object syntax from a PdfStream into Cos objects: FormContext hands back one typed
 * token at a time in a caller-supplied byte buffer, and the methods here build arrays,
 * dictionaries, names, numbers, strings, booleans, nulls and indirect references from those
 * tokens. RegisterView and Allocate call each other recursively for nested arrays and
 * dictionaries, passing down the enclosing object and generation numbers so string tokens can be
 * decrypted by the security handler. ClearStub reads a whole numbered object and, when raw data
 * follows the value, records its offset and can load it through SelectBitmap. RegisterView,
 * Allocate, RemoveProject and ClearStub return null as soon as the tokenizer reports a negative
 * count or an unexpected token.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MivaFen.Uwp
{
	internal class NetworkScope
	{
		/// <summary>
		/// Underlying stream, shared with the tokenizer; the raw reads in ClearStub and
		/// SelectBitmap continue from wherever tokenizing left its position.
		/// </summary>
		private MivaFen.Core.PdfStream versionID;
		/// <summary>
		/// Tokenizer over the same stream; each RemoveProject call overwrites the caller's buffer,
		/// so token bytes must be consumed or copied before the next call.
		/// </summary>
		private FormContext lastData;
		/// <summary>
		/// Handler that PublishReference calls go through for string tokens and loaded stream data,
		/// keyed by object and generation number.
		/// </summary>
		private MivaFen.Core.Security.PdfSecurityHandler colorInitialized;

		internal NetworkScope(MivaFen.Core.PdfStream versionID)
		{
			this.versionID = versionID;
			lastData = new FormContext(versionID);
			colorInitialized = new FileInfo();
		}

		internal MivaFen.Core.PdfStream CloseConnection
		{
			get { return versionID; }
		}

		internal FormContext HideRegistry
		{
			get { return lastData; }
		}

		/// <summary>
		/// Replacing the handler affects only strings and streams parsed after the assignment.
		/// </summary>
		internal MivaFen.Core.Security.PdfSecurityHandler RebuildActivity
		{
			get { return colorInitialized; }
			set { colorInitialized = value; }
		}

		/// <summary>
		/// Parses array items until the array-closing token and returns the filled array. The
		/// buffer is reused for every token; lastData and colorInitialized are the enclosing object
		/// and generation numbers used for string decryption. Nested arrays and dictionaries
		/// recurse, and a null from any nested parse aborts the whole array.
		/// </summary>
		internal MivaFen.Core.Cos.PdfCosArray RegisterView(byte[] versionID, long lastData, int colorInitialized)
		{
			// colorComponents counts numeric tokens held back (0 to 2) in colorBits and widthBits,
			// because two numbers may turn out to be the start of an indirect reference.
			int colorBits = 0;
			int widthBits = 0;
			int colorComponents = 0;

			PaneScope type;
			int count;
			MivaFen.Core.Cos.PdfCosArray array = new MivaFen.Core.Cos.PdfCosArray();

			while (true)
			{
				count = this.lastData.RemoveProject(versionID, out type);

				if (count < 0)
					return null;

				// Any token other than a number or the reference marker means the pending numbers
				// were plain values, so they are flushed in order before the token is handled.
				switch (type)
				{
					case PaneScope.versionID:
					case PaneScope.colorInitialized:
						break;

					default:
						if (colorComponents > 0)
							array.Add(new MivaFen.Core.Cos.PdfCosNumber(colorBits));

						if (colorComponents > 1)
							array.Add(new MivaFen.Core.Cos.PdfCosNumber(widthBits));

						colorComponents = 0;

						break;
				}

				// A third consecutive number means the oldest pending one cannot belong to a
				// reference. Trace for 1 2 3 R: 1 and 2 are held, 3 emits 1 and shifts 2 down,
				// then R yields a reference to object 2 generation 3.
				if (type == PaneScope.versionID && colorComponents == 2)
				{
					array.Add(new MivaFen.Core.Cos.PdfCosNumber(colorBits));
					colorBits = widthBits;
					colorComponents--;
				}

				switch (type)
				{
					case PaneScope.pathInstance:
					case PaneScope.firstOptions:
					case PaneScope.userDataAvailable:
					case PaneScope.handlerCollection:
					case PaneScope.linePosition:
					case PaneScope.childPropStore:
						return null;

					// The closing token passes through the flushing default above first, so
					// trailing numbers are added before the array is returned.
					case PaneScope.syncObjectInitialized:
						array.IncreaseAssistant = false;
						return array;

					case PaneScope.versionID:
						if (colorComponents == 0)
							colorBits = (int)WindowTree.RegisterView(versionID, 0, count);

						if (colorComponents == 1)
							widthBits = (int)WindowTree.RegisterView(versionID, 0, count);

						colorComponents++;

						break;

					// The reference marker is only valid with exactly two numbers pending; the
					// pair becomes the object and generation of the reference.
					case PaneScope.colorInitialized:
						if (colorComponents != 2)
							return null;

						array.Add(new MivaFen.Core.Cos.PdfCosIndirectReference(colorBits, widthBits));
						colorComponents = 0;

						break;

					case PaneScope.activeNode:
						MivaFen.Core.Cos.PdfCosArray array1 = RegisterView(versionID, lastData, colorInitialized);

						if (array1 == null)
							return null;

						array.Add(array1);

						break;

					case PaneScope.timerToken:
						MivaFen.Core.Cos.PdfCosDictionary dictionary = ExtractResource(versionID, lastData, colorInitialized);

						if (dictionary == null)
							return null;

						array.Add(dictionary);

						break;

					case PaneScope.nodeCollection:
						array.Add(MivaFen.Core.PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(versionID, 0, count)));
						break;

					case PaneScope.lastData:
						array.Add(new MivaFen.Core.Cos.PdfCosNumber(WindowTree.RegisterView(versionID, 0, count)));
						break;

					case PaneScope.idCount:
						// The token is copied out of the shared buffer before decryption; a null
						// result from the handler becomes an empty byte array, giving an empty
						// string.
						byte[] bytes = new byte[count];
						Array.Copy(versionID, bytes, count);

						bytes = this.colorInitialized.PublishReference(bytes, (int)lastData, colorInitialized);

						if (bytes == null)
							bytes = new byte[0];

						// The string keeps a text form built from the bytes plus the raw bytes in
						// BinaryValue.
						MivaFen.Core.Cos.PdfCosString str = new MivaFen.Core.Cos.PdfCosString(WindowTree.CloseConnection(bytes, 0, bytes.Length));

						str.BinaryValue = bytes;

						array.Add(str);

						break;

					case PaneScope.reasonHeader:
						array.Add(new MivaFen.Core.Cos.PdfCosBoolean(true));
						break;

					case PaneScope.currentData:
						array.Add(new MivaFen.Core.Cos.PdfCosBoolean(false));
						break;

					case PaneScope.childContainer:
						array.Add(MivaFen.Core.Cos.PdfCosNull.PrintDockingPane);
						break;

					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Wraps the key/value map that Allocate parses; object and generation numbers pass through
		/// unchanged.
		/// </summary>
		internal MivaFen.Core.Cos.PdfCosDictionary ExtractResource(byte[] versionID, long lastData, int colorInitialized)
		{
			return new MivaFen.Core.Cos.PdfCosDictionary(Allocate(versionID, lastData, colorInitialized));
		}

		/// <summary>
		/// Parses name/value pairs until the dictionary-closing token, or an ID keyword token, and
		/// returns the map; keys must be name tokens or the parse fails with null.
		/// </summary>
		internal Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> Allocate(byte[] versionID, long lastData, int colorInitialized)
		{
			PaneScope type;
			string name = null;
			MivaFen.Core.Cos.PdfCosObject data;
			int count;
			long colorBits, widthBits;
			bool read = true;

			Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> dictionary = new Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject>();

			while (true)
			{
				count = this.lastData.RemoveProject(versionID, out type);

				if (count < 0)
					return null;

				// read lets the inner loop reprocess a token already fetched as lookahead, instead
				// of fetching a new one.
				read = true;

				while (read)
				{
					read = false;

					if (type == PaneScope.handlerCollection)
						return dictionary;

					if (type == PaneScope.childUri && count == 2 && versionID[0] == 'I' && versionID[1] == 'D')
						return dictionary;

					if (type != PaneScope.nodeCollection)
						return null;

					name = Encoding.UTF8.GetString(versionID, 0, count);

					count = this.lastData.RemoveProject(versionID, out type);

					if (count < 0)
						return null;

					switch (type)
					{
						case PaneScope.activeNode:
							data = RegisterView(versionID, lastData, colorInitialized);

							if (data == null)
								return null;

							break;

						case PaneScope.timerToken:
							data = ExtractResource(versionID, lastData, colorInitialized);

							if (data == null)
								return null;

							break;

						case PaneScope.nodeCollection:
							data = MivaFen.Core.PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(versionID, 0, count));

							break;

						case PaneScope.lastData:
							data = new MivaFen.Core.Cos.PdfCosNumber(WindowTree.RegisterView(versionID, 0, count));
							break;

						case PaneScope.idCount:
							byte[] bytes = new byte[count];
							Array.Copy(versionID, bytes, count);

							bytes = this.colorInitialized.PublishReference(bytes, (int)lastData, colorInitialized);

							if (bytes != null)
							{
								data = new MivaFen.Core.Cos.PdfCosString(WindowTree.CloseConnection(bytes, 0, bytes.Length));

								(data as MivaFen.Core.Cos.PdfCosString).BinaryValue = bytes;
							}

							else
								data = new MivaFen.Core.Cos.PdfCosString();

							break;

						case PaneScope.reasonHeader:
							data = new MivaFen.Core.Cos.PdfCosBoolean(true);
							break;

						case PaneScope.currentData:
							data = new MivaFen.Core.Cos.PdfCosBoolean(false);
							break;

						case PaneScope.childContainer:
							data = MivaFen.Core.Cos.PdfCosNull.PrintDockingPane;
							break;

						// A number value needs one token of lookahead to decide between a plain
						// number and an n g R reference.
						case PaneScope.versionID:
							colorBits = (long)WindowTree.RegisterView(versionID, 0, count);

							count = this.lastData.RemoveProject(versionID, out type);

							if (count < 0)
								return null;

							// If the lookahead is a key or an end token, the number is stored
							// under the current name and the loop runs again on that lookahead
							// token without reading another one.
							if (type == PaneScope.handlerCollection || type == PaneScope.nodeCollection ||
								(type == PaneScope.childUri && count == 2 && versionID[0] == 'I' && versionID[1] == 'D'))
							{
								MivaFen.Core.Cos.PdfCosName key = MivaFen.Core.PdfNames.GetMatchingName("/" + name);

								dictionary[key] = new MivaFen.Core.Cos.PdfCosNumber(colorBits);

								read = true;

								continue;
							}

							// Two numbers must be followed by the reference marker; any other
							// third token makes the whole dictionary fail.
							if (type == PaneScope.versionID)
							{
								widthBits = (long)WindowTree.RegisterView(versionID, 0, count);

								count = this.lastData.RemoveProject(versionID, out type);

								if (count < 0)
									return null;

								if (type == PaneScope.colorInitialized)
								{
									data = new MivaFen.Core.Cos.PdfCosIndirectReference((int)colorBits, (int)widthBits);
									break;
								}
							}

							return null;

						default:
							return null;
					}

					// Assigning through the indexer means a repeated key keeps only its last
					// value.
					if (name != null)
					{
						MivaFen.Core.Cos.PdfCosName key = MivaFen.Core.PdfNames.GetMatchingName("/" + name);
						dictionary[key] = data;
					}

					name = null;
					data = null;
				}
			}
		}

		/// <summary>
		/// Parses one value whose object number is given in lastData. Nested arrays and
		/// dictionaries are parsed with object and generation 0, then wrapped in containers
		/// carrying lastData. Strings are not passed through the security handler here, and number
		/// pairs are not combined into references.
		/// </summary>
		internal MivaFen.Core.Cos.PdfCosObject RemoveProject(byte[] versionID, int lastData)
		{
			PaneScope type;
			MivaFen.Core.Cos.PdfCosObject data = null;

			int count = this.lastData.RemoveProject(versionID, out type);

			if (count < 0)
				return null;

			switch (type)
			{
				case PaneScope.activeNode:
					data = RegisterView(versionID, 0, 0);

					if (data == null)
						return null;

					data = (data as MivaFen.Core.Cos.PdfCosArray).AllocateReference();

					(data as MivaFen.Core.Cos.PdfCosArrayContainer).EnableProject = lastData;
					(data as MivaFen.Core.Cos.PdfCosArrayContainer).OriginalObjectNumber = lastData;

					break;

				case PaneScope.nodeCollection:
					data = MivaFen.Core.PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(versionID, 0, count));
					break;

				case PaneScope.timerToken:
					Dictionary<Core.Cos.PdfCosName, Core.Cos.PdfCosObject> dict = Allocate(versionID, 0, 0);

					if (dict == null)
						return null;

					data = new MivaFen.Core.Cos.PdfCosDictionaryContainer(dict);

					(data as MivaFen.Core.Cos.PdfCosDictionaryContainer).EnableProject = lastData;
					(data as MivaFen.Core.Cos.PdfCosDictionaryContainer).OriginalObjectNumber = lastData;

					break;

				case PaneScope.idCount:
					byte[] bytes = new byte[count];
					Buffer.BlockCopy(versionID, 0, bytes, 0, count);

					// Text is built from the buffer directly; only BinaryValue uses the copy,
					// which survives later tokenizing.
					data = new MivaFen.Core.Cos.PdfCosString(WindowTree.CloseConnection(versionID, 0, count));
					(data as MivaFen.Core.Cos.PdfCosString).BinaryValue = bytes;

					break;

				case PaneScope.versionID:
					data = new Core.Cos.PdfCosNumber(WindowTree.RegisterView(versionID, 0, count));
					break;

				case PaneScope.lastData:
					data = new Core.Cos.PdfCosNumber(WindowTree.RegisterView(versionID, 0, count));
					break;

				case PaneScope.reasonHeader:
					data = new Core.Cos.PdfCosBoolean(true);
					break;

				case PaneScope.currentData:
					data = new Core.Cos.PdfCosBoolean(false);
					break;

				case PaneScope.childContainer:
					data = new MivaFen.Core.Cos.PdfCosNull();
					break;

				default:
					return null;
			}

			return data;
		}

		/// <summary>
		/// Reads a complete numbered object: object number, generation, a header keyword, the
		/// value, and a trailing token. lastData controls whether stream data is loaded, and
		/// colorInitialized set to "number" restricts the value to numeric tokens. Dictionaries and
		/// arrays come back as containers stamped with the object and generation numbers.
		/// </summary>
		internal MivaFen.Core.Cos.PdfCosObject ClearStub(byte[] versionID, bool lastData = true, string colorInitialized = "")
		{
			MivaFen.Core.Cos.PdfCosObject data = null;
			long objectNumber = 0;
			int generationNumber = 0;
			long lengthOffset = 0;
			PaneScope type;
			int count;
			MivaFen.Core.PdfBlockStream blockStream = null;

			count = this.lastData.RemoveProject(versionID, out type);

			if (count < 0)
				return null;

			if (type != PaneScope.versionID)
				return null;

			// objectNumber is a long but only ever receives an int-cast value.
			objectNumber = (int)WindowTree.RegisterView(versionID, 0, count);

			count = this.lastData.RemoveProject(versionID, out type);

			if (count < 0)
				return null;

			if (type != PaneScope.versionID)
				return null;

			generationNumber = (int)WindowTree.RegisterView(versionID, 0, count);

			count = this.lastData.RemoveProject(versionID, out type);

			if (count < 0)
				return null;

			if (type != PaneScope.firstOptions)
				return null;

			count = this.lastData.RemoveProject(versionID, out type);

			if (count < 0)
				return null;

			// bsave is set when the value's parsing already consumed the trailing token, so it
			// must not be read again.
			bool bsave = false;

			if (colorInitialized == "number" && type != PaneScope.lastData && type != PaneScope.versionID)
				return null;

			switch (type)
			{
				case PaneScope.activeNode:
					data = RegisterView(versionID, objectNumber, generationNumber);

					if (data == null)
						return null;

					break;

				case PaneScope.timerToken:
					data = ExtractResource(versionID, objectNumber, generationNumber);
					if (data == null)
						return null;

					break;

				case PaneScope.nodeCollection:
					data = MivaFen.Core.PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(versionID, 0, count));
					break;

				case PaneScope.lastData:
					data = new MivaFen.Core.Cos.PdfCosNumber(WindowTree.RegisterView(versionID, 0, count));
					break;

				case PaneScope.idCount:
					byte[] bytes = new byte[count];
					Array.Copy(versionID, bytes, count);
					bytes = this.colorInitialized.PublishReference(bytes, (int)objectNumber, generationNumber);

					if (bytes != null)
					{
						data = new MivaFen.Core.Cos.PdfCosString(WindowTree.CloseConnection(bytes, 0, bytes.Length));
						(data as Core.Cos.PdfCosString).BinaryValue = bytes;
					}

					else
						data = Core.Cos.PdfCosNull.PrintDockingPane;

					break;

				case PaneScope.reasonHeader:
					data = new MivaFen.Core.Cos.PdfCosBoolean(true);
					break;

				case PaneScope.currentData:
					data = new Core.Cos.PdfCosBoolean(false);
					break;

				case PaneScope.childContainer:
					data = Core.Cos.PdfCosNull.PrintDockingPane;
					break;

				case PaneScope.versionID:
					int refObjNumber = (int)WindowTree.RegisterView(versionID, 0, count);

					count = this.lastData.RemoveProject(versionID, out type);

					if (count < 0)
						return null;

					// The token after a lone number is the trailing token itself, so the number is
					// the value and that token is kept for the checks below.
					if (type == PaneScope.variable || type == PaneScope.userDataAvailable)
					{
						data = new Core.Cos.PdfCosNumber(refObjNumber);
						bsave = true;
						break;
					}

					if (type == PaneScope.versionID)
					{
						int refGenNumber = (int)WindowTree.RegisterView(versionID, 0, count);

						count = this.lastData.RemoveProject(versionID, out type);

						if (count < 0)
							return null;

						if (type == PaneScope.colorInitialized)
						{
							data = new Core.Cos.PdfCosIndirectReference(refObjNumber, refGenNumber);
							break;
						}
					}

					return null;

				// A trailing token right after the header means the object has no value; it
				// becomes the shared null object.
				case PaneScope.userDataAvailable:
					data = Core.Cos.PdfCosNull.PrintDockingPane;
					bsave = true;
					break;

				default:
					return null;
			}

			if (bsave == false)
			{
				count = this.lastData.RemoveProject(versionID, out type);

				if (count < 0)
					return null;
			}


			// Raw data follows this token: spaces are skipped, the next byte is consumed, and if
			// it is CR, a following LF is also consumed, so the position marks the start of the
			// data.
			if (type == PaneScope.variable)
			{
				int nbyte = this.versionID.ReadByte();

				while (nbyte == ' ')
				{
					nbyte = this.versionID.ReadByte();
				}

				if (nbyte == '\r')
				{
					nbyte = this.versionID.Peek();

					if (nbyte == '\n')
						nbyte = this.versionID.ReadByte();
				}

				lengthOffset = this.versionID.Position;

				// The value before raw data is treated as a dictionary here.
				MivaFen.Core.Cos.PdfCosDictionary dictionary = (data as Core.Cos.PdfCosDictionary);

				// -1 means no usable integer Length.
				int length = dictionary.HideIcon("/Length", -1);

				if (length < 0)
				{
					string type1 = dictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.Type, "");
					string filtergname = dictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.Filter, "");

					// Without a Length, an unfiltered /XRef stream's size is derived as Size times
					// the sum of W. Example: W [1 2 1] and Size 5 give 4 × 5 = 20 bytes. If W is
					// missing, length stays -1.
					if (type1 == "/XRef")
					{

						if (filtergname == "")
						{
							int size = dictionary.HideIcon(MivaFen.Core.PdfNames.Size, 0);
							MivaFen.Core.Cos.PdfCosArray w = dictionary[MivaFen.Core.PdfNames.W] as Core.Cos.PdfCosArray;

							if (w != null)
							{
								int[] li = w.UncheckOptions();

								length = 0;

								for (int i = 0; i < li.Length; i++)
									length += li[i];

								length *= size;
							}
						}
					}

				}

				// Data is loaded only when a length is known and loading was requested; otherwise
				// blockStream stays null and only the offset is kept.
				if (length >= 0 & lastData)
					blockStream = SelectBitmap(length, (int)objectNumber, generationNumber, this.colorInitialized, versionID);
			}

			else if (type == PaneScope.userDataAvailable)
				lengthOffset = 0;

			else
				lengthOffset = 0;


			if (data.Type == Core.Cos.PdfCosObjectType.Dictionary)
			{
				MivaFen.Core.Cos.PdfCosDictionaryContainer dictionaryContainer = null;

				// A positive offset means raw data was found, so a stream container is built with
				// the loaded data, its start offset, and TestDevice marking that the data was not
				// loaded.
				if (lengthOffset > 0)
				{
					dictionaryContainer = (data as Core.Cos.PdfCosDictionary).GenerateClient();

					(dictionaryContainer as Core.Cos.PdfCosStream).InternalStream = blockStream;
					(dictionaryContainer as Core.Cos.PdfCosStream).ExtractPath = lengthOffset;
					(dictionaryContainer as Core.Cos.PdfCosStream).TestDevice = !lastData;
				}
				else
					dictionaryContainer = (data as Core.Cos.PdfCosDictionary).ResolveTeltanex();

				dictionaryContainer.EnableProject = (int)objectNumber;
				dictionaryContainer.OriginalObjectNumber = (int)objectNumber;
				dictionaryContainer.SequenceNumber = generationNumber;

				data = dictionaryContainer;
			}

			// Arrays get the same numbering; other value types are returned without object
			// numbers.
			if (data.Type == MivaFen.Core.Cos.PdfCosObjectType.Array)
			{
				MivaFen.Core.Cos.PdfCosArrayContainer array = (data as Core.Cos.PdfCosArray).AllocateReference();
				array.EnableProject = (int)objectNumber;
				array.OriginalObjectNumber = (int)objectNumber;
				array.SequenceNumber = generationNumber;

				data = array;
			}

			return data;
		}

		/// <summary>
		/// Copies versionID bytes from the stream into a new block stream, using currentData as the
		/// chunk buffer, then passes it through the handler with object number lastData and
		/// generation colorInitialized.
		/// </summary>
		internal MivaFen.Core.PdfBlockStream SelectBitmap(int versionID, int lastData, int colorInitialized, MivaFen.Core.Security.PdfSecurityHandler reasonHeader, byte[] currentData)
		{
			int readcount = 0, count = 0;

			MivaFen.Core.PdfBlockStream rstream = new Core.PdfBlockStream();

			do
			{
				// Each pass reads the smaller of the buffer size and the remaining count. Example:
				// 10000 bytes with a 4096-byte buffer reads 4096, 4096, then 1808.
				readcount = currentData.Length < versionID ? currentData.Length : versionID;
				count = this.versionID.Read(currentData, 0, readcount);

				rstream.Write(currentData, 0, count);

				// A short read ends the loop early, so the result can be shorter than requested; a
				// zero length performs one empty read and stops.
				versionID -= count;

			} while (versionID > 0 && readcount == count);

			// The stream is rewound so the handler reads it from the start.
			rstream.Position = 0;

			// The as cast gives null if the handler returns a stream that is not a PdfBlockStream.
			rstream = reasonHeader.PublishReference(rstream, (int)lastData, (int)colorInitialized) as Core.PdfBlockStream;

			return rstream;
		}
	}
}
