/*
 * Object model for encoded values. Each class derives from BuilderDictionary, sets the inherited
 * type tag lastPropStore, and keeps a ready-made encoded form in the inherited childVariable
 * array. Leaf types build that array as one type byte, a length prefix from HidePartition, and
 * then the value bytes, and EditConfig reports its size. OutlineFactory and its GroupScope
 * subclass hold child objects instead. They encode by writing their own header and then asking
 * each child to write itself, so sizes add up recursively through EditConfig. Text and date types
 * keep both a decoded value, returned by EditSymbol and ToString, and the encoded bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents PDF object that unknown by MivaFen.Inspector.
    /// </summary>
    public class MenuItemLoader : BuilderDictionary
    {
        /// <summary>
        /// The constructor's buffer is stored by reference and returned by EditSymbol. Changing
        /// that array later changes this value but not the childVariable already built from it.
        /// </summary>
        private byte[] lineAvailable;

        #region Constructors

        internal MenuItemLoader(byte[] buffer)
        {
            // Null is rejected. An empty buffer is accepted and still gets a type byte and a
            // length prefix.
            if (buffer == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(188177));
            }

            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664368);

            // Total size is a constant plus the value plus the length-prefix bytes. For a 10-byte
            // buffer it is that constant + 10 + HidePartition(10).Length.
            int valueLength = PaneManagerContextEditor.SaveLine(1664372) + buffer.Length;
            byte[] valueLengthBytes = HidePartition(buffer.Length);
            valueLength += valueLengthBytes.Length;

            childVariable = new byte[valueLength];

            // value type
            childVariable[PaneManagerContextEditor.SaveLine(1664376)] = (byte) lastPropStore;

            // value length
            Array.Copy(valueLengthBytes, PaneManagerContextEditor.SaveLine(1664380), childVariable, PaneManagerContextEditor.SaveLine(1664384), valueLengthBytes.Length);

            // value
            Array.Copy(buffer, PaneManagerContextEditor.SaveLine(1664388), childVariable, PaneManagerContextEditor.SaveLine(1664392) + valueLengthBytes.Length, buffer.Length);

            // The flag comes from a constant, not from the data.
            activeMessage = (PaneManagerContextEditor.SaveLine(1664396) != 0);

            lineAvailable = buffer;
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets object bytes.
        /// </summary>
        public byte[] EditSymbol
        {
            get
            {
                return lineAvailable;
            }
        }

        #endregion Public properties

        #region Internal methods

        /// <summary>
        /// Reports the size of the encoded form built in the constructor, not of the raw value.
        /// </summary>
        internal override int EditConfig()
        {
            return childVariable.Length;
        }

        #endregion

        public override string ToString()
        {
            // Text comes from AssistantEditor.AttachDrive. Non-empty text is cut to a substring
            // whose start and trimmed length are constants, and empty text is returned unchanged.
            string text = AssistantEditor.AttachDrive(lineAvailable);
            if (text != string.Empty)
            {
                text = text.Substring(PaneManagerContextEditor.SaveLine(1664360), (text.Length - PaneManagerContextEditor.SaveLine(1664364)));
            }
            return text;
        }
    }

    /// <summary>
    /// Represents PDF comment.
    /// </summary>
    public class ProcessManager : BuilderDictionary
    {
        /// <summary>
        /// Comment text. The encoded bytes in this class are produced only from it, through ASCII,
        /// in RemoveProcess.
        /// </summary>
        private string lineAvailable;

        #region Constructors

        /// <summary>
        /// Null text throws. The encoded form is built at once, so EditConfig is valid straight
        /// after construction.
        /// </summary>
        internal ProcessManager(string comment)
        {
            if (comment == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(188177));
            }

            lineAvailable = comment;
            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664428);
            RemoveProcess();
        }

        internal ProcessManager(byte[] commentBytes)
        {
            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664432);

            // Null input, or input whose length equals the constant, becomes an empty comment
            // instead of an error.
            if (commentBytes == null || commentBytes.Length == PaneManagerContextEditor.SaveLine(1664436))
            {
                lineAvailable = string.Empty;
            }
            else
            {
                // Encoding.ASCII turns bytes above 0x7F into '?', so the bytes rebuilt by
                // RemoveProcess can differ from the input.
                lineAvailable = Encoding.ASCII.GetString(commentBytes);
            }

            RemoveProcess();
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets value of PDF comment.
        /// </summary>
        public string EditSymbol
        {
            get
            {
                return lineAvailable;
            }
        }

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// Rebuilds childVariable from the current text. The total size is computed first from the
        /// ASCII bytes and the HidePartition prefix, so the array is allocated once before the
        /// three parts are copied in.
        /// </summary>
        protected override void RemoveProcess()
        {
            byte[] bytes = Encoding.ASCII.GetBytes(lineAvailable);

            int valueLength = PaneManagerContextEditor.SaveLine(1664400) + bytes.Length;
            byte[] valueLengthBytes = HidePartition(bytes.Length);
            valueLength += valueLengthBytes.Length;

            childVariable = new byte[valueLength];

            // value type
            childVariable[PaneManagerContextEditor.SaveLine(1664404)] = (byte) lastPropStore;

            // value length
            Array.Copy(valueLengthBytes, PaneManagerContextEditor.SaveLine(1664408), childVariable, PaneManagerContextEditor.SaveLine(1664412), valueLengthBytes.Length);

            // value
            Array.Copy(bytes, PaneManagerContextEditor.SaveLine(1664416), childVariable, PaneManagerContextEditor.SaveLine(1664420) + valueLengthBytes.Length, bytes.Length);

            activeMessage = (PaneManagerContextEditor.SaveLine(1664424) != 0);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Valid only after RemoveProcess has run, which both constructors ensure.
        /// </summary>
        internal override int EditConfig()
        {
            return childVariable.Length;
        }

        #endregion

        public override string ToString()
        {
            return lineAvailable;
        }
    }

    /// <summary>
    /// Represents PDF array object.
    /// </summary>
    public class OutlineFactory : BuilderDictionary, IList<BuilderDictionary>
    {
        #region Fields

        /// <summary>
        /// Elements of PDF array.
        /// </summary>
        protected System.Collections.Generic.List<BuilderDictionary> activeManager;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Starts empty. Unlike the leaf types it builds no encoded array here; that array is
        /// produced only when RemoveProcess runs.
        /// </summary>
        internal OutlineFactory()
        {
            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664476);

            activeManager = new System.Collections.Generic.List<BuilderDictionary>();
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Exposes the live list itself, so the MemoryDictionary parsers can fill it in place.
        /// </summary>
        internal System.Collections.Generic.List<BuilderDictionary> PublishReference
        {
            get
            {
                return activeManager;
            }
        }

        #endregion Internal properties

        #region Public properties
        /// <summary>
        /// Gets the number of elements in PDF array.
        /// </summary>
        public int Count
        {
            get
            {
                return activeManager.Count;
            }
        }

        /// <summary>
        /// Gets value indicating whether PDF array is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            // A List<T> reports false here.
            get
            {
                return ((IList<BuilderDictionary>) activeManager).IsReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="BuilderDictionary"/> element at the specified index.
        /// </summary>
        public BuilderDictionary this[int index]
        {
            get
            {
                // Out-of-range indexes throw ArgumentOutOfRangeException from the underlying list.
                return ((IList<BuilderDictionary>) activeManager)[index];
            }
            set
            {
                ((IList<BuilderDictionary>) activeManager)[index] = value;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Streams the encoded form directly: the type tag OR'd with a constant, then the
        /// HidePartition prefix of the summed child sizes, then the children's own DisposeMethod
        /// output in list order. The last step recurses through nested arrays and dictionaries.
        /// </summary>
        internal override void DisposeMethod(Stream stream)
        {
            stream.WriteByte((byte) ((byte) lastPropStore | PaneManagerContextEditor.SaveLine(1664444)));

            // The prefix encodes the children's total, not this object's full size; EditConfig
            // adds the header on top of it.
            int itemsLength = ProcessMenu();

            byte[] itemsLengthBytes = HidePartition(itemsLength);

            // value length
            stream.Write(itemsLengthBytes, PaneManagerContextEditor.SaveLine(1664448), itemsLengthBytes.Length);

            for (int i = PaneManagerContextEditor.SaveLine(1664452); i < activeManager.Count; i += PaneManagerContextEditor.SaveLine(1664456))
            {
                activeManager[i].DisposeMethod(stream);
            }
        }

        #endregion

        /// <summary>
        /// Size is the children's total, plus its length-prefix bytes, plus one constant for the
        /// type byte. For example, with ProcessMenu returning 7 the result is 7 +
        /// HidePartition(7).Length + that constant.
        /// </summary>
        internal override int EditConfig()
        {
            int valueLength = ProcessMenu();
            valueLength = valueLength + HidePartition(valueLength).Length + PaneManagerContextEditor.SaveLine(1664460); // value and value type byte
            return valueLength;
        }

        /// <summary>
        /// Only this call refreshes childVariable. The IList members and the indexer change the
        /// list alone, so the encoded bytes match the list only as of the last call.
        /// </summary>
        protected override void RemoveProcess()
        {
            // The stream's capacity is preset to the computed size, and ToArray returns only the
            // bytes actually written.
            System.IO.MemoryStream stream = new System.IO.MemoryStream(EditConfig());
            DisposeMethod(stream);
            childVariable = stream.ToArray();
        }

        /// <summary>
        /// Sums the encoded sizes of the children, starting from a constant. The loop's start index
        /// and step also come from constants.
        /// </summary>
        private int ProcessMenu()
        {
            int length = PaneManagerContextEditor.SaveLine(1664464);

            for (int i = PaneManagerContextEditor.SaveLine(1664468); i < activeManager.Count; i += PaneManagerContextEditor.SaveLine(1664472))
            {
                length += activeManager[i].EditConfig();
            }

            return length;
        }

        #region IList<BuilderDictionary> public

        public int IndexOf(BuilderDictionary item)
        {
            return ((IList<BuilderDictionary>) activeManager).IndexOf(item);
        }

        public void Insert(int index, BuilderDictionary item)
        {
            ((IList<BuilderDictionary>) activeManager).Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            ((IList<BuilderDictionary>) activeManager).RemoveAt(index);
        }

        public void Add(BuilderDictionary item)
        {
            ((IList<BuilderDictionary>) activeManager).Add(item);
        }

        public void Clear()
        {
            ((IList<BuilderDictionary>) activeManager).Clear();
        }

        public bool Contains(BuilderDictionary item)
        {
            return ((IList<BuilderDictionary>) activeManager).Contains(item);
        }

        public void CopyTo(BuilderDictionary[] array, int arrayIndex)
        {
            ((IList<BuilderDictionary>) activeManager).CopyTo(array, arrayIndex);
        }

        public bool Remove(BuilderDictionary item)
        {
            return ((IList<BuilderDictionary>) activeManager).Remove(item);
        }

        public System.Collections.Generic.IEnumerator<BuilderDictionary> GetEnumerator()
        {
            return ((IList<BuilderDictionary>) activeManager).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable) activeManager).GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Represents PDF dictionary object.
    /// </summary>
    public class GroupScope : OutlineFactory
    {
        #region Constructors

        /// <summary>
        /// Same storage and encoding as OutlineFactory; only the type tag differs.
        /// </summary>
        internal GroupScope()
        {
            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664480);
        }

        #endregion

        /// <summary>
        /// Adds nothing to the base encoding, so both container kinds are written with the same
        /// layout.
        /// </summary>
        internal override void DisposeMethod(Stream stream)
        {
            base.DisposeMethod(stream);
        }
    }

    /// <summary>
    /// Represents PDF date object.
    /// </summary>
    public class PageHelper : BuilderDictionary
    {
        /// <summary>
        /// Parsed date. It becomes DateTime.MinValue when the byte constructor cannot parse its
        /// input.
        /// </summary>
        private DateTime lineAvailable;

        #region Constructors

        internal PageHelper(DateTime value)
        {
            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664484);

            lineAvailable = value;

            // The text is the date in the format from NavigateXmlFile(495591), followed by the
            // suffix from NavigateXmlFile(35127). ToString produces the same text.
            string valueString = value.ToString(IconConverterContextEditor.NavigateXmlFile(495591)) + IconConverterContextEditor.NavigateXmlFile(35127);

            byte[] bytes = Encoding.ASCII.GetBytes(valueString);

            int valueLength = PaneManagerContextEditor.SaveLine(1664488) + bytes.Length;
            byte[] valueLengthBytes = HidePartition(bytes.Length);
            valueLength += valueLengthBytes.Length;

            childVariable = new byte[valueLength];

            // value type
            childVariable[PaneManagerContextEditor.SaveLine(1664492)] = (byte) lastPropStore;

            // value length
            Array.Copy(valueLengthBytes, PaneManagerContextEditor.SaveLine(1664496), childVariable, PaneManagerContextEditor.SaveLine(1664500), valueLengthBytes.Length);

            // value
            Array.Copy(bytes, PaneManagerContextEditor.SaveLine(1664504), childVariable, PaneManagerContextEditor.SaveLine(1664508) + valueLengthBytes.Length, bytes.Length);

            activeMessage = (PaneManagerContextEditor.SaveLine(1664512) != 0);
        }

        /// <summary>
        /// Keeps the given bytes as the encoded value even if they do not parse. childVariable then
        /// matches the input exactly while EditSymbol may not.
        /// </summary>
        internal PageHelper(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(14715));
            }

            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664516);

            string date = Encoding.ASCII.GetString(buffer);

            // The suffix is removed before parsing, with substring bounds taken from constants.
            if (date.EndsWith(IconConverterContextEditor.NavigateXmlFile(35127)))
            {
                date = date.Substring(PaneManagerContextEditor.SaveLine(1664520), (date.Length - PaneManagerContextEditor.SaveLine(1664524)));
            }

            // The TryParseExact result is ignored: a failed parse leaves DateTime.MinValue instead
            // of throwing.
            DateTime.TryParseExact(date, IconConverterContextEditor.NavigateXmlFile(495591), CultureInfo.InvariantCulture, (DateTimeStyles) PaneManagerContextEditor.SaveLine(1664528), out lineAvailable);

            int valueLength = PaneManagerContextEditor.SaveLine(1664532) + buffer.Length;
            byte[] valueLengthBytes = HidePartition(buffer.Length);
            valueLength += valueLengthBytes.Length;

            childVariable = new byte[valueLength];

            // value type
            childVariable[PaneManagerContextEditor.SaveLine(1664536)] = (byte) lastPropStore;

            // value length
            Array.Copy(valueLengthBytes, PaneManagerContextEditor.SaveLine(1664540), childVariable, PaneManagerContextEditor.SaveLine(1664544), valueLengthBytes.Length);

            // value
            Array.Copy(buffer, PaneManagerContextEditor.SaveLine(1664548), childVariable, PaneManagerContextEditor.SaveLine(1664552) + valueLengthBytes.Length, buffer.Length);

            activeMessage = (PaneManagerContextEditor.SaveLine(1664556) != 0);
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets value of PDF date.
        /// </summary>
        public DateTime EditSymbol
        {
            get
            {
                return lineAvailable;
            }
        }

        #endregion Public properties

        #region Internal methods

        internal override int EditConfig()
        {
            return childVariable.Length;
        }

        #endregion

        /// <summary>
        /// Re-formats the parsed value, so for unparsable input it shows MinValue's text rather
        /// than the stored bytes.
        /// </summary>
        public override string ToString()
        {
            return lineAvailable.ToString(IconConverterContextEditor.NavigateXmlFile(495591)) + IconConverterContextEditor.NavigateXmlFile(35127);
        }
    }

    /// <summary>
    /// Represents PDF string.
    /// </summary>
    public class ImageEventArgs : BuilderDictionary
    {
        /// <summary>
        /// Decoded text, whose UTF-8 bytes form the encoded value.
        /// </summary>
        private string lineAvailable;

        #region Constructors

        internal ImageEventArgs(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(188177));
            }

            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664588);

            lineAvailable = value;
            RemoveProcess();
        }

        /// <summary>
        /// Null input, or input whose length equals the constant, becomes an empty string. Invalid
        /// UTF-8 sequences decode to U+FFFD, so the rebuilt bytes can differ from the input.
        /// </summary>
        internal ImageEventArgs(byte[] valueBytes)
        {
            lastPropStore = (SelectionSerializer) PaneManagerContextEditor.SaveLine(1664592);

            if (valueBytes == null || valueBytes.Length == PaneManagerContextEditor.SaveLine(1664596))
            {
                lineAvailable = string.Empty;
            }
            else
            {
                lineAvailable = Encoding.UTF8.GetString(valueBytes);
            }

            RemoveProcess();
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets value of PDF string.
        /// </summary>
        public string EditSymbol
        {
            get
            {
                return lineAvailable;
            }
        }

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// Same layout as the comment type but in UTF-8. A character such as 'é' adds two bytes to
        /// the value and to the length passed to HidePartition.
        /// </summary>
        protected override void RemoveProcess()
        {
            byte[] bytes = Encoding.UTF8.GetBytes(lineAvailable);

            int valueLength = PaneManagerContextEditor.SaveLine(1664560) + bytes.Length;
            byte[] valueLengthBytes = HidePartition(bytes.Length);
            valueLength += valueLengthBytes.Length;

            childVariable = new byte[valueLength];

            // value type
            childVariable[PaneManagerContextEditor.SaveLine(1664564)] = (byte) lastPropStore;

            // value length
            Array.Copy(valueLengthBytes, PaneManagerContextEditor.SaveLine(1664568), childVariable, PaneManagerContextEditor.SaveLine(1664572), valueLengthBytes.Length);

            // value
            Array.Copy(bytes, PaneManagerContextEditor.SaveLine(1664576), childVariable, PaneManagerContextEditor.SaveLine(1664580) + valueLengthBytes.Length, bytes.Length);

            activeMessage = (PaneManagerContextEditor.SaveLine(1664584) != 0);
        }

        #endregion

        #region Internal methods

        internal override int EditConfig()
        {
            return childVariable.Length;
        }

        #endregion

        public override string ToString()
        {
            return lineAvailable;
        }
    }
}
