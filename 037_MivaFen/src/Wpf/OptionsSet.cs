/*
 * Holds the state of one shaped character: a code point, its cluster, a mask and packed bit
 * fields. unicodeProperties keeps a category in its low 5 bits, flags 32, 64 and 128 above that,
 * and an extra value in its high byte. ligatureProperties keeps an id in bits 5 to 7, a flag 16
 * and a count in its low 4 bits. ExtractGroup fills unicodeProperties from the code point and
 * records summary bits on a SolutionResolver; the other methods read or edit single fields. Nested
 * classes supply pluggable predicates and a comparer over these objects.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    class OptionsSet
    {
        private byte kind;
        private int codePoint;
        private int index;
        private int mask;
        private int cluster;
        /// <summary>
        /// No property exposes this field; it is changed only through ExtractGroup and the bit
        /// methods below.
        /// </summary>
        private short unicodeProperties;
        private short glyphProperties;
        private byte ligatureProperties;
        private byte shaperByte;
        private byte shaperData1;
        private byte shaperData2;
        private int shaperValue;

        internal const int reasonPosition = 16;

        internal OptionsSet()
        {
        }

        /// <summary>
        /// Copies every field of other, so a null other throws a NullReferenceException.
        /// </summary>
        internal OptionsSet(OptionsSet other)
        {
            CopyDockingPane(other);
        }

        internal byte LoadMemory
        {
            get
            {
                return kind;
            }

            set
            {
                kind = value;
            }
        }

        internal int AddRegistry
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

        internal int AddPackage
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }

        internal int BatchBuildProject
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

        internal int OrderMenu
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

        internal short DisposeTextFile
        {
            get
            {
                return glyphProperties;
            }

            set
            {
                glyphProperties = value;
            }
        }

        internal byte FormatTextFile
        {
            get
            {
                return ligatureProperties;
            }

            set
            {
                ligatureProperties = value;
            }
        }

        internal byte AttachAssistant
        {
            get
            {
                return shaperByte;
            }

            set
            {
                shaperByte = value;
            }
        }

        internal byte AttachFunction
        {
            get
            {
                return shaperData1;
            }

            set
            {
                shaperData1 = value;
            }
        }

        internal byte PrintMemory
        {
            get
            {
                return shaperData2;
            }

            set
            {
                shaperData2 = value;
            }
        }

        /// <summary>
        /// ShowBuilder, ShowDisk, DetachRegistry and SaveLine all alias shaperData1, as
        /// AttachFunction does, so writing any one of them changes what the others return.
        /// </summary>
        internal byte ShowBuilder
        {
            get
            {
                return shaperData1;
            }

            set
            {
                shaperData1 = value;
            }
        }

        internal byte ShowDisk
        {
            get
            {
                return shaperData1;
            }

            set
            {
                shaperData1 = value;
            }
        }

        /// <summary>
        /// AddProcess, DisposeTreeNode and SearchProcess alias shaperData2 in the same way that
        /// PrintMemory does.
        /// </summary>
        internal byte AddProcess
        {
            get
            {
                return shaperData2;
            }

            set
            {
                shaperData2 = value;
            }
        }

        internal byte DetachRegistry
        {
            get
            {
                return shaperData1;
            }

            set
            {
                shaperData1 = value;
            }
        }

        internal byte DisposeTreeNode
        {
            get
            {
                return shaperData2;
            }

            set
            {
                shaperData2 = value;
            }
        }

        internal byte SaveLine
        {
            get
            {
                return shaperData1;
            }

            set
            {
                shaperData1 = value;
            }
        }

        internal byte SearchProcess
        {
            get
            {
                return shaperData2;
            }

            set
            {
                shaperData2 = value;
            }
        }

        internal int CleanDirectory
        {
            get
            {
                return shaperValue;
            }

            set
            {
                shaperValue = value;
            }
        }

        public override string ToString()
        {
            return codePoint.ToString();
        }

        /// <summary>
        /// Copies all twelve fields. Every field is a value type, so the copy shares no state with
        /// other afterwards.
        /// </summary>
        internal void CopyDockingPane(OptionsSet other)
        {
            codePoint = other.codePoint;
            kind = other.LoadMemory;
            index = other.AddPackage;
            mask = other.mask;
            cluster = other.cluster;
            unicodeProperties = other.unicodeProperties;
            glyphProperties = other.glyphProperties;
            ligatureProperties = other.ligatureProperties;
            shaperByte = other.shaperByte;
            shaperData1 = other.shaperData1;
            shaperData2 = other.shaperData2;
            shaperValue = other.shaperValue;
        }

        /// <summary>
        /// Rebuilds unicodeProperties from scratch, so any flags or high-byte value set earlier are
        /// lost. Code points below 128 keep only the category. From 128 up, resolver.optionsLength
        /// gains bit 1. If VectorDesigner.ListMenu accepts the point, the resolver also gains bit 2
        /// and the point gets flag 32, plus 256 for 8205, or 64 for the listed ranges and for 847.
        /// Resolver bits are ORed in, so they build up across characters.
        /// </summary>
        internal void ExtractGroup(SolutionResolver resolver)
        {
            int category = VectorDesigner.UncheckBookmark(codePoint);

            int properties = category;

            if (codePoint >= 128)
            {
                resolver.optionsLength |= 1;

                if (VectorDesigner.ListMenu(codePoint))
                {
                    resolver.optionsLength |= 2;

                    properties |= 32;

                    if (codePoint == 8204)
                    {
                        properties |= 32;
                    }
                    else if (codePoint == 8205)
                    {
                        properties |= 256;
                    }
                    else if (BookmarkQueue.BatchBuildTemplate(codePoint, 6155, 6157, 6159, 6159))
                    {
                        properties |= 64;
                    }
                    else if (BookmarkQueue.BatchBuildTemplate(codePoint, 917536, 917631))
                    {
                        properties |= 64;
                    }
                    else if (codePoint == 847)
                    {
                        // Code point 847 is the only case that also sets bit 16 (reasonPosition)
                        // on the resolver.
                        resolver.optionsLength |= reasonPosition;

                        properties |= 64;
                    }
                }

                // When the category passes AssemblyScope.SearchProcess, flag 128 is set and the
                // high byte receives VectorDesigner.PrintToolbar's value, which ExitDrive later
                // returns.
                if (AssemblyScope.SearchProcess(category))
                {
                    properties |= 128;

                    properties |= VectorDesigner.PrintToolbar(codePoint) << 8;
                }
            }

            // The cast keeps only the low 16 bits. A high-byte value of 128 or more becomes
            // negative here, and ExitDrive then returns it sign-extended, so 128 reads back as
            // -128.
            unicodeProperties = (short)properties;
        }

        internal int ShowAspect()
        {
            return unicodeProperties & 0x1F;
        }

        /// <summary>
        /// Replaces the category and keeps flags 32, 64 and 128 (mask 224), but it clears the high
        /// byte. Example: 0x0185 with category 3 gives 0x83.
        /// </summary>
        internal void CloneLine(int category)
        {
            unicodeProperties = (short)(category | (unicodeProperties & 224));
        }

        /// <summary>
        /// Returns the high byte only while the category passes AssemblyScope.SearchProcess and
        /// returns 0 otherwise; this is the key WindowList sorts by.
        /// </summary>
        internal int ExitDrive()
        {
            if (!UnregisterBitmap())
            {
                return 0;
            }

            return unicodeProperties >> 8;
        }

        /// <summary>
        /// Writes the high byte and keeps the low 8 bits, but only for a category that passes
        /// AssemblyScope.SearchProcess; for any other category the call does nothing.
        /// </summary>
        internal void DeployDeployment(int value)
        {
            if (!UnregisterBitmap())
            {
                return;
            }

            unicodeProperties = (short)((value << 8) | (unicodeProperties & 255));
        }

        internal bool UnregisterBitmap()
        {
            return AssemblyScope.SearchProcess(unicodeProperties & 0x1F);
        }

        internal bool FreeOutline()
        {
            return (glyphProperties & 8) != 0;
        }

        internal bool ProcessTextFile()
        {
            return ShowAspect() == 29;
        }

        /// <summary>
        /// Category 29 uses the high byte to hold a PackageAttribute. For any other category,
        /// PackageAttribute.dataPosition is returned instead.
        /// </summary>
        internal PackageAttribute ExitTextFile()
        {
            if (!ProcessTextFile())
            {
                return PackageAttribute.dataPosition;
            }

            return (PackageAttribute)(unicodeProperties >> 8);
        }

        internal void AttachOptions(PackageAttribute value)
        {
            if (!ProcessTextFile())
            {
                return;
            }

            unicodeProperties = (short)(((int)value << 8) | (unicodeProperties & 255));
        }

        /// <summary>
        /// ResolveNetwork, UncheckNode and DisableToolbar set, clear and test flag 128, the same
        /// bit ExtractGroup sets for categories that carry a high-byte value.
        /// </summary>
        internal void ResolveNetwork()
        {
            unicodeProperties |= 128;
        }

        internal void UncheckNode()
        {
            unicodeProperties = (short)(unicodeProperties & ~128);
        }

        internal bool DisableToolbar()
        {
            return (unicodeProperties & 128) != 0;
        }

        internal bool SearchPlugin()
        {
            return ShowAspect() == 1;
        }

        /// <summary>
        /// Flag 256 shares its bit with the high byte that ExitDrive and ExitTextFile read.
        /// </summary>
        internal bool JoinRegistry()
        {
            return SearchPlugin() && ((unicodeProperties & (256)) != 0);
        }

        internal bool InsertStore()
        {
            return SearchPlugin() && ((unicodeProperties & 32) != 0);
        }

        /// <summary>
        /// True for category 1 when flag 32 or flag 256 is set.
        /// </summary>
        internal bool UpdateMethod()
        {
            return SearchPlugin() && ((unicodeProperties & (256 + 32)) != 0);
        }

        internal bool OpenStore()
        {
            return (glyphProperties & 4) != 0;
        }

        internal bool RegisterAddin()
        {
            return (glyphProperties & 32) != 0;
        }

        internal bool ExtractImage()
        {
            return (glyphProperties & 64) != 0;
        }

        internal void RebuildFunction()
        {
            glyphProperties = (short)(glyphProperties & ~(32 | 64));
        }

        /// <summary>
        /// True when glyph bit 32 is set and bit 64 is clear; RebuildFunction clears both bits.
        /// </summary>
        internal bool EditAspect()
        {
            if (RegisterAddin())
            {
                return !ExtractImage();
            }

            return false;
        }

        internal bool CleanSymbol()
        {
            if ((unicodeProperties & 32) != 0)
            {
                return !FreeStub();
            }

            return false;
        }

        internal bool FreeStub()
        {
            return (glyphProperties & reasonPosition) != 0;
        }

        internal void ViewRegistry()
        {
            glyphProperties = (short)(glyphProperties & ~reasonPosition);
        }

        internal bool UnregisterFunction()
        {
            return (glyphProperties & 2) != 0;
        }

        /// <summary>
        /// Tests flags 32 and 64 together: true only when 32 is set, 64 is clear and glyph bit 16
        /// is clear. Value 0x20 passes, 0x60 does not.
        /// </summary>
        internal bool ClearResource()
        {
            if ((unicodeProperties & (96)) == 32)
            {
                return !FreeStub();
            }

            return false;
        }

        internal void IncreaseCondition(int value)
        {
            IncreaseCondition(value, 0);
        }

        /// <summary>
        /// The mask's low 3 bits are replaced by flags only when the cluster actually changes; -8
        /// keeps every other bit. Example: mask 13, flags 2 and a new cluster give (13 &amp; -8) |
        /// 2 = 10. Repeating the same cluster leaves mask unchanged.
        /// </summary>
        internal void IncreaseCondition(int value, int flags)
        {
            if (cluster != value)
            {
                mask = (mask & -8) | flags & 7;
            }

            cluster = value;
        }

        internal void AllocateForm()
        {
            unicodeProperties = (short)(unicodeProperties & ~64);
        }

        /// <summary>
        /// Reads bits 5 to 7 of ligatureProperties, the id stored by ViewTextFile or
        /// RegisterAssembly.
        /// </summary>
        internal int UnregisterXmlFile()
        {
            return ligatureProperties >> 5;
        }

        /// <summary>
        /// Returns the low 4 bits only when glyphProperties is nonzero and flag 16 of
        /// ligatureProperties is set; every other case yields 1.
        /// </summary>
        internal int QuoteCondition()
        {
            if (glyphProperties * 4 != 0)
            {
                if (SortWindow())
                {
                    return ligatureProperties & 0xF;
                }
            }

            return 1;
        }

        /// <summary>
        /// Uses the opposite condition: returns the low 4 bits while flag 16 is clear, and 0 when
        /// it is set.
        /// </summary>
        internal int DisconnectTreeNode()
        {
            if (SortWindow())
            {
                return 0;
            }

            return ligatureProperties & 0xF;
        }

        /// <summary>
        /// Packs id, flag 16 and count into one byte; ids above 7 lose their high bits in the cast.
        /// Example: id 2 and count 3 give 64 | 16 | 3 = 83, after which UnregisterXmlFile returns 2
        /// and DisconnectTreeNode returns 0.
        /// </summary>
        internal void ViewTextFile(int id, int count)
        {
            ligatureProperties = (byte)(((id) << (5)) | reasonPosition | (count & 0xF));
        }

        internal void AttachRegistry(int component)
        {
            RegisterAssembly(0, component);
        }

        /// <summary>
        /// Uses the same packing without flag 16, so DisconnectTreeNode returns the count and
        /// QuoteCondition returns 1.
        /// </summary>
        internal void RegisterAssembly(int id, int component)
        {
            ligatureProperties = (byte)(((id) << (5)) | (component & 0xF));
        }

        private bool SortWindow()
        {
            return (ligatureProperties & (reasonPosition)) != 0;
        }

        internal class TextFileLoader
        {
            public TextFileLoader()
            {
            }

            #pragma warning disable CA1822

            /// <summary>
            /// Default predicate over a pair of items: always false.
            /// </summary>
            internal virtual bool AttachAssembly(OptionsSet first, OptionsSet second)
            {
                return false;
            }

            #pragma warning restore CA1822
        }

        internal class DriveEventArgs : OptionsSet.TextFileLoader
        {
            public DriveEventArgs()
            {
            }

            /// <summary>
            /// Inspects only the second item: true when its flag 128 is set.
            /// </summary>
            internal override bool AttachAssembly(OptionsSet first, OptionsSet second)
            {
                return second.DisableToolbar();
            }
        }

        internal class BitmapConverter : OptionsSet.TextFileLoader
        {
            public BitmapConverter()
            {
            }

            /// <summary>
            /// True when both items carry the same cluster value.
            /// </summary>
            internal override bool AttachAssembly(OptionsSet first, OptionsSet second)
            {
                return first.OrderMenu == second.OrderMenu;
            }
        }

        internal class WindowList : IComparer<OptionsSet>
        {
            public WindowList()
            {
            }

			/// <summary>
			/// Orders by ExitDrive ascending. Items whose category fails the check report 0, so
			/// they sort together with items that hold 0.
			/// </summary>
			public int Compare(OptionsSet x, OptionsSet y)
			{
				int first = x.ExitDrive();
				int second = y.ExitDrive();
				if (first >= second)
				{
					if (first != second)
					{
						return 1;
					}

					return 0;
				}
				else
				{
					return -1;
				}
			}
        }

        internal class FormFactory
        {
            public FormFactory()
            {
            }

            #pragma warning disable CA1822

            internal virtual bool AttachAssembly(OptionsSet item)
            {
                return false;
            }

            #pragma warning restore CA1822
        }

        internal class GroupType : OptionsSet.FormFactory
        {
            public GroupType()
            {
            }

            /// <summary>
            /// True when unicode flag 32 is set and glyph bit 16 is clear.
            /// </summary>
            internal override bool AttachAssembly(OptionsSet item)
            {
                return item.CleanSymbol();
            }
        }
    }
}
