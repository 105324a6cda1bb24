/*
 * Provides byte-oriented encodings and two indirect-object writers used when saving.
 * SingleByteEncoding converts between bytes and characters through two parallel tables: position i
 * pairs byte codes[i] with characters[i]. DifferencesEncoding layers codes that expand to several
 * characters on top of WinAnsiEncoding, and NullEncoding answers every query with nothing.
 * PdfCosObjectContainer writes a wrapped object under its own object number. PdfCosStreamView
 * writes a stream object, measures the bytes its writer delegate produced and stores that count in
 * its Length container. Both writers compare a SaveContext's Id with the last Id they saw, so
 * numbering and writing happen once per save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using System.ComponentModel;


namespace MivaFen.NetCore
{
    // the encoding that does nothing
    internal class NullEncoding : MivaFen.Core.Encodings.PdfEncoding
    {
        public NullEncoding()
        {
        }

        /// <summary>
        /// Additions are ignored, and every lookup and conversion below returns -1, null or 0.
        /// </summary>
        internal override void AddCharacter(int code, string unicode)
        {
        }

        internal override int IndexOf(char ch)
        {
            return -1;
        }

        internal override char[] GetCharacters(int code)
        {
            return null;
        }

        internal override byte[] GetBytes(string unicode)
        {
            return null;
        }

        internal override int GetBytes(string unicode, byte[] bytes)
        {
            return 0;
        }

        internal override string GetString(byte[] bytes, int offset, int count)
        {
            return null;
        }
    }

    // one byte charset encoding based on char[256] arrays
    internal class SingleByteEncoding : MivaFen.Core.Encodings.PdfEncoding
    {
        /// <summary>
        /// Must be set by a subclass before use, because every method below indexes into it.
        /// </summary>
        protected string characters;
        /// <summary>
        /// codes[i] is the byte for characters[i]; the array starts as 256 zero bytes.
        /// </summary>
        protected byte[] codes;

        internal SingleByteEncoding()
        {
            codes = new byte[256];
        }

        internal override void AddCharacter(int code, string unicode)
        {
            // Finds the first slot holding this byte (code is cast to byte) and splices in the new
            // text; an unmatched byte leaves the table unchanged. A one-character string keeps
            // characters aligned with codes, which is why DifferencesEncoding routes longer
            // strings elsewhere.
            int i = Array.IndexOf(codes, (byte)code);
            if (i != -1)
            {
                string start = characters.Substring(0, i);
                string end = characters.Substring(i + 1);
                characters = start + unicode + end;
            }
        }

        internal override int IndexOf(char ch)
        {
            // Returns a position in the table, not a byte code; -1 means the character is not in
            // the table.
            return characters.IndexOf(ch);
        }

        internal override char[] GetCharacters(int code)
        {
            // Looks up the slot holding the byte and returns that slot's character as a
            // one-element array.
            int i = Array.IndexOf(codes, (byte)code);
            char[] charArr = new char[] { characters[i] };
            return charArr;
        }

        internal override byte[] GetBytes(string unicode)
        {
            if (unicode == null)
            {
                return null;
            }

            byte[] retBytes = new byte[unicode.Length];
            for (int i = 0; i < unicode.Length; i++)
            {
                int index = characters.IndexOf(unicode[i]);
                // A character missing from the table falls back to its own value when that fits in
                // a byte, otherwise to 32 (space). U+00E9 outside the table becomes 0xE9, while
                // U+20AC becomes 32.
                retBytes[i] = index >= 0 ? codes[index] : unicode[i] <= 255 ? (byte)unicode[i] : (byte)32;
            }

            return retBytes;
        }

        internal override int GetBytes(string unicode, byte[] bytes)
        {
            if (String.IsNullOrEmpty(unicode))
            {
                return 0;
            }

            // Fills at most bytes.Length entries and returns how many were written, using the same
            // fallback as the other overload; null or empty text writes nothing and returns 0.
            int minLen = Math.Min(unicode.Length, bytes.Length);
            for (int i = 0; i < minLen; i++)
            {
                int index = characters.IndexOf(unicode[i]);
                bytes[i] = index >= 0 ? codes[index] : unicode[i] <= 255 ? (byte)unicode[i] : (byte)32;
            }

            return minLen;
        }

        // conversion to character
        internal override string GetString(byte[] bytes, int byteOffset, int length)
        {
            if (bytes == null)
            {
                return null;
            }

            // Each byte is mapped through the first matching slot in codes, so the result always
            // has exactly length characters.
            char[] chars = new char[length];

            for (int i = byteOffset; i < byteOffset + length; i++)
            {
                int index = Array.IndexOf(codes, bytes[i]);
                chars[i - byteOffset] = characters[index];
            }

            return new string(chars);
        }

        /// <summary>
        /// Null counts as encodable; a single character missing from the table makes the whole
        /// string fail.
        /// </summary>
        internal override bool CanEncode(string unicode)
        {
            if (unicode != null)
            {
                for (int i = 0; i < unicode.Length; i++)
                {
                    if (characters.IndexOf(unicode[i]) == -1)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    // one byte charset encoding that can map
    // single code to multiple unicode characters
    internal class DifferencesEncoding : WinAnsiEncoding
    {
        /// <summary>
        /// Codes whose replacement is more than one character; these bypass the single-character
        /// table.
        /// </summary>
        private Dictionary<int, char[]> multiCharCodes;

        internal DifferencesEncoding()
        {
            multiCharCodes = new Dictionary<int, char[]>();
        }

        internal override void AddCharacter(int code, string unicode)
        {
            // Single characters go into the inherited table. Any other length, including an empty
            // string, is stored here, and a later call for the same code replaces the earlier
            // entry.
            if (unicode.Length == 1)
            {
                base.AddCharacter(code, unicode);
                return;
            }

            multiCharCodes[code] = unicode.ToCharArray();
        }

        internal override char[] GetCharacters(int code)
        {
            // A multi-character entry takes precedence over the inherited table for the same code.
            if (multiCharCodes.ContainsKey(code))
            {
                return multiCharCodes[code];
            }
            else
            {
                return base.GetCharacters(code);
            }
        }
    }

    // wraps a single object so that it is written as an indirect object
    // with its own object number.
    internal class PdfCosObjectContainer : MivaFen.Core.Cos.PdfCosObject, IWritableObject

    {
        /// <summary>
        /// The object whose bytes are written between this container's object header and end
        /// markers.
        /// </summary>
        private PdfCosObject containedObject;
        private long assignedNumber; // <-- assigned objnum
        private long assignedGeneration; // <-- assigned obj gen
        private int lastAssignContextId; // <-- last document id, for which assignment was done
        private int lastSaveContextId; // <-- Last saveContext.Id
        private int lastProcessContextId; // <-- Last used in ProcessObject SaveContext.Id

        internal PdfCosObjectContainer(PdfCosObject obj)
        {
            objectType = PdfCosObjectType.CosContainer;
            containedObject = obj;
        }

        internal PdfCosObject ContainedObject
        {
            get { return containedObject; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get { return ObjectNumber; }
            set {}
        }


        internal long ObjectNumber
        {
            get { return assignedNumber; }
            set { assignedNumber = value; }
        }

        internal long GenerationNumber
        {
            get { return assignedGeneration; }
            set { assignedGeneration = value; }
        }

        /// <summary>
        /// Assigns nextNumber only on the first call for a given context Id and returns the next
        /// free number; repeat calls return nextNumber unchanged. With Id 5 and nextNumber 12 the
        /// object gets 12 and 13 is returned; a second call with Id 5 and 13 returns 13 and keeps
        /// 12.
        /// </summary>
        internal long AssignObjNum(SaveContext saveContext, long nextNumber)
        {
            if (saveContext.Id != lastAssignContextId) // first time for this document
            {
                lastAssignContextId = saveContext.Id;
                assignedNumber = nextNumber;
                nextNumber++;
            }
            return nextNumber;
        }

        public bool ProcessObject(object saveContext)
        {
            SaveContext ec = saveContext as SaveContext;
            // True only on the first call for each context Id, false on every repeat with the same
            // Id.
            bool returnResult = lastProcessContextId != ec.Id;
            lastProcessContextId = ec.Id;
            return returnResult;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(Object saveContext, long objectNumber)
        {
            return AssignObjNum(saveContext as SaveContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Unlike AssignObjNum, assigns even when this context has already numbered the object,
            // and returns objectNumber + 1.
            lastAssignContextId = (saveContext as SaveContext).Id;
            assignedNumber = objectNumber;
            return objectNumber += 1;
        }

        internal override void Save(MivaFen.NetCore.SaveContext saveContext, long objectNumber)
        {
            // Written at most once per save context. The stream position before the header is
            // recorded in Offsets under the assigned number, and the contained object is saved
            // with that same number.
            if (saveContext.Id != lastSaveContextId)
            {
                lastSaveContextId = saveContext.Id;

                saveContext.Offsets[assignedNumber] = saveContext.Stream.Position;
                ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] { assignedNumber });
                saveContext.Stream.Write(MivaFen.Core.Cos.PdfCosObject.objBytes, 0, MivaFen.Core.Cos.PdfCosObject.objBytesLength);

                this.ContainedObject.Save(saveContext, assignedNumber);

                saveContext.Stream.Write(MivaFen.Core.Cos.PdfCosObject.endObjBytes, 0, MivaFen.Core.Cos.PdfCosObject.endObjBytesLength);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            // Write and WriteNoCheck both go through Save, so each still writes only once per
            // context.
            Save(saveContext as SaveContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            Save(saveContext as SaveContext, objectNumber);
        }
    }

    // Used for stream objects
    internal class PdfCosStreamView : MivaFen.Core.Cos.PdfCosStream
    {
        protected Stream sourceStream;
        private bool disposeStream;
        /// <summary>
        /// Delegate that writes the payload from sourceStream; when it is null the stream body is
        /// empty.
        /// </summary>
        internal StreamContentWriter writeContent; // writes stream content

        internal PdfCosStreamView(Stream stream, bool do_dispose)
        {
            sourceStream = stream;
            disposeStream = do_dispose;
            // Length is a container around a number rather than a plain number; WriteNoCheck fills
            // in the number's value once the payload has been measured.
            PdfCosObjectContainer lenobj = new PdfCosObjectContainer(new PdfCosNumber());
            this[MivaFen.Core.PdfNames.Length] = lenobj;
        }

        internal bool DisposeStream
        {
            get { return disposeStream; }
            set { disposeStream = value; }
        }

        public override string ToString()
        {
            // The payload is shown as an ellipsis and is never read from the source stream.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj",
                ObjectNumber, GenerationNumber, base.ToString());
        }

        internal override void Save(MivaFen.NetCore.SaveContext saveContext, long objectNumber)
        {
            // In an incremental save only streams that may contain references are written, while a
            // full save writes every stream; either way it is skipped if this context has already
            // written it.
            if (MayContainReferences || !saveContext.Incremental)
            {
                if (saveContext.Id != saveContextID) // not written in this doc before
                {
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(Object saveContextObj, long objectNumber)
        {
            SaveContext saveContext = saveContextObj as SaveContext;

            // Recording the Id first makes later Save calls for this context skip the stream.
            saveContextID = saveContext.Id;
            saveContext.Offsets[ObjectNumber] = saveContext.Stream.Position;
            ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] { ObjectNumber });
            saveContext.Stream.Write(MivaFen.Core.Cos.PdfCosObject.objBytes, 0, MivaFen.Core.Cos.PdfCosObject.objBytesLength); // and start stream dict
            // any additional entries
            SaveInternal(saveContext, ObjectNumber);
            saveContext.Stream.Write(MivaFen.Core.Cos.PdfCosObject.streamBytes, 0, MivaFen.Core.Cos.PdfCosObject.streamBytesLength); // stream dictionary part complete
            // The length counts the bytes between the stream keyword and the end-stream marker,
            // which is exactly what writeContent produced.
            long streamStartPos = saveContext.Stream.Position; // remember this position
            if (writeContent != null)
            {
                writeContent(sourceStream, saveContext, ObjectNumber);
            }
            long streamEndPos = saveContext.Stream.Position;
            saveContext.Stream.Write(MivaFen.Core.Cos.PdfCosObject.endStreamBytes, 0, MivaFen.Core.Cos.PdfCosObject.endStreamBytesLength); // all internal processing complete
            saveContext.Stream.Write(MivaFen.Core.Cos.PdfCosObject.endObjBytes, 0, MivaFen.Core.Cos.PdfCosObject.endObjBytesLength);
            // calculate actual stream length and save it to the length object
            ((this[MivaFen.Core.PdfNames.Length] as PdfCosObjectContainer).ContainedObject as
                PdfCosNumber).Value = streamEndPos - streamStartPos;
            // The source is disposed only after its content has been written, and only when the
            // view was created or set to dispose it.
            if (disposeStream)
            {
                sourceStream.Dispose();
            }
        }
    }
}
