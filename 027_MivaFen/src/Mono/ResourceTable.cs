/*
 * Stores one shaping record per character or glyph: a code point, a mask, a cluster and several
 * bit-packed property fields. ExitBuilder fills unicodeProps from the code point: the category
 * sits in the low five bits, flags in bits 5 to 7, and a category-dependent value in the high
 * byte, which the accessor methods read and rewrite. glyphProps and ligatureProps are likewise
 * read as individual bit flags and small packed numbers. The nested classes wrap these queries as
 * overridable predicates and a comparer, so callers can test or sort records without knowing the
 * bit layout.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class ResourceTable
    {
        #region Private Fields

        private byte byteData;

        private int codePoint;

        private int intData;

        private int mask;

        private int cluster;

        /// <summary>
        /// unicodeProps has no property. It is read and written only through the methods below,
        /// which keep its bit layout in step.
        /// </summary>
        private short unicodeProps;

        private short glyphProps;

        private byte ligatureProps;

        private byte auxByte1;

        private byte auxByte2;

        private byte auxByte3;

        private int auxInt;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// The value 0x10 is used both as the flag bit inside ligatureProps and as a bit set in the
        /// context's fontInstance.
        /// </summary>
        internal const int managerHandle = 0x10;

        internal ResourceTable()
        {
        }

        internal ResourceTable(ResourceTable source)
        {
            // The copy constructor relies on CloseAssembly copying every field, including
            // unicodeProps, which has no property.
            CloseAssembly(source);
        }
        #endregion Internal Constructors

        #region Internal Properties

        internal byte UpdateConfig
        {
            get
            {
                return byteData;
            }
            set
            {
                byteData = value;
            }
        }

        internal int AddMemory
        {
            get
            {
                return codePoint;
            }
            set
            {
                codePoint = value;
            }
        }

        internal int CleanConnection
        {
            get
            {
                return intData;
            }
            set
            {
                intData = value;
            }
        }

        internal int DisableSolution
        {
            get
            {
                return mask;
            }
            set
            {
                mask = value;
            }
        }

        internal int ExitComponent
        {
            get
            {
                return cluster;
            }
            set
            {
                cluster = value;
            }
        }

        internal short UnregisterSelection
        {
            get
            {
                return glyphProps;
            }
            set
            {
                glyphProps = value;
            }
        }

        internal byte EnablePlugin
        {
            get
            {
                return ligatureProps;
            }
            set
            {
                ligatureProps = value;
            }
        }

        internal byte ViewAddin
        {
            get
            {
                return auxByte1;
            }
            set
            {
                auxByte1 = value;
            }
        }

        internal byte Register
        {
            get
            {
                return auxByte2;
            }
            set
            {
                auxByte2 = value;
            }
        }

        internal byte ResolveTeltanex
        {
            get
            {
                return auxByte3;
            }
            set
            {
                auxByte3 = value;
            }
        }

        /// <summary>
        /// DisconnectStream, BuildProcess, ClonePage, UnregisterActivator and Register all share
        /// auxByte2, and ResolveTeltanex, JoinPartition, DeployOutline and BuildCondition share
        /// auxByte3. Writing any one of them changes the others.
        /// </summary>
        internal byte DisconnectStream
        {
            get
            {
                return auxByte2;
            }
            set
            {
                auxByte2 = value;
            }
        }

        internal byte BuildProcess
        {
            get
            {
                return auxByte2;
            }
            set
            {
                auxByte2 = value;
            }
        }

        internal byte JoinPartition
        {
            get
            {
                return auxByte3;
            }
            set
            {
                auxByte3 = value;
            }
        }

        internal byte ClonePage
        {
            get
            {
                return auxByte2;
            }
            set
            {
                auxByte2 = value;
            }
        }

        internal byte DeployOutline
        {
            get
            {
                return auxByte3;
            }
            set
            {
                auxByte3 = value;
            }
        }

        internal byte UnregisterActivator
        {
            get
            {
                return auxByte2;
            }
            set
            {
                auxByte2 = value;
            }
        }

        internal byte BuildCondition
        {
            get
            {
                return auxByte3;
            }
            set
            {
                auxByte3 = value;
            }
        }

        internal int ExitDrive
        {
            get
            {
                return auxInt;
            }
            set
            {
                auxInt = value;
            }
        }

        #endregion Internal Properties

        #region Public Methods

        /// <summary>
        /// Преобразует текущий экземпляр в эквивалентное строковое представление.
        /// </summary>
        /// <returns>Строка, представляющая текущий объект.</returns>
        public override string ToString()
        {
            // The code point is returned in decimal; no other field affects the text.
            return codePoint.ToString();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Инициализирует значения полей данного экземпляра с использованием переданного экземпляра в качестве образца.
        /// </summary>
        /// <param name="source">Экземпляр, который используется как образец для инициализации.</param>
        internal void CloseAssembly(ResourceTable source)
        {
            codePoint = source.codePoint;
            byteData = source.UpdateConfig;
            intData = source.CleanConnection;
            mask = source.mask;
            cluster = source.cluster;
            unicodeProps = source.unicodeProps;
            glyphProps = source.glyphProps;
            ligatureProps = source.ligatureProps;
            auxByte1 = source.auxByte1;
            auxByte2 = source.auxByte2;
            auxByte3 = source.auxByte3;
            auxInt = source.auxInt;
        }

        #endregion Private Methods

        /// <summary>
        /// Code points below 0x80 keep only the category and leave the context untouched. Higher
        /// code points mark bit 0 of the context and may add flags.
        /// </summary>
        internal void ExitBuilder(EditorType context)
        {
            int category = SelectionProvider.FormatProject(codePoint);
            int props = category;

            if (codePoint >= 0x80)
            {
                context.fontInstance |= 1;

                if (SelectionProvider.ListDevice(codePoint))
                {
                    // Code points that pass ListDevice get bit 0x20. A few specific code points or
                    // ranges also get 0x100, 0x200 or 0x40, and one of them also sets the
                    // managerHandle bit in the context.
                    context.fontInstance |= 2;

                    props |= 32;

                    if (codePoint == 0x200C)
                    {
                        props |= 0x200;
                    }

                    else if (codePoint == 0x200D)
                    {
                        props |= 256;
                    }

                    else if (ActivatorTree.TestSymbol(codePoint, 0x180B, 0x180D, 0x180F, 0x180F))
                    {
                        props |= 64;
                    }

                    else if (ActivatorTree.TestSymbol(codePoint, 0xE0020, 0xE007F))
                    {
                        props |= 64;
                    }
                    else if (codePoint == 0x34F)
                    {
                        context.fontInstance |= managerHandle;
                        props |= 64;
                    }
                }

                if (SelectionOptions.ExitBuilder(category))
                {
                    props |= 128;
                    // The value from SelectionProvider.DeleteToolbox fills the high byte, ORed
                    // with any 0x100 or 0x200 bits already set above.
                    props |= SelectionProvider.DeleteToolbox(codePoint) << 8;
                }
            }

            unicodeProps = (short)props;
        }

        internal int IncreaseAddin()
        {
            return unicodeProps & 0x1F;
        }

        internal void CleanProcess(int category)
        {
            // The new category replaces the low five bits and bits 5 to 7 are kept, but the high
            // byte is cleared. For example, 0x1A5 with category 3 becomes 0xA3.
            unicodeProps = (short)(category | (unicodeProps & 0xE0));
        }

        internal int RemoveDialog()
        {
            if (!RemoveConnection())
            {
                return 0;
            }

            // The high byte is returned only when the category passes the check. Because
            // unicodeProps is a short, the shift copies the sign bit, so a stored 0x80 in the high
            // byte reads back as -128.
            return unicodeProps >> 8;
        }

        internal void SaveConnection(int value)
        {
            if (!RemoveConnection())
            {
                return;
            }

            // The low byte, holding the category and flags, is kept, and only the low 8 bits of
            // value survive the cast to short.
            unicodeProps = (short)((value << 8) | (unicodeProps & 0xFF));
        }

        internal bool RemoveConnection()
        {
            return SelectionOptions.ExitBuilder(unicodeProps & 0x1F);
        }

        internal bool ProcessLine()
        {
            return (glyphProps & 8) != 0;
        }

        internal bool ReplaceTeltanex()
        {
            return IncreaseAddin() == 29;
        }

        internal ImageInvoker UnregisterBitmap()
        {
            if (!ReplaceTeltanex())
            {
                return ImageInvoker.optionsCache;
            }

            // Category 29 stores an ImageInvoker in the high byte. Other categories report
            // optionsCache instead.
            return (ImageInvoker)(unicodeProps >> 8);
        }

        internal void ClearAddin(ImageInvoker value)
        {
            if (!ReplaceTeltanex())
            {
                return;
            }

            unicodeProps = (short)(((int)value << 8) | (unicodeProps & 0xFF));
        }

        internal void InsertTextFile()
        {
            unicodeProps |= 0x80;
        }

        internal void PublishReference()
        {
            unicodeProps &= ~0x80;
        }

        internal bool ListRegistry()
        {
            return (unicodeProps & 0x80) != 0;
        }

        internal bool ShowStub()
        {
            return IncreaseAddin() == 1;
        }

        internal bool IncreaseAction()
        {
            return ShowStub() && (unicodeProps & 0x100) != 0;
        }

        internal bool ProcessDomain()
        {
            return ShowStub() && (unicodeProps & 0x200) != 0;
        }

        internal bool RemoveView()
        {
            // This is true when either 0x100 or 0x200 is set on a category-1 record.
            return ShowStub() && (unicodeProps & 0x300) != 0;
        }

        internal bool LoadReference()
        {
            return (glyphProps & 4) != 0;
        }

        internal bool UnregisterDeployment()
        {
            return (glyphProps & 0x20) != 0;
        }

        internal bool FreeAspect()
        {
            return (glyphProps & 0x40) != 0;
        }

        internal void ToggleCommand()
        {
            // Both the 0x20 and 0x40 glyph bits are cleared together, so afterwards both
            // UnregisterDeployment and FreeAspect return false.
            glyphProps &= unchecked((short)~0x60);
        }

        internal bool FormatBitmap()
        {
            return UnregisterDeployment() && !FreeAspect();
        }

        internal bool RegisterAction()
        {
            if ((unicodeProps & 0x20) != 0)
            {
                return !UncheckAspect();
            }

            return false;
        }

        internal bool UncheckAspect()
        {
            return (glyphProps & 0x10) != 0;
        }

        internal void QuoteDockingPane()
        {
            glyphProps &= unchecked((short)~0x10);
        }

        internal bool ConnectStub()
        {
            return (glyphProps & 2) != 0;
        }

        internal bool ReplaceView()
        {
            // This requires bit 0x20 set and bit 0x40 clear in unicodeProps, and the 0x10 glyph
            // bit clear.
            if ((unicodeProps & 0x60) == 0x20)
            {
                return !UncheckAspect();
            }

            return false;
        }

        internal void OrderForm(int newCluster)
        {
            OrderForm(newCluster, 0);
        }

        internal void OrderForm(int newCluster, int newMask)
        {
            if (cluster != newCluster)
            {
                // The low three mask bits are replaced only when the cluster actually changes; the
                // higher mask bits are always kept. For example, mask 0x0D with newMask 2 becomes
                // 0x0A, while an unchanged cluster leaves the mask as it is.
                mask = (mask & unchecked((int)0xFFFFFFF8)) | (newMask & 0x07);
            }

            cluster = newCluster;
        }

        internal void OpenAddin()
        {
            unicodeProps &= ~0x40;
        }

        internal int EditSolution()
        {
            // The top three bits of ligatureProps hold the ligature id, so the result ranges from
            // 0 to 7.
            return ligatureProps >> 5;
        }

        /// <summary>
        /// Returns the low four bits only when the managerHandle flag is set; otherwise it returns
        /// 1.
        /// </summary>
        internal int PrintOutline()
        {
            if (glyphProps * 4 != 0)
            {
                if (HasBaseFlag())
                {
                    return ligatureProps & 0x0F;
                }
            }

            return 1;
        }

        internal int BuildDatabase()
        {
            if (HasBaseFlag())
            {
                return 0;
            }

            // With the flag set the result is 0; otherwise it is the component number in the low
            // four bits.
            return ligatureProps & 0x0F;
        }

        internal void RegisterPane(int ligatureId, int component)
        {
            // For example, ligature id 3 with component 2 packs to 0x60 | 0x10 | 2 = 0x72. Ids
            // above 7 lose their high bits in the byte cast.
            ligatureProps = (byte)((ligatureId << 5) | managerHandle | (component & 0x0F));
        }

        internal void TestDisk(int component)
        {
            SelectPath(0, component);
        }

        internal void SelectPath(int ligatureId, int component)
        {
            // This is the same packing as RegisterPane but without the flag bit, so HasBaseFlag
            // returns false afterwards.
            ligatureProps = (byte)((ligatureId << 5) | (component & 0x0F));
        }

        private bool HasBaseFlag()
        {
            return (ligatureProps & managerHandle) != 0;
        }

        /// <summary>
        /// A base predicate over a pair of records whose default always answers false; the
        /// subclasses override it.
        /// </summary>
        internal class QueueQueue
        {
            public QueueQueue()
            {

            }

            internal virtual bool GenerateFunction(ResourceTable first, ResourceTable second)
            {
                return false;
            }
        }

        internal class DomainStream : QueueQueue
        {
            public DomainStream()
            {

            }

            internal override bool GenerateFunction(ResourceTable first, ResourceTable second)
            {
                // Only the second record is tested, for bit 0x80 of its unicodeProps; the first is
                // ignored.
                return second.ListRegistry();
            }
        }

        internal class WindowSerializer : QueueQueue
        {
            public WindowSerializer()
            {

            }

            internal override bool GenerateFunction(ResourceTable first, ResourceTable second)
            {
                // Two records match when they belong to the same cluster.
                return first.ExitComponent == second.ExitComponent;
            }
        }

        internal class MenuItemLayout : IComparer<ResourceTable>
        {
            public MenuItemLayout()
            {

            }

            /// <summary>
            /// Records are ordered by the high-byte value from RemoveDialog, and records whose
            /// category fails the check count as 0. A null argument throws when its method is
            /// called.
            /// </summary>
            public int Compare(ResourceTable x, ResourceTable y)
            {
                int xValue = x.RemoveDialog();
                int yValue = y.RemoveDialog();

                if (xValue < yValue)
                {
                    return -1;
                }

                if (xValue == yValue)
                {
                    return 0;
                }

                return 1;
            }
        }

        internal class ClientInfo
        {
            public ClientInfo()
            {

            }

            /// <summary>
            /// A predicate over a single record whose default always answers false.
            /// </summary>
            internal virtual bool GenerateFunction(ResourceTable item)
            {
                return false;
            }
        }

        internal class CommandInvoker : ClientInfo
        {
            public CommandInvoker()
            {

            }

            internal override bool GenerateFunction(ResourceTable item)
            {
                // True for records with unicodeProps bit 0x20 set and glyph bit 0x10 clear.
                return item.RegisterAction();
            }
        }
    }
}
