/*
 * Turns PDF object syntax into Cos objects by pulling tokens from a PdfTokenizer built over a
 * PdfStream. The tokens become arrays, dictionaries, names, numbers, strings, booleans, nulls and
 * indirect references. CreateDirectObject parses a whole "N G obj" body and passes bracketed parts
 * to CreateArrayWithInnerObjects and CreateDictionaryAsDictionary, which recurse into each other
 * for nested containers; when a stream keyword follows a dictionary, CreateStreamFromData copies
 * the raw bytes. Every method shares one caller-supplied byte buffer: each ReadToken call
 * overwrites it with the current token's text and returns that token's length. Strings and stream
 * data go through the current SecurityToken, keyed by object and generation number, and a failed
 * read or a token the grammar does not allow makes a method return null, which its callers pass
 * upward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
	internal class RegistryConverter
	{
		#region Private Members

		/// <summary>
		/// Raw byte source; besides feeding the tokenizer, it is read directly for the bytes that
		/// follow a stream keyword.
		/// </summary>
		private PdfStream internalStream;
		/// <summary>
		/// Shared by every parse method, so each recursive call continues from the token where the
		/// previous one stopped.
		/// </summary>
		private PdfTokenizer xPdfTokenizer;
		/// <summary>
		/// Decrypts string and stream bytes; it starts as PdfDefaultSecurityHandler and can be
		/// replaced through SecurityToken.
		/// </summary>
		private PdfSecurityHandler pdfSecurityHandler;

		#endregion

		#region Non-Public Constructors

		/// <summary>
		/// Builds the tokenizer over the same stream it keeps, so token reads and the raw reads in
		/// CreateDirectObject work on one source.
		/// </summary>
		internal RegistryConverter(PdfStream dataStream)
		{
			this.internalStream = dataStream;
			this.xPdfTokenizer = new PdfTokenizer(dataStream);
			this.pdfSecurityHandler = new PdfDefaultSecurityHandler();
		}

		#endregion

		#region Internal Properties

		internal PdfStream Stream
		{
			get
			{
				return this.internalStream;
			}
		}

		internal PdfTokenizer Tokenizer
		{
			get
			{
				return this.xPdfTokenizer;
			}
		}

		/// <summary>
		/// The handler is read at each decryption rather than captured once, so replacing it
		/// affects every string and stream parsed afterwards.
		/// </summary>
		internal PdfSecurityHandler SecurityToken
		{
			get
			{
				return this.pdfSecurityHandler;
			}
			set
			{
				this.pdfSecurityHandler = value;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Called after an ArrayStart token has been consumed; reads tokens until the matching
		/// ArrayEnd and returns the array, or null on a failed read, a nested failure, a misplaced
		/// R or an unsupported token. Integers are held back in objectNumber and generationNumber,
		/// with convertCount counting them, until the next token shows whether they form "N G R".
		/// bodyOffset and readSize are only passed on to nested calls and to Decrypt;
		/// CreateDirectObject supplies object and generation numbers, CreateObject supplies 0 and
		/// 0.
		/// </summary>
		internal PdfCosArray CreateArrayWithInnerObjects(byte[] data, long bodyOffset, int readSize)
		{
			PdfTokenizerTokenType tok;
			int objectNumber = 0;
			int generationNumber = 0;
			int convertCount = 0;
			int bytesRead;

			PdfCosArray array = new PdfCosArray();

			while (true)
			{
				bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

				if (bytesRead < 0)
				{
					return null;
				}

				// Any token other than an integer or R means the held integers were plain numbers,
				// so they are flushed in order before that token is handled; this also flushes
				// trailing integers before ArrayEnd.
				switch (tok)
				{
					case PdfTokenizerTokenType.Integer:
						break;

					case PdfTokenizerTokenType.Reference:
						break;

					default:
						if (convertCount > 0)
						{
							array.Add(new PdfCosNumber((double)objectNumber));
						}

						if (convertCount > 1)
						{
							array.Add(new PdfCosNumber((double)generationNumber));
						}

						convertCount = 0;
						break;
				}


				// A third integer in a row means the oldest can no longer start a reference, so it
				// is emitted and the window shifts. Trace [1 2 3 0 R]: 1 and 2 are held; 3 emits 1
				// and holds 2, 3; 0 emits 2 and holds 3, 0; R adds the reference 3 0.
				if (tok == PdfTokenizerTokenType.Integer && convertCount == 2)
				{
					//special case when we try to read obj1 obj2 0 R
					array.Add(new PdfCosNumber((double)objectNumber));
					objectNumber = generationNumber;
					convertCount--;
				}

				switch (tok)
				{
					case PdfTokenizerTokenType.ArrayStart:
						// The recursive call consumes tokens through the nested ArrayEnd, so this
						// loop resumes just after it.
						PdfCosArray childArray = CreateArrayWithInnerObjects(data, bodyOffset, readSize);

						if (childArray == null)
						{
							return null;
						}

						array.Add(childArray);
						break;

					case PdfTokenizerTokenType.DictionaryStart:
						PdfCosDictionary dictionary = this.CreateDictionaryWithInnerObjects(data, bodyOffset, readSize);

						if (dictionary == null)
						{
							return null;
						}

						array.Add(dictionary);
						break;

					case PdfTokenizerTokenType.Name:
						// Token text is taken from the start of the buffer and prefixed with
						// StringTable.Get(131) before the lookup.
						array.Add(PdfNames.GetMatchingName(StringTable.Get(131) + Encoding.UTF8.GetString(data, 0, bytesRead)));
						break;

					case PdfTokenizerTokenType.Integer:
						// Values are truncated to int when held, so an integer that is later
						// flushed becomes a whole-valued number.
						if (convertCount == 0)
						{
							objectNumber = (int)BitHandler.ReadFloat(data, 0, bytesRead);
						}

						if (convertCount == 1)
						{
							generationNumber = (int)BitHandler.ReadFloat(data, 0, bytesRead);
						}

						convertCount++;
						break;

					case PdfTokenizerTokenType.Reference:
						// R is only accepted right after exactly two held integers; anywhere else
						// the whole array fails.
						if (convertCount != 2)
						{
							return null;
						}

						array.Add(new PdfCosIndirectReference(objectNumber, generationNumber));
						convertCount = 0;
						break;

					case PdfTokenizerTokenType.Real:
						array.Add(new PdfCosNumber(BitHandler.ReadFloat(data, 0, bytesRead)));
						break;

					case PdfTokenizerTokenType.String:
						// The token is copied before decryption; a null from Decrypt becomes an
						// empty byte array, and BinaryValue keeps the decrypted bytes next to the
						// decoded text.
						byte[] toksData = new byte[bytesRead];
						Array.Copy(data, toksData, bytesRead);
						toksData = this.SecurityToken.Decrypt(toksData, (int)bodyOffset, readSize);

						if (toksData == null)
						{
							toksData = new byte[0];
						}
						
						PdfCosString str = new PdfCosString(BitHandler.ReadUnicode(toksData, 0, toksData.Length));
						str.BinaryValue = toksData;
						array.Add(str);
						break;

					case PdfTokenizerTokenType.True:
						array.Add(new PdfCosBoolean(true));
						break;

					case PdfTokenizerTokenType.False:
						array.Add(new PdfCosBoolean(false));
						break;

					case PdfTokenizerTokenType.ArrayEnd:
						// A freshly parsed array is marked as unmodified before it is returned.
						array.IsModified = false;
						return array;

					case PdfTokenizerTokenType.Null:
						array.Add(PdfCosNull.Instance);
						break;

					default:
						return null;
				}
				
			}
		}

		/// <summary>
		/// Wraps the key/value map from CreateDictionaryAsDictionary; the caller must already have
		/// consumed the DictionaryStart token.
		/// </summary>
		internal PdfCosDictionary CreateDictionaryWithInnerObjects(byte[] data, long bodyOffset, int readSize)
		{

			Dictionary<PdfCosName, PdfCosObject> inner = this.CreateDictionaryAsDictionary(data, bodyOffset, readSize);

			if (inner == null)
			{
				return null;
			}

			return new PdfCosDictionary(inner);
		}

		/// <summary>
		/// Reads key/value pairs after a DictionaryStart until DictionaryEnd, returning the map or
		/// null. The key text is kept without the StringTable.Get(131) prefix and prefixed only at
		/// lookup; a repeated key overwrites the earlier value. An integer value needs one token of
		/// lookahead to tell a number from "N G R".
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> CreateDictionaryAsDictionary(byte[] data, long bodyOffset, int readSize)
		{
			PdfTokenizerTokenType tok;
			string name = null;
			PdfCosObject obj;
			int bytesRead;
			long obj1;
			long obj2;
			bool read = true;

			Dictionary<PdfCosName, PdfCosObject> dictionary = new Dictionary<PdfCosName, PdfCosObject>();

			while (true)
			{
				bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

				if (bytesRead < 0)
				{
					return null;
				}

				read = true;

				// read is set back to true only when a lookahead token is already waiting in the
				// buffer; continue then reruns this loop on that token instead of fetching a new
				// one.
				while (read)
				{
					read = false;

					if (tok == PdfTokenizerTokenType.DictionaryEnd)
					{
						return dictionary;
					}

					// A two-byte ID keyword also ends the dictionary, as inline image parameters
					// in a PDF content stream end with ID.
					if (tok == PdfTokenizerTokenType.Keyword && bytesRead == 2 && data[0] == 'I' && data[1] == 'D')
					{
						return dictionary;
					}

					// Every entry must begin with a name key; any other token fails the whole
					// dictionary.
					if (tok != PdfTokenizerTokenType.Name)
					{
						return null;
					}

					name = Encoding.UTF8.GetString(data, 0, bytesRead);
					bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

					if (bytesRead < 0)
					{
						return null;
					}

					switch (tok)
					{
						case PdfTokenizerTokenType.ArrayStart:
							obj = this.CreateArrayWithInnerObjects(data, bodyOffset, readSize);

							if (obj == null)
							{
								return null;
							}

							break;

						case PdfTokenizerTokenType.DictionaryStart:
							obj = this.CreateDictionaryWithInnerObjects(data, bodyOffset, readSize);

							if (obj == null)
							{
								return null;
							}

							break;

						case PdfTokenizerTokenType.Name:
							obj = PdfNames.GetMatchingName(StringTable.Get(131) + Encoding.UTF8.GetString(data, 0, bytesRead));
							break;

						case PdfTokenizerTokenType.Real:
							obj = new PdfCosNumber(BitHandler.ReadFloat(data, 0, bytesRead));
							break;

						case PdfTokenizerTokenType.String:
							byte[] toksData = new byte[bytesRead];
							Array.Copy(data, toksData, bytesRead);
							// Unlike arrays, a null from Decrypt here gives a PdfCosString built
							// without arguments.
							toksData = this.SecurityToken.Decrypt(toksData, (int)bodyOffset, readSize);

							if (toksData != null)
							{
								obj = new PdfCosString(BitHandler.ReadUnicode(toksData, 0, toksData.Length));
								(obj as PdfCosString).BinaryValue = toksData;
							}
							else
							{
								obj = new PdfCosString();
							}

							break;

						case PdfTokenizerTokenType.True:
							obj = new PdfCosBoolean(true);
							break;

						case PdfTokenizerTokenType.False:
							obj = new PdfCosBoolean(false);
							break;

						case PdfTokenizerTokenType.Null:
							obj = PdfCosNull.Instance;
							break;

						case PdfTokenizerTokenType.Integer:
							// If DictionaryEnd, ID or a Name follows, the integer was a plain
							// number and is stored at once; continue then treats that token as the
							// end or the next key. Example: "/Size 5 /Root 1 0 R" stores Size 5,
							// then reads /Root as the next key.
							obj1 = (long)BitHandler.ReadFloat(data, 0, bytesRead);
							bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

							if (bytesRead < 0)
							{
								return null;
							}

							switch (tok)
							{
								case PdfTokenizerTokenType.DictionaryEnd:
									read = true;

									PdfCosName pdfDictionaryKeyCosName = PdfNames.GetMatchingName(StringTable.Get(131) + name);
									dictionary[pdfDictionaryKeyCosName] = new PdfCosNumber((double)obj1);
									continue;

								case PdfTokenizerTokenType.Keyword:
									if (bytesRead == 2 && data[0] == 'I' && data[1] == 'D')
									{
										read = true;

										pdfDictionaryKeyCosName = PdfNames.GetMatchingName(StringTable.Get(131) + name);
										dictionary[pdfDictionaryKeyCosName] = new PdfCosNumber((double)obj1);
										continue;
									}
									else
									{
										return null;
									}

								case PdfTokenizerTokenType.Name:
								
									read = true;

									pdfDictionaryKeyCosName = PdfNames.GetMatchingName(StringTable.Get(131) + name);
									dictionary[pdfDictionaryKeyCosName] = new PdfCosNumber((double)obj1);
									continue;
									
								default:
									break;
							}

							// Two integers in a row must be followed by R; "/K 1 2 /L" fails
							// instead of storing two numbers.
							if (tok == PdfTokenizerTokenType.Integer)
							{
								obj2 = (long)BitHandler.ReadFloat(data, 0, bytesRead);

								bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

								if (bytesRead < 0)
								{
									return null;
								}

								if (tok == PdfTokenizerTokenType.Reference)
								{
									obj = new PdfCosIndirectReference((int)obj1, (int)obj2);
								}
								else
								{
									return null;
								}

							}
							else
							{
								return null;
							}

							break;

						default:
							return null;
					}

					if (name != null)
					{
						PdfCosName cosName = PdfNames.GetMatchingName(StringTable.Get(131) + name);
						dictionary[cosName] = obj;
					}

					name = null;
					obj = null;
				}
			}
		}

		/// <summary>
		/// Parses one value starting at the next token, with no "N G obj" header, for the given
		/// objectNumber. Arrays and dictionaries become containers carrying objectNumber as both
		/// ObjectNumber and OriginalObjectNumber, and strings inside them are decrypted with 0 and
		/// 0. Integers become plain numbers, so no reference is formed at the top level, and a
		/// top-level string is built from the raw token bytes without calling Decrypt.
		/// </summary>
		internal PdfCosObject CreateObject(byte[] data, int objectNumber)
		{
			PdfTokenizerTokenType tok;
			PdfCosObject obj = null;
			int bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

			if (bytesRead < 0)
			{
				return null;
			}

			switch (tok)
			{
				case PdfTokenizerTokenType.ArrayStart:
					obj = this.CreateArrayWithInnerObjects(data, 0, 0);

					if (obj == null)
					{
						return null;
					}

					obj = (obj as PdfCosArray).ToContainer();
					(obj as PdfCosArrayContainer).ObjectNumber = objectNumber;
					(obj as PdfCosArrayContainer).OriginalObjectNumber = objectNumber;
					break;

				case PdfTokenizerTokenType.DictionaryStart:
					Dictionary<PdfCosName, PdfCosObject> dictionary = this.CreateDictionaryAsDictionary(data, 0, 0);

					if (dictionary == null)
					{
						return null;
					}

					obj = new PdfCosDictionaryContainer(dictionary);
					(obj as PdfCosDictionaryContainer).ObjectNumber = objectNumber;
					(obj as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
					break;

				case PdfTokenizerTokenType.Name:
					obj = PdfNames.GetMatchingName(StringTable.Get(131) + Encoding.UTF8.GetString(data, 0, bytesRead));
					break;

				case PdfTokenizerTokenType.Integer:
				case PdfTokenizerTokenType.Real:
					obj = new PdfCosNumber(BitHandler.ReadFloat(data, 0, bytesRead));
					break;

				case PdfTokenizerTokenType.String:
					byte[] toksData = new byte[bytesRead];
					// BinaryValue gets its own copy of the token bytes rather than sharing the
					// caller's buffer.
					System.Buffer.BlockCopy(data, 0, toksData, 0, bytesRead);
					obj = new PdfCosString(BitHandler.ReadUnicode(data, 0, bytesRead));
					(obj as PdfCosString).BinaryValue = toksData;
					break;

				case PdfTokenizerTokenType.True:
					obj = new PdfCosBoolean(true);
					break;

				case PdfTokenizerTokenType.False:
					obj = new PdfCosBoolean(false);
					break;

				case PdfTokenizerTokenType.Null:
					obj = new PdfCosNull();
					break;

				default:
					return null;

			}

			return obj;

		}

		// parse objects 1 by 1 from stream
		internal PdfCosObject CreateDirectObject(byte[] data, bool create_stream = true, string signature_marker = "")
		{

			// Expects "N G obj" followed by one value and returns that value; dictionaries and
			// arrays become containers numbered with N and G, and a dictionary followed by stream
			// becomes a PdfCosStream. N and G (obj1, obj2) are passed to Decrypt for strings and
			// stream data. With create_stream false, the stream offset is recorded but the bytes
			// are not read.
			PdfCosObject obj = null;
			long obj1 = 0;
			int obj2 = 0;
			long streamPos = 0;

			PdfTokenizerTokenType tok;
			int bytesRead;
			PdfBlockStream pdfStream = null;

			bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

			if (bytesRead < 0)
			{
				return null;
			}

			if (tok != PdfTokenizerTokenType.Integer)
			{
				return null;
			}

			// read object number
			obj1 = (int)BitHandler.ReadFloat(data, 0, bytesRead);

			bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

			if (bytesRead < 0)
			{
				return null;
			}

			if (tok != PdfTokenizerTokenType.Integer)
			{
				return null;
			}

			// read obj version
			obj2 = (int)BitHandler.ReadFloat(data, 0, bytesRead);

			bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

			if (bytesRead < 0)
			{
				return null;
			}

			if (tok != PdfTokenizerTokenType.ObjectStart)
			{
				return null;
			}


			bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

			if (bytesRead < 0)
			{
				return null;
			}

			// skipMarker is set when the token after the value has already been read, by integer
			// lookahead or an empty body, so it is not read again below.
			bool skipMarker = false;

			// When signature_marker equals StringTable.Get(504718), only a body that starts with a
			// number token is accepted.
			if (signature_marker == StringTable.Get(504718) && (tok != PdfTokenizerTokenType.Real && tok != PdfTokenizerTokenType.Integer))
			{
				return null;
			}

			switch (tok)
			{
				case PdfTokenizerTokenType.ArrayStart:
					obj = this.CreateArrayWithInnerObjects(data, obj1, obj2);

					if (obj == null)
					{
						return null;
					}

					break;

				case PdfTokenizerTokenType.DictionaryStart:
					obj = this.CreateDictionaryWithInnerObjects(data, obj1, obj2);

					if (obj == null)
					{
						return null;
					}

					break;

				case PdfTokenizerTokenType.Name:
					obj = PdfNames.GetMatchingName(StringTable.Get(131) + Encoding.UTF8.GetString(data, 0, bytesRead));
					break;

				case PdfTokenizerTokenType.Real:
					obj = new PdfCosNumber(BitHandler.ReadFloat(data, 0, bytesRead));
					break;

				case PdfTokenizerTokenType.String:
					byte[] toksData = new byte[bytesRead];
					System.Array.Copy(data, toksData, bytesRead);
					// A null from Decrypt gives a null value here instead of a string.
					toksData = this.SecurityToken.Decrypt(toksData, (int)obj1, obj2);

					if (toksData != null)
					{
						obj = new PdfCosString(BitHandler.ReadUnicode(toksData, 0, toksData.Length));
						(obj as PdfCosString).BinaryValue = toksData;
					}
					else
					{
						obj = PdfCosNull.Instance;
					}

					break;

				case PdfTokenizerTokenType.True:
					obj = new PdfCosBoolean(true);
					break;

				case PdfTokenizerTokenType.False:
					obj = new PdfCosBoolean(false);
					break;

				case PdfTokenizerTokenType.Null:
					obj = PdfCosNull.Instance;
					break;

				// If stream or endobj follows, the integer is the whole value and the lookahead
				// token serves as the end marker; otherwise it must be "G R".
				case PdfTokenizerTokenType.Integer:
					int number = (int)BitHandler.ReadFloat(data, 0, bytesRead);

					bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

					if (bytesRead < 0)
					{
						return null;
					}

					if (tok == PdfTokenizerTokenType.StreamStart || tok == PdfTokenizerTokenType.ObjectEnd)
					{
						obj = new PdfCosNumber((double)number);
						skipMarker = true;
						break;
					}

					if (tok != PdfTokenizerTokenType.Integer)
					{
						return null;
					}

					int generation = (int)BitHandler.ReadFloat(data, 0, bytesRead);

					bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

					if (bytesRead < 0)
					{
						return null;
					}

					if (tok != PdfTokenizerTokenType.Reference)
					{
						return null;
					}

					obj = new PdfCosIndirectReference(number, generation);
					break;

				// An empty body, "N G obj endobj", yields the null object.
				case PdfTokenizerTokenType.ObjectEnd:
					obj = PdfCosNull.Instance;
					skipMarker = true;
					break;

				default:
					return null;

			}

			// The token read here is expected to be endobj or stream; only stream changes what
			// happens next.
			if (!skipMarker)
			{
				bytesRead = this.xPdfTokenizer.ReadToken(data, out tok);

				if (bytesRead < 0)
				{
					return null;
				}
			}

			// The bytes after the stream keyword are read from internalStream directly: spaces are
			// skipped, and a CR is consumed together with an LF right after it, then streamPos
			// records the position that follows.
			if (tok == PdfTokenizerTokenType.StreamStart)
			{
				//stream
				int dataByte = this.internalStream.ReadByte();

				while (dataByte == ' ')
				{
					dataByte = this.internalStream.ReadByte();
				}

				if (dataByte == '\r')
				{
					dataByte = this.internalStream.Peek();

					if (dataByte == '\n')
					{
						dataByte = this.internalStream.ReadByte();
					}

				}

				streamPos = this.internalStream.Position;

				// Only a dictionary can precede stream data; any other body fails the parse.
				PdfCosDictionary objDictionary = obj as PdfCosDictionary;

				if (objDictionary == null)
				{
					return null;
				}

				// -1 is the default when the key StringTable.Get(454410) gives no value.
				int streamLength = objDictionary.GetKeyValueAsInt32(StringTable.Get(454410), -1);

				// Fallback for a missing length: for an unfiltered object whose Type equals
				// StringTable.Get(458139), the length is the sum of the W entries times Size. W [1
				// 2 1] with Size 10 gives 40. If W is not an array, the length stays -1 and no
				// stream data is read.
				if (streamLength < 0)
				{
					string objectType = objDictionary.GetKeyValueAsString(PdfNames.Type, "");
					string filter = objDictionary.GetKeyValueAsString(PdfNames.Filter, "");


					//try to figure of stream length
					if (objectType == StringTable.Get(458139))
					{
						if (filter == "")
						{
							int size = objDictionary.GetKeyValueAsInt32(PdfNames.Size, 0);

							if (objDictionary[PdfNames.W] is PdfCosArray wArray)
							{
								int[] wArrayInt = wArray.ConvertInt32();

								streamLength = 0;

								for (int i = 0; i < wArrayInt.Length; i++)
								{
									streamLength += wArrayInt[i];
								}

								streamLength *= size;
							}
						}
					}
				}

				// With create_stream false or an unknown length, pdfStream stays null and
				// internalStream is left at streamPos.
				if (streamLength >= 0)
				{
					if (create_stream)
					{
						// data is handed over as the read buffer, so the last token's bytes in it
						// are overwritten.
						pdfStream = this.CreateStreamFromData(streamLength, (int)obj1, obj2, this.SecurityToken, data);
					}

				}

			}

			// A positive streamPos is what marks a stream here; InternalStream may be null, and
			// IsLazyLoaded records that the bytes were not read.
			if (obj.Type == PdfCosObjectType.Dictionary)
			{
				PdfCosDictionaryContainer container = null;

				if (streamPos > 0)
				{
					container = (obj as PdfCosDictionary).ToCosStream();
					(container as PdfCosStream).InternalStream = pdfStream;
					(container as PdfCosStream).StreamOffset = streamPos;
					(container as PdfCosStream).IsLazyLoaded = !create_stream;
				}
				else
				{
					container = (obj as PdfCosDictionary).ToContainer();
				}

				container.ObjectNumber = (int)obj1;
				container.OriginalObjectNumber = (int)obj1;
				container.SequenceNumber = obj2;

				obj = container;
			}

			// Arrays get the same numbering; every other value type is returned without an object
			// number.
			if (obj.Type == PdfCosObjectType.Array)
			{
				PdfCosArrayContainer container = (obj as PdfCosArray).ToContainer();
				container.ObjectNumber = (int)obj1;
				container.OriginalObjectNumber = (int)obj1;
				container.SequenceNumber = obj2;

				obj = container;
			}

			return obj;
		}

		/// <summary>
		/// Copies length bytes from internalStream into a new PdfBlockStream, using data as a chunk
		/// buffer of data.Length bytes, then rewinds and decrypts it with the object and generation
		/// numbers. For example, length 10000 with a 4096-byte buffer reads 4096, 4096, then 1808.
		/// A read shorter than requested ends the loop, and length 0 reads nothing. If Decrypt
		/// returns a stream that is not a PdfBlockStream, the as cast yields null.
		/// </summary>
		internal PdfBlockStream CreateStreamFromData(int length, int objectNumber, int generationNumber, PdfSecurityHandler securityHandler, byte[] data)
		{
			int rLength = 0;
			int bytesRead = 0;
			PdfBlockStream stream = new PdfBlockStream();

			do
			{
				rLength = data.Length < length ? data.Length : length;

				// read data from file
				bytesRead = this.internalStream.Read(data, 0, rLength);

				// write data to mem array
				stream.Write(data, 0, bytesRead);

				length -= bytesRead;

			} while (length > 0 && rLength == bytesRead);

			// Rewound so that Decrypt starts from the first copied byte.
			stream.Position = 0;
			stream = securityHandler.Decrypt((Stream)stream, objectNumber, generationNumber) as PdfBlockStream;

			return stream;

		}

		#endregion
	}
}
