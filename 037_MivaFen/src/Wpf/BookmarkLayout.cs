/*
 * A per-glyph record holding a code point (glyph), cluster, ligature id and flags, a packed
 * character-type short, flag bits, a packed component byte and two bytes reached through several
 * property aliases. ReduceDirectory fills charType once per glyph from AssemblyList, PaneScope and
 * ContextScope lookups and also ORs summary bits into a shared EditorTree. The other methods read
 * or rewrite single bit fields of charType, flags and componentInfo. Several setters guard on the
 * low five-bit category, so ReduceDirectory must run before them. The nested classes are small
 * predicates and a comparer over these bit fields.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class BookmarkLayout
    {
        #region Fields

        /// <summary>
        /// Value 16 serves two roles: it is the bit inside componentInfo tested by IncreaseAspect,
        /// and it is ORed into tree.parentWrapper when ReduceDirectory meets code point 847.
        /// </summary>
        internal const int versionPosition = 16;
        private byte category;
        private int glyph;
        private int cluster;
        private int ligatureFlags;
        private int ligatureId;
        /// <summary>
        /// Bit layout: bits 0-4 hold the category from AssemblyList.HideCommand, 0x20, 0x40 and
        /// 0x80 are single marks, and bits 8 and up hold either an AssemblyList.ConnectVector
        /// value, a ConnectionLayout, or the 0x100/0x200 marks, depending on the category.
        /// </summary>
        private short charType;
        private short flags;
        /// <summary>
        /// Bits 5-7 hold an index, bit 4 (versionPosition) is a mark and bits 0-3 hold a component
        /// number; see CloseSelection and EnableReference.
        /// </summary>
        private byte componentInfo;
        private byte markClass;
        /// <summary>
        /// firstSharedByte backs five properties (ClosePage, RebuildActivity, SelectImage,
        /// ClearPane, CleanPath) and secondSharedByte backs four (SelectOutline, SelectVector,
        /// EditSolution, ListBitmap), so writing through one alias changes what the others return.
        /// </summary>
        private byte firstSharedByte;
        private byte secondSharedByte;
        private int extra;

        #endregion Fields

        #region Constructors

        internal BookmarkLayout()
        {
        }

        internal BookmarkLayout(BookmarkLayout other)
        {
            // Copies every field from other through DetachDrive; other must not be null.
            this.DetachDrive(other);
        }

        #endregion Constructors

        #region Properties

        internal byte ResolveProject
        {
            get { return category; }
            set { category = value; }
        }
        internal int CleanServer
        {
            get { return glyph; }
            set { glyph = value; }
        }
        internal int HideSolution
        {
            get { return cluster; }
            set { cluster = value; }
        }
        internal int OpenStream
        {
            get { return ligatureFlags; }
            set { ligatureFlags = value; }
        }
        internal int ConnectFile
        {
            get { return ligatureId; }
            set { ligatureId = value; }
        }
        internal short HideWindow
        {
            get { return flags; }
            set { flags = value; }
        }
        internal byte NavigateBuilder
        {
            get { return componentInfo; }
            set { componentInfo = value; }
        }
        internal byte ReduceControl
        {
            get { return markClass; }
            set { markClass = value; }
        }
        internal byte ClosePage
        {
            get { return firstSharedByte; }
            set { firstSharedByte = value; }
        }
        internal byte SelectOutline
        {
            get { return secondSharedByte; }
            set { secondSharedByte = value; }
        }
        internal byte RebuildActivity
        {
            get { return firstSharedByte; }
            set { firstSharedByte = value; }
        }
        internal byte SelectImage
        {
            get { return firstSharedByte; }
            set { firstSharedByte = value; }
        }
        internal byte SelectVector
        {
            get { return secondSharedByte; }
            set { secondSharedByte = value; }
        }
        internal byte ClearPane
        {
            get { return firstSharedByte; }
            set { firstSharedByte = value; }
        }
        internal byte EditSolution
        {
            get { return secondSharedByte; }
            set { secondSharedByte = value; }
        }
        internal byte CleanPath
        {
            get { return firstSharedByte; }
            set { firstSharedByte = value; }
        }
        internal byte ListBitmap
        {
            get { return secondSharedByte; }
            set { secondSharedByte = value; }
        }
        internal int UnregisterStore
        {
            get { return extra; }
            set { extra = value; }
        }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            return glyph.ToString();
        }
        /// <summary>
        /// Copies all twelve fields; category and cluster go through properties, which here read
        /// and write the same fields.
        /// </summary>
        internal void DetachDrive(BookmarkLayout other)
        {
            glyph = other.glyph;
            ResolveProject = other.ResolveProject;
            cluster = other.HideSolution;
            ligatureFlags = other.ligatureFlags;
            ligatureId = other.ligatureId;
            charType = other.charType;
            flags = other.flags;
            componentInfo = other.componentInfo;
            markClass = other.markClass;
            firstSharedByte = other.firstSharedByte;
            secondSharedByte = other.secondSharedByte;
            extra = other.extra;
        }

        /// <summary>
        /// ctyp starts as the category from AssemblyList.HideCommand; code points below 0x80 get no
        /// further bits and leave tree untouched. Example: 8205 with AssemblyList.SplitAddin true
        /// gives ctyp = category | 0x20 | 0x100, and tree.parentWrapper gains 0x1 and 0x2.
        /// </summary>
        internal void ReduceDirectory(EditorTree tree)
        {
            int nti = AssemblyList.HideCommand(glyph);

            int ctyp = nti;
            if (glyph >= 0x80)
            {
                // tree.parentWrapper is only ORed, so it collects marks across every glyph
                // classified into the same tree.
                tree.parentWrapper |= 0x1;

                // The 0x100, 0x200 and 0x40 cases below are reached only when
                // AssemblyList.SplitAddin accepts the glyph; each glyph takes at most one of them.
                if (AssemblyList.SplitAddin(glyph))
                {
                    tree.parentWrapper |= 0x2;
                    ctyp |= 0x20;

                    if (glyph == 8204)
                    { // ZWNJ
                        // ZWNJ adds its own bit next to the ZWJ bit.
                        ctyp |= 0x200;
                    }
                    else if (glyph == 8205)
                    { // ZWJ
                        ctyp |= 0x100;
                    }
                    else if (PaneScope.SortImage(glyph, 6155, 6157, 6159, 6159))
                    {
                        ctyp |= 0x40;
                    }
                    else if (PaneScope.SortImage(glyph, 917536, 917631))
                    {
                        ctyp |= 0x40;
                    }
                    else if (glyph == 847)
                    { // CGJ
                        tree.parentWrapper |= versionPosition;
                        ctyp |= 0x40;
                    }
                }
                // This test looks at the category, not the code point; when it passes, 0x80 is set
                // and the AssemblyList.ConnectVector result fills bits 8 and up, ORed together
                // with any 0x100/0x200 mark already there.
                if (ContextScope.UnregisterStore(nti))
                {
                    ctyp |= 0x80;
                    ctyp |= (AssemblyList.ConnectVector(glyph) << 8);
                }
            }
            // The cast keeps only the low 16 bits of ctyp.
            charType = (short)ctyp;
        }

        /// <summary>
        /// Returns the five-bit category, 0 to 31; SelectServer, ViewBookmark and ToggleAssistant
        /// all decide on it.
        /// </summary>
        internal int DisableGroup()
        {
            return charType & 0x1f;
        }

        /// <summary>
        /// Keeps bits 0x20, 0x40 and 0x80, clears bits 8 and up, and ORs value unmasked, so any bit
        /// of value above 0x1f also lands in those marks. Example: charType 0x1A5 with
        /// SaveConfig(3) gives 0xA0 | 3 = 0xA3.
        /// </summary>
        internal void SaveConfig(int value)
        {
            charType = (short)(value | (charType & 0xe0));
        }

        /// <summary>
        /// Returns bits 8 and up only for categories ContextScope.UnregisterStore accepts,
        /// otherwise 0. The shift is on the signed short promoted to int, so a set top bit yields a
        /// negative result.
        /// </summary>
        internal int JoinDisk()
        {
            return ToggleAssistant() ? (charType >> 8) : 0;
        }

        /// <summary>
        /// Ignored unless the category passes the same check as JoinDisk; the low byte (category
        /// and marks) is kept.
        /// </summary>
        internal void SearchToolbox(int value)
        {
            if (!ToggleAssistant())
                return;
            charType = (short)((value << 8) | (charType & 0xff));
        }

        /// <summary>
        /// Same predicate ReduceDirectory uses when it decides to store a value in bits 8 and up.
        /// </summary>
        internal bool ToggleAssistant()
        {
            return ContextScope.UnregisterStore(charType & 0x1f);
        }

        internal bool AttachBuilder()
        {
            return (flags & 8) != 0;
        }

        /// <summary>
        /// For category 29, bits 8 and up are read and written as a ConnectionLayout instead of the
        /// JoinDisk value.
        /// </summary>
        internal bool SelectServer()
        {
            return DisableGroup() == 29;
        }

        internal ConnectionLayout SaveBuilder()
        {
            return SelectServer() ? (ConnectionLayout)(charType >> 8) : ConnectionLayout.generator;
        }

        /// <summary>
        /// A no-op unless the category is 29; the low byte is kept.
        /// </summary>
        internal void CloneXmlFile(ConnectionLayout layout)
        {
            if (!SelectServer())
                return;
            charType = (short)(((int)layout << 8) | (charType & 0xff));
        }

        /// <summary>
        /// ExitDevice, PublishDomain and ReduceComponent set, clear and test the 0x80 mark that
        /// ReduceDirectory also sets.
        /// </summary>
        internal void ExitDevice()
        {
            charType |= 0x80;
        }

        internal void PublishDomain()
        {
            charType &= ~0x80;
        }

        internal bool ReduceComponent()
        {
            return (charType & 0x80) != 0;
        }

        /// <summary>
        /// The 0x100 and 0x200 marks are the ones ReduceDirectory sets for 8205 and 8204; the three
        /// checks below count them only when the category is 1.
        /// </summary>
        internal bool ViewBookmark()
        {
            return DisableGroup() == 1;
        }

        internal bool FreeToolbox()
        {
            return ViewBookmark() && ((charType & 0x100) != 0);
        }

        internal bool CheckMenu()
        {
            return ViewBookmark() && ((charType & 0x200) != 0);
        }

        internal bool ShowForm()
        {
            return ViewBookmark() && ((charType & 0x300) != 0);
        }

        internal bool RebuildForm()
        {
            return (flags & 4) != 0;
        }

        internal bool BuildDialog()
        {
            return (flags & 0x20) != 0;
        }

        internal bool DisconnectPlugin()
        {
            return (flags & 0x40) != 0;
        }

        /// <summary>
        /// Clears flag bits 0x20 and 0x40 together, so BuildDialog, DisconnectPlugin and HideVector
        /// all return false afterwards.
        /// </summary>
        internal void ToggleDockingPane()
        {
            flags = (short)(flags & ~0x60);
        }

        internal bool HideVector()
        {
            return BuildDialog() && !DisconnectPlugin();
        }

        /// <summary>
        /// True when ReduceDirectory set 0x20 (glyph accepted by AssemblyList.SplitAddin) and flag
        /// bit 0x10 is clear; SelectNetwork clears that flag bit.
        /// </summary>
        internal bool ReplaceComponent()
        {
            return ((charType & 0x20) != 0) && !NavigateTeltanex();
        }

        internal bool NavigateTeltanex()
        {
            return (flags & 0x10) != 0;
        }
        internal void SelectNetwork()
        {
            flags = (short)(flags & ~0x10);
        }
        internal bool UncheckControl()
        {
            return (flags & 2) != 0;
        }

        /// <summary>
        /// Like ReplaceComponent but also requires 0x40 clear, which excludes the 6155-range,
        /// 917536-917631 and 847 cases until FreeStub clears 0x40.
        /// </summary>
        internal bool CheckRegistry()
        {
            return ((charType & 0x60) == 0x20) && !NavigateTeltanex();
        }

        internal void QuoteSymbol(int id)
        {
            QuoteSymbol(id, 0);
        }

        /// <summary>
        /// The low three bits of ligatureFlags change only when the id changes; repeating the same
        /// id keeps them. Example: ligatureFlags 0x1D, a new id and component 10 give (0x1D &amp;
        /// ~7) | 2 = 0x1A.
        /// </summary>
        internal void QuoteSymbol(int id, int component)
        {
            if (ligatureId != id)
                ligatureFlags = (ligatureFlags & ~0x07) | (component & 7);
            ligatureId = id;
        }

        internal void FreeStub()
        {
            charType &= ~0x40;
        }

        internal int FormatFunction()
        {
            return componentInfo >> 5;
        }

        /// <summary>
        /// Returns the low nibble only when flag bit 4 and the componentInfo mark are both set;
        /// otherwise 1.
        /// </summary>
        internal int ExtractView()
        {
            return (((flags & 4) != 0) && IncreaseAspect()) ? (componentInfo & 0xF) : 1;
        }

        /// <summary>
        /// Returns 0 when the componentInfo mark is set, otherwise the low nibble.
        /// </summary>
        internal int GenerateForm()
        {
            return IncreaseAspect() ? 0 : (componentInfo & 0xF);
        }

        /// <summary>
        /// The index is shifted into bits 5-7 and the mark is set. Example: index 2, component 3
        /// give 64 | 16 | 3 = 83; index bits above 7 are lost in the byte cast.
        /// </summary>
        internal void CloseSelection(int index, int component)
        {
            componentInfo = (byte)((index << 5) | versionPosition | (component & 0xF));
        }

        internal void TestCondition(int component)
        {
            EnableReference(0, component);
        }

        internal void EnableReference(int index, int component)
        {
            // Same packing without the mark, so IncreaseAspect returns false afterwards and
            // GenerateForm returns the component.
            componentInfo = (byte)((index << 5) | (component & 0xF));
        }

        private bool IncreaseAspect()
        {
            return (componentInfo & versionPosition) != 0;
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Base pair predicate that always answers false; the subclasses below override it.
        /// </summary>
        internal class ResourceType
        {
            internal virtual bool PrintForm(BookmarkLayout first, BookmarkLayout second)
            {
                return false;
            }
        }

        internal class DatabaseSerializer : ResourceType
        {
            /// <summary>
            /// Looks only at second's 0x80 mark; first is ignored.
            /// </summary>
            internal override bool PrintForm(BookmarkLayout first, BookmarkLayout second)
            {
                return second.ReduceComponent();
            }
        }

        internal class ViewSettings : ResourceType
        {
            internal override bool PrintForm(BookmarkLayout first, BookmarkLayout second)
            {
                // Compares ligature ids (ConnectFile reads ligatureId).
                return first.ConnectFile == second.ConnectFile;
            }
        }

        internal class AssistantContext : IComparer<BookmarkLayout>
        {
            #region IComparer<BookmarkLayout> Members

            /// <summary>
            /// Orders by the JoinDisk value; items whose category fails the ContextScope check read
            /// as 0 and compare equal to each other and to any item holding 0.
            /// </summary>
            public int Compare(BookmarkLayout x, BookmarkLayout y)
            {
                int xGpos = x.JoinDisk();
                int yGpos = y.JoinDisk();
                // Returns exactly -1, 0 or 1.
                return xGpos < yGpos ? -1 : (xGpos == yGpos ? 0 : 1);
            }

            #endregion
        }

        /// <summary>
        /// Base single-item predicate that always answers false; SelectionToken overrides it.
        /// </summary>
        internal class ReferenceSet
        {
            internal virtual bool PrintForm(BookmarkLayout item)
            {
                return false;
            }
        }

        internal class SelectionToken : ReferenceSet
        {
            internal override bool PrintForm(BookmarkLayout item)
            {
                return item.ReplaceComponent();
            }
        }

        #endregion Nested Types
    }
}
