/*
 * Parses PDF object syntax into COS objects from the tokens a PdfLexer pulls out of a PdfStream.
 * ReadArray and ReadDictionaryContents call each other to build nested values, and the two
 * FastRead entry points start a parse at one object's value. ProtectedFastReadObject also reads
 * the object header, an optional stream body and the object's number and generation. Every string
 * and stream body goes through the current security handler. Any lexer failure or unexpected token
 * returns null, and that null travels up through every nested call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Android {
  #region Internal Class OutlineEventArgs
  /// <summary>
  /// Holds one parse position over a single PdfStream; its methods advance that shared position, so
  /// they must be called in document order.
  /// </summary>
  internal class OutlineEventArgs {

    #region Constructors
    /// <summary>
    /// The lexer is built over the same stream that the stream-body code reads from directly with
    /// ReadByte, Peek and Read. The security handler starts as a NullSecurityHandler so that
    /// Decrypt calls always have a handler.
    /// </summary>
    internal OutlineEventArgs(PdfStream stream) {
      this.stream = stream;
      this.lexer = new PdfLexer(stream);
      this.securityHandler = new NullSecurityHandler();
    }
    #endregion

    #region Private Fields
    PdfStream stream;
    PdfLexer lexer;
    /// <summary>
    /// Used for every string and stream body decrypted after it is assigned; changing it mid-parse
    /// affects only values read later.
    /// </summary>
    PdfSecurityHandler securityHandler;
    #endregion

    #region Internal Properties
    internal PdfStream Stream {
      get { return this.stream; }
    }

    internal PdfLexer Lexer {
      get { return this.lexer; }
    }

    /// <summary>
    /// Callers swap the handler here; objects already parsed are not re-decrypted.
    /// </summary>
    internal PdfSecurityHandler SecurityHandler {
      get { return this.securityHandler; }
      set { this.securityHandler = value; }
    }
    #endregion

    #region Internal Methods
    /// <summary>
    /// Reads tokens up to the matching EndArray, assuming the opening token has already been
    /// consumed. The caller's buffer is reused for every token, so each value is converted or
    /// copied before the next read. objectNumber and objectGeneration are passed only to Decrypt,
    /// for strings at any nesting depth.
    /// </summary>
    internal PdfCosArray ReadArray(byte[] buffer, long objectNumber, int objectGeneration) {
      // objectCounter counts integers held back, zero to two, because two integers may be the
      // start of an "obj gen R" reference; lastObjectNumber and lastGenerationNumber hold them.
      int bufferBytesCount = 0;
      int lastObjectNumber = 0;
      int lastGenerationNumber = 0;
      int objectCounter = 0;
      CommandAttribute attribute;
      PdfCosArray array = new PdfCosArray();
      while (true) {
        bufferBytesCount = this.lexer.GetNextItem(buffer, out attribute);
        if (bufferBytesCount < 0) {
          return null;
        }
        // A token other than Int or R means the held integers were plain numbers, so they are
        // written out in order before that token is handled.
        switch(attribute) {
          case CommandAttribute.Int:
          case CommandAttribute.R:
            break;
          default:
            if (objectCounter > 0) {
              array.Add(new PdfCosNumber(lastObjectNumber));
            }
            if (objectCounter > 1) {
              array.Add(new PdfCosNumber(lastGenerationNumber));
            }
            objectCounter = 0;
            break;
        }
        // A third integer while two are held means the oldest cannot start a reference. It is
        // written out and the pair shifts down one. Trace [1 2 3]: after 1 and 2 are held, 3
        // writes out 1, moves 2 into lastObjectNumber, and stores 3 as the generation; EndArray
        // then writes out 2 and 3.
        if (attribute == CommandAttribute.Int && objectCounter == 2) {
          array.Add(new PdfCosNumber(lastObjectNumber));
          lastObjectNumber = lastGenerationNumber;
          objectCounter -= 1;
        }
        switch (attribute) {
          case CommandAttribute.True:
            array.Add(new PdfCosBoolean(true));
            break;
          case CommandAttribute.False:
            array.Add(new PdfCosBoolean(false));
            break;
          case CommandAttribute.Null:
            array.Add(PdfCosNull.Value);
            break;
          case CommandAttribute.EndArray:
            array.IsStream = false;
            return array;
          case CommandAttribute.Int: {
              if (objectCounter == 0) {
                lastObjectNumber = (int)PdfByteConverter.ToDouble(buffer, 0, bufferBytesCount);
              }
              if (objectCounter == 1) {
                lastGenerationNumber = (int)PdfByteConverter.ToDouble(buffer, 0, bufferBytesCount);
              }
              objectCounter += 1;
            }
            break;
          // R is valid only right after exactly two held integers. Trace [5 0 R] gives one
          // PdfCosIndirectReference(5, 0) and clears the counter; "[5 R]" makes the whole array
          // null.
          case CommandAttribute.R:
            if (objectCounter != 2) {
              return null;
            }
            array.Add(new PdfCosIndirectReference(lastObjectNumber, lastGenerationNumber));
            objectCounter = 0;
            break;
          case CommandAttribute.Array: {
              PdfCosArray subarray = this.ReadArray(buffer, objectNumber, objectGeneration);
              if (subarray == null) {
                return null;
              }
              array.Add(subarray);
            }
            break;
          case CommandAttribute.Dictionary: {
              PdfCosDictionary dictionary = this.ReadDictionary(buffer, objectNumber, objectGeneration);
              if (dictionary == null) {
                return null;
              }
              array.Add(dictionary);
            }
            break;
          // Name text is decoded as UTF-8, prefixed with StringTable.Get(131), and resolved
          // through PdfNames.GetMatchingName. The dictionary and object readers build names the
          // same way.
          case CommandAttribute.Name: {
              array.Add(PdfNames.GetMatchingName(StringTable.Get(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, bufferBytesCount)));
            }
            break;
          case CommandAttribute.Real: {
              array.Add(new PdfCosNumber(PdfByteConverter.ToDouble(buffer, 0, bufferBytesCount)));
            }
            break;
          case CommandAttribute.String: {
              // The string bytes are copied out of the shared buffer before decryption, since the
              // next lexer call overwrites the buffer.
              byte[] tempBuffer = new Byte[bufferBytesCount];
              Array.Copy(buffer, tempBuffer, bufferBytesCount);
              tempBuffer = this.securityHandler.Decrypt(tempBuffer, (int)objectNumber, objectGeneration);
              // A null result from the handler becomes an empty string here, whereas
              // ProtectedFastReadObject turns a top-level null into a null object.
              if (tempBuffer == null) {
                tempBuffer = new byte[0];
              }
              PdfCosString cosString = new PdfCosString(PdfByteConverter.ToText(tempBuffer, 0, tempBuffer.Length));
              cosString.BinaryValue = tempBuffer;
              array.Add(cosString);
            }
            break;
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Wraps ReadDictionaryContents; it returns null on the same failures.
    /// </summary>
    internal PdfCosDictionary ReadDictionary(byte[] buffer, long objectNumber, int objectGeneration) {
      Dictionary<PdfCosName, PdfCosObject> hashtablecontents = this.ReadDictionaryContents(buffer, objectNumber, objectGeneration);
      if (hashtablecontents == null) {
        return null;
      }
      return new PdfCosDictionary(hashtablecontents);
    }

    /// <summary>
    /// Reads key/value pairs until EndDictionary, or until a two-byte keyword token with bytes 73
    /// and 68, assuming the opening token has already been consumed. In both cases it returns the
    /// pairs collected so far. Keys must be Name tokens, otherwise the result is null. A repeated
    /// key overwrites the earlier value, so the last one wins.
    /// </summary>
    internal Dictionary<PdfCosName, PdfCosObject> ReadDictionaryContents(byte[] buffer, long objectNumber, int objectGeneration) {
      CommandAttribute attribute;
      string key = null;
      PdfCosObject value;
      int bufferBytesCount;
      long objNumber, genNumber;
      // Set when the Int branch has read one token ahead that must be handled as the next key or
      // terminator. The inner loop then runs again on that token without another lexer call.
      bool get_next_item = true;
      Dictionary<PdfCosName, PdfCosObject> hashtablecontents = new Dictionary<PdfCosName, PdfCosObject>();
      while (true) {
        bufferBytesCount = this.lexer.GetNextItem(buffer, out attribute);
        if (bufferBytesCount < 0) {
          return null;
        }
        get_next_item = true;
        while (get_next_item) {
          get_next_item = false;
          if (attribute == CommandAttribute.EndDictionary) {
            return hashtablecontents;
          }
          // This keyword ends the dictionary just as EndDictionary does, and the token is not
          // pushed back.
          if (attribute == CommandAttribute.Keyword && bufferBytesCount == 2 && buffer[0] == 73 && buffer[1] == 68) {
            return hashtablecontents;
          }
          if (attribute != CommandAttribute.Name) {
            return null;
          }
          key = System.Text.Encoding.UTF8.GetString(buffer, 0, bufferBytesCount);
          bufferBytesCount = this.lexer.GetNextItem(buffer, out attribute);
          if (bufferBytesCount < 0) {
            return null;
          }
          switch (attribute) {
            case CommandAttribute.Array: {
                value = this.ReadArray(buffer, objectNumber, objectGeneration);
                if (value == null) {
                  return null;
                }
              }
              break;
            case CommandAttribute.Dictionary: {
                value =  this.ReadDictionary(buffer, objectNumber, objectGeneration);
                if (value == null) {
                  return null;
                }
              }
              break;
            case CommandAttribute.Name: {
                value = PdfNames.GetMatchingName(StringTable.Get(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, bufferBytesCount));
              }
              break;
            case CommandAttribute.Real: {
                value = new PdfCosNumber(PdfByteConverter.ToDouble(buffer, 0, bufferBytesCount));
              }
              break;
            case CommandAttribute.String: {
                byte[] tempBuffer = new byte[bufferBytesCount];
                Array.Copy(buffer, tempBuffer, bufferBytesCount);
                tempBuffer = this.securityHandler.Decrypt(tempBuffer, (int)objectNumber, objectGeneration);
                if (tempBuffer != null) {
                  value = new PdfCosString(PdfByteConverter.ToText(tempBuffer, 0, tempBuffer.Length));
                  (value as PdfCosString).BinaryValue = tempBuffer;
                }
                else {
                  value = new PdfCosString();
                }
              }
              break;
            case CommandAttribute.True:
              value = new PdfCosBoolean(true);
              break;
            case CommandAttribute.False:
              value = new PdfCosBoolean(false);
              break;
            case CommandAttribute.Null:
              value = PdfCosNull.Value;
              break;
            // An integer value is ambiguous until the next token. A following Name, EndDictionary
            // or the 73/68 keyword means it was a plain number. A following "Int R" means it was
            // an indirect reference. Anything else makes the whole dictionary null.
            case CommandAttribute.Int : {
                objNumber = (long)PdfByteConverter.ToDouble(buffer, 0, bufferBytesCount);
                bufferBytesCount = this.lexer.GetNextItem(buffer, out attribute);
                if (bufferBytesCount < 0) {
                  return null;
                }
                if (attribute == CommandAttribute.EndDictionary || attribute == CommandAttribute.Name ||
                    (attribute == CommandAttribute.Keyword && bufferBytesCount == 2 && buffer[0] == 73 && buffer[1] == 68)) {
                  PdfCosName cosName = PdfNames.GetMatchingName(StringTable.Get(131) + key);
                  // Stores the number under the current key straight away, because the lookahead
                  // token already in the buffer will replace key when it is reprocessed.
                  hashtablecontents[cosName] = (PdfCosObject)new PdfCosNumber(objNumber);
                  get_next_item = true;
                  // continue applies to the inner while loop, so the lookahead token goes through
                  // the terminator and key checks again. Trace "/A 1 /B 2 0 R": A gets 1, then /B
                  // is reprocessed as the next key and gets reference (2, 0).
                  continue;
                }
                if (attribute == CommandAttribute.Int) {
                  genNumber = (long)PdfByteConverter.ToDouble(buffer, 0, bufferBytesCount);
                  bufferBytesCount = this.lexer.GetNextItem(buffer, out attribute);
                  if (bufferBytesCount < 0) {
                    return null;
                  }
                  if (attribute == CommandAttribute.R) {
                    value = new PdfCosIndirectReference((int)objNumber, (int)genNumber);
                    // This break leaves only the switch; the reference is stored by the shared
                    // code below, and every other path after two integers reaches the return null.
                    break;
                  }
                }
                return null;
              }
            default:
              return null;
          }
          // Every successful value ends here and is stored under the prefixed name; key and value
          // are then cleared for the next pair.
          if (key != null) {
            PdfCosName cosName = PdfNames.GetMatchingName(StringTable.Get(131) + key);
            hashtablecontents[cosName] = value;
          }
          key = null;
          value = null;
        }
      }
    }

    /// <summary>
    /// Parses one bare value, with no "obj" header, from the next token. Dictionaries and arrays
    /// are wrapped in containers stamped with the given objectNumber as both current and original
    /// number.
    /// </summary>
    internal PdfCosObject FastReadObject(byte[] buffer, int objectNumber) {
      CommandAttribute attribute;
      PdfCosObject cosObject = null;
      int bytesCount = lexer.GetNextItem(buffer, out attribute);
      if (bytesCount < 0) {
        return null;
      }
      switch (attribute) {
        case CommandAttribute.Array: {
            // Nested strings reach the security handler with number 0 and generation 0.
            cosObject = this.ReadArray(buffer, 0, 0);
            if (cosObject == null) {
              return null;
            }
            cosObject = (cosObject as PdfCosArray).ToContainer();
            (cosObject as PdfCosArrayContainer).ObjectNumber = objectNumber;
            (cosObject as PdfCosArrayContainer).OriginalObjectNumber = objectNumber;
            break;
          }
        case CommandAttribute.Dictionary: {
            Dictionary<PdfCosName, PdfCosObject> hashtablecontents = ReadDictionaryContents(buffer, 0, 0);
            if (hashtablecontents == null) {
              return null;
            }
            cosObject = new PdfCosDictionaryContainer(hashtablecontents);
            (cosObject as PdfCosDictionaryContainer).ObjectNumber = objectNumber;
            (cosObject as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
            break;
          }
        case CommandAttribute.Name: {
            cosObject = PdfNames.GetMatchingName(StringTable.Get(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, bytesCount));
            break;
          }
        // Int and Real both become a PdfCosNumber here; no "obj gen R" reference is recognised at
        // the top level.
        case CommandAttribute.Int:
        case CommandAttribute.Real: {
            cosObject = new PdfCosNumber(PdfByteConverter.ToDouble(buffer, 0, bytesCount));
            break;
          }
        // A top-level string is copied into BinaryValue and converted to text from the raw buffer,
        // without going through the security handler.
        case CommandAttribute.String: {
            byte[] tempBuffer = new byte[bytesCount];
            System.Buffer.BlockCopy(buffer, 0, tempBuffer, 0, bytesCount);
            cosObject = new PdfCosString(PdfByteConverter.ToText(buffer, 0, bytesCount));
            (cosObject as PdfCosString).BinaryValue = tempBuffer;
            break;
          }
        case CommandAttribute.True:
          cosObject = new PdfCosBoolean(true);
          break;
        case CommandAttribute.False:
          cosObject = new PdfCosBoolean(false);
          break;
        case CommandAttribute.Null:
          // Creates a new PdfCosNull instance here, unlike the other readers, which use the shared
          // PdfCosNull.Value.
          cosObject = new PdfCosNull();
          break;
        default:
          return null;
      }
      return cosObject;
    }

    /// <summary>
    /// Parses a full indirect object. It expects two Int tokens (number and generation) and a
    /// Header token, then the value and the token that follows it. A stream body is read when that
    /// token is Stream. Dictionaries and arrays come back as containers carrying the number and
    /// generation, SequenceNumber holding the generation. The first three tokens must match
    /// exactly, or the result is null.
    /// </summary>
    internal PdfCosObject ProtectedFastReadObject(byte[] buffer, bool isStandAloneObject = true, string stopSymbol = "") {
      PdfCosObject cosObject = null;
      long objNumber = 0;
      int genNumber = 0;
      long tempInputFileOffsetStart = 0;
      CommandAttribute attribute;
      PdfBlockStream streamObject = null;
      int bytesCount = this.lexer.GetNextItem(buffer, out attribute);
      if (bytesCount < 0) {
        return null;
      }
      if (attribute != CommandAttribute.Int) {
        return null;
      }
      objNumber = (int)PdfByteConverter.ToDouble(buffer, 0, bytesCount);
      bytesCount = this.lexer.GetNextItem(buffer, out attribute);
      if (bytesCount < 0) {
        return null;
      }
      if (attribute != CommandAttribute.Int) {
        return null;
      }
      genNumber = (int)PdfByteConverter.ToDouble(buffer, 0, bytesCount);
      bytesCount = this.lexer.GetNextItem(buffer, out attribute);
      if (bytesCount < 0) {
        return null;
      }
      if (attribute != CommandAttribute.Header) {
        return null;
      }
      bytesCount = this.lexer.GetNextItem(buffer, out attribute);
      if (bytesCount < 0) {
        return null;
      }
      bool matchObjHeader = false;
      // When stopSymbol equals StringTable.Get(504718), only a numeric value is accepted after the
      // header.
      if ((stopSymbol == (StringTable.Get(504718))) && (attribute != CommandAttribute.Real) && (attribute != CommandAttribute.Int)) {
        return null;
      }
      switch (attribute) {
        case CommandAttribute.Array: {
            cosObject = this.ReadArray(buffer, objNumber, genNumber);
            if (cosObject == null) {
              return null;
            }
            break;
          }
        case CommandAttribute.Dictionary: {
            cosObject = this.ReadDictionary(buffer, objNumber, genNumber);
            if (cosObject == null) {
              return null;
            }
            break;
          }
        case CommandAttribute.Name: {
            cosObject = PdfNames.GetMatchingName(StringTable.Get(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, bytesCount));
            break;
          }
        case CommandAttribute.Real: {
            cosObject = new PdfCosNumber(PdfByteConverter.ToDouble(buffer, 0, bytesCount));
            break;
          }
        case CommandAttribute.String: {
            byte[] tempBuffer = new byte[bytesCount];
            Array.Copy(buffer, tempBuffer, bytesCount);
            tempBuffer = this.securityHandler.Decrypt(tempBuffer, (int)objNumber, genNumber);
            if (tempBuffer != null) {
              PdfCosString cosString = new PdfCosString(PdfByteConverter.ToText(tempBuffer, 0, tempBuffer.Length));
              cosString.BinaryValue = tempBuffer;
              cosObject = cosString;
            }
            else {
              cosObject = PdfCosNull.Value;
            }
            break;
          }
        case CommandAttribute.Int: {
            int secondNumber = (int)PdfByteConverter.ToDouble(buffer, 0, bytesCount);
            bytesCount = this.lexer.GetNextItem(buffer, out attribute);
            if (bytesCount < 0) {
              return null;
            }
            // A number followed directly by Stream or EndObj is the object's value. That token is
            // already in attribute, so matchObjHeader skips the extra read below.
            if (attribute == CommandAttribute.Stream || attribute == CommandAttribute.EndObj) {
              cosObject = new PdfCosNumber(secondNumber);
              matchObjHeader = true;
            }
            else if (attribute == CommandAttribute.Int) {
              int thirdNumber = (int)PdfByteConverter.ToDouble(buffer, 0, bytesCount);
              bytesCount = this.lexer.GetNextItem(buffer, out attribute);
              if (bytesCount < 0) {
                return null;
              }
              if (attribute == CommandAttribute.R) {
                cosObject = new PdfCosIndirectReference(secondNumber, thirdNumber);
              }
              else {
                return null;
              }
            }
            else {
              return null;
            }
            break;
          }
        case CommandAttribute.True:
          cosObject = new PdfCosBoolean(true);
          break;
        case CommandAttribute.False:
          cosObject = new PdfCosBoolean(false);
          break;
        case CommandAttribute.Null:
          cosObject = PdfCosNull.Value;
          break;
        // An object with no value before EndObj becomes the shared null object.
        case CommandAttribute.EndObj: {
            cosObject = PdfCosNull.Value;
            matchObjHeader = true;
            break;
          }
        default:
          return null;
      }
      // For all other values the next token is read here; it is expected to be Stream or EndObj.
      if (!matchObjHeader) {
        bytesCount = this.lexer.GetNextItem(buffer, out attribute);
        if (bytesCount < 0) {
          return null;
        }
      }
      // Stream data starts after the keyword. The code skips bytes equal to 32, and if it then
      // reads a 13 it also consumes a 10 that follows, checking with Peek so that any other byte
      // stays unread.
      if (attribute == CommandAttribute.Stream) {
        int temp = this.stream.ReadByte();
        while (temp == 32) {
          temp = this.stream.ReadByte();
        }
        if (temp == 13) {
          temp = this.stream.Peek();
          if (temp == 10) {
            temp = this.stream.ReadByte();
          }
        }
        // The position after those skipped bytes is the offset of the stream data; a positive
        // value later marks the dictionary as a stream container.
        tempInputFileOffsetStart = this.stream.Position;
        PdfCosDictionary streamDict = cosObject as PdfCosDictionary;
        // The byte length comes from the key StringTable.Get(454410), with -1 when absent.
        int lengthValue = streamDict.GetKeyValueAsInt(StringTable.Get(454410), -1);
        if (lengthValue < 0) {
          string typeValue = streamDict.GetKeyValueAsString(PdfNames.Type, "");
          string filterValue = streamDict.GetKeyValueAsString(PdfNames.Filter, "");
          // With no length, an unfiltered stream whose Type equals StringTable.Get(458139) gets
          // its length from the sum of W times Size. For example W [1 2 1] with Size 10 gives 4 ×
          // 10 = 40 bytes; a missing W leaves the length at -1.
          if (typeValue == StringTable.Get(458139) && filterValue == "") {
            int sizeValue = streamDict.GetKeyValueAsInt(PdfNames.Size, 0);
            PdfCosArray wArray = streamDict[PdfNames.W] as PdfCosArray;
            if (wArray != null) {
              int[] elementsValues = wArray.ToIntArray();
              lengthValue = 0;
              for (int i = 0; i < elementsValues.Length; i++) {
                lengthValue += elementsValues[i];
              }
              lengthValue *= sizeValue;
            }
          }
        }
        // The body is copied only for stand-alone objects of known length. Otherwise
        // InternalStream stays null, and only the offset is kept.
        if (lengthValue >= 0 & isStandAloneObject) {
          streamObject = this.ParseStreamObject( lengthValue, (int)objNumber, genNumber, this.securityHandler, buffer);
        }
      }
      else if (attribute == CommandAttribute.EndObj) {
        tempInputFileOffsetStart = 0;
      }
      else {
        tempInputFileOffsetStart = 0;
      }
      // A dictionary with a stream offset becomes a stream container that holds the body, offset
      // and IsFlateDecode, which is true when the object is not stand-alone. Without a stream it
      // becomes a plain container. Both carry the object number and the generation.
      if (cosObject.Type == PdfCosObjectType.Dictionary) {
        PdfCosDictionaryContainer dictContainer = null;
        if (tempInputFileOffsetStart > 0) {
          dictContainer = (cosObject as PdfCosDictionary).ToStreamContainer();
          (dictContainer as PdfCosStream).InternalStream = streamObject;
          (dictContainer as PdfCosStream).StreamOffset = tempInputFileOffsetStart;
          (dictContainer as PdfCosStream).IsFlateDecode = !isStandAloneObject;
        }
        else {
          dictContainer = (cosObject as PdfCosDictionary).ToContainer();
        }
        dictContainer.ObjectNumber = objNumber;
        dictContainer.OriginalObjectNumber = objNumber;
        dictContainer.SequenceNumber = genNumber;
        cosObject = dictContainer;
      }
      // Arrays get the same number and generation stamping; other value types are returned
      // unwrapped.
      if (cosObject.Type == PdfCosObjectType.Array) {
        PdfCosArrayContainer arrayContainer = null;
        arrayContainer = (cosObject as PdfCosArray).ToContainer();
        arrayContainer.ObjectNumber = objNumber;
        arrayContainer.OriginalObjectNumber = objNumber;
        arrayContainer.SequenceNumber = genNumber;
        cosObject = arrayContainer;
      }
      return cosObject;
    }

    /// <summary>
    /// Copies lengthValue bytes from the current stream position into a new PdfBlockStream, using
    /// the caller's buffer as scratch space, which overwrites its token contents. It then passes
    /// the whole block to the security handler with the object's number and generation.
    /// </summary>
    internal PdfBlockStream ParseStreamObject(int lengthValue, int objNumber, int genNumber, PdfSecurityHandler securityHandler, byte[] buffer) {
      int bytesToRead = 0;
      int bytesRead = 0;
      PdfBlockStream tempStreamObject = new PdfBlockStream();
      while (true) {
        // Each pass reads at most one buffer's worth. For example, 10000 bytes with a 4096-byte
        // buffer reads 4096, 4096 and then 1808.
        bytesToRead = buffer.Length < lengthValue ? buffer.Length : lengthValue;
        bytesRead = this.stream.Read(buffer, 0 , bytesToRead);
        tempStreamObject.Write(buffer, 0, bytesRead);
        lengthValue -= bytesRead;
        // A short read ends the loop early, so the block then holds fewer bytes than lengthValue.
        if ((lengthValue <= 0) || (bytesToRead != bytesRead)) {
          break;
        }
      }
      // Rewound so that Decrypt reads from the start; its result is cast with as, so a result of
      // any other type comes back as null.
      tempStreamObject.Position = 0;
      tempStreamObject = securityHandler.Decrypt(tempStreamObject, objNumber, genNumber) as PdfBlockStream;
      return tempStreamObject;
    }
    #endregion

  }
  #endregion
}
