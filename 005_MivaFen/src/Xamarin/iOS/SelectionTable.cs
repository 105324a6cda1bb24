/*
 * Stores per-character data keyed by a code point in three packed bit fields. AttachIcon fills
 * _typeInfo from the code point and may set bits on a MenuResolver's lineHandle. Later methods
 * read its low five bits as a class value, bits 0x20 to 0x200 as marks, and bits 8 and up as a
 * number whose meaning depends on the class. _pairInfo holds a level in bits 5 to 7, SPECIAL_FLAG
 * at 0x10 and a value in the low four bits. The nested classes supply overridable predicates and a
 * comparer over these values.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class SelectionTable
    {
        private byte              _specialType;

        private int               _codePoint;

        private int               _stubInfo;

        private int               _selectedIndex;

        private int               _level;

        private short             _typeInfo;

        private short             _flags;

        private byte              _pairInfo;

        private byte              _tool3Status;

        private byte              _tool4Status;

        private byte              _tool5Status;

        private int               toolsView;

        /// <summary>
        /// One constant serves three fields: the _flags bit read by UncheckGroup, a lineHandle bit
        /// set in AttachIcon, and the _pairInfo bit read by ReduceWindow, which sits between the
        /// value bits and the level bits.
        /// </summary>
        internal const int        SPECIAL_FLAG = 0x10;

        internal SelectionTable ()
        {
        }

        /// <summary>
        /// Copies every field from source through DetachActivator.
        /// </summary>
        internal SelectionTable (SelectionTable source)
        {
            DetachActivator (source);
        }

        internal byte UpdateGroup
        {
            get { return _specialType; }
            set { _specialType = value; }
        }

        internal int ExitGroup
        {
            get { return _codePoint; }
            set { _codePoint = value; }
        }

        internal int PrintControl
        {
            get { return _stubInfo; }
            set { _stubInfo = value; }
        }

        internal int OrderForm
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        internal int ChangeResource
        {
            get { return _level; }
            set { _level = value; }
        }

        internal short FreeAddin
        {
            get { return _flags; }
            set { _flags = value; }
        }

        internal byte ConnectDeployment
        {
            get { return _pairInfo; }
            set { _pairInfo = value; }
        }

        internal byte NavigateForm
        {
            get { return _tool3Status; }
            set { _tool3Status = value; }
        }

        /// <summary>
        /// InsertWindow, CopyPartition, DisposeServer, SortContext and OpenPath all read and write
        /// _tool4Status. ViewTreeNode, HideTextFile, ReduceOutline and RemoveCommand all share
        /// _tool5Status. Writing through one name therefore changes what the others return.
        /// </summary>
        internal byte InsertWindow
        {
            get { return _tool4Status; }
            set { _tool4Status = value; }
        }

        internal byte ViewTreeNode
        {
            get { return _tool5Status; }
            set { _tool5Status = value; }
        }

        internal byte CopyPartition
        {
            get { return _tool4Status; }
            set { _tool4Status = value; }
        }

        internal byte DisposeServer
        {
            get { return _tool4Status; }
            set { _tool4Status = value; }
        }

        internal byte HideTextFile
        {
            get { return _tool5Status; }
            set { _tool5Status = value; }
        }

        internal byte SortContext
        {
            get { return _tool4Status; }
            set { _tool4Status = value; }
        }

        internal byte ReduceOutline
        {
            get { return _tool5Status; }
            set { _tool5Status = value; }
        }

        internal byte OpenPath
        {
            get { return _tool4Status; }
            set { _tool4Status = value; }
        }

        internal byte RemoveCommand
        {
            get { return _tool5Status; }
            set { _tool5Status = value; }
        }

        internal int ReplaceStub
        {
            get { return toolsView; }
            set { toolsView = value; }
        }

        public override string ToString ()
        {
            return _codePoint.ToString ();
        }

        /// <summary>
        /// Every field is a value type, so the copy shares no state with source afterwards.
        /// </summary>
        internal void DetachActivator (SelectionTable source)
        {
            _codePoint = source._codePoint;
            _specialType = source.UpdateGroup;
            _stubInfo = source.PrintControl;
            _selectedIndex = source._selectedIndex;
            _level = source._level;
            _typeInfo = source._typeInfo;
            _flags = source._flags;
            _pairInfo = source._pairInfo;
            _tool3Status = source._tool3Status;
            _tool4Status = source._tool4Status;
            _tool5Status = source._tool5Status;
            toolsView = source.toolsView;
        }

        /// <summary>
        /// Builds _typeInfo. The low bits hold the class value, 0x20/0x40/0x100/0x200/0x80 are extra
        /// marks, and bits 8 and up hold the value from CloseMenuItem. Code points below 0x80 keep
        /// only the class value and leave paragraph flags alone.
        /// </summary>
        internal void AttachIcon (MenuResolver paragraph)
        {
            int value = VectorService.UpdateOptions (_codePoint);
            int val = value;

            // Below 0x80 none of the branches run, so for 'A' (0x41) _typeInfo ends up as just its
            // class value.
            if (_codePoint >= 0x80)
            {
                // Bit 1 of lineHandle records a code point of 0x80 or more; bit 2 is added when
                // VectorService.DisableDrive accepts it.
                paragraph.lineHandle |= 1;

                if (VectorService.DisableDrive (_codePoint))
                {
                    paragraph.lineHandle |= 2;
                    val |= 0x20;

                    // 8204 and 8205 get the separate marks 0x200 and 0x100, which Deploy,
                    // IncreaseProcess and FreeToolbar read for class 1.
                    if (_codePoint == 8204)
                        val |= 0x200;
                    else if (_codePoint == 8205)
                        val |= 0x100;
                    else if(ActivityQueue.ResolveServer(_codePoint, 6155, 6157, 6159, 6159))
                        val |= 0x40;
                    else if(ActivityQueue.ResolveServer(_codePoint, 917536, 917631))
                        val |= 0x40;
                    else if (_codePoint == 847)
                    {
                        paragraph.lineHandle |= SPECIAL_FLAG;
                        val |= 0x40;
                    }
                }
                // The test takes the class value from before any marks were added. When it passes,
                // CloseMenuItem's result is shifted into bits 8 and up, so a result of 5 adds
                // 0x500.
                if (TeltanexTree.ReplaceStub(value))
                {
                    val |= 0x80;
                    val |= VectorService.CloseMenuItem(_codePoint) << 8;
                }
            }

            // The cast keeps only the low 16 bits of val.
            _typeInfo = (short)val;
        }

        /// <summary>
        /// Class value in the low five bits, from 0 to 31.
        /// </summary>
        internal int EnableForm ()
        {
            return _typeInfo & 0x1F;
        }

        /// <summary>
        /// Keeps only the old 0x20, 0x40 and 0x80 bits and ORs in val, so the old class and all of
        /// bits 8 and up are dropped. For example, 0x1A5 with val 3 gives 0xA3.
        /// </summary>
        internal void ProcessNetwork (int val)
        {
            _typeInfo = (short)(val | (_typeInfo & 0xE0));
        }

        /// <summary>
        /// Bits 8 and up are returned only when JoinProject accepts the class; otherwise the result
        /// is 0.
        /// </summary>
        internal int EditActivity ()
        {
            if (!JoinProject())
                return 0;
            return _typeInfo >> 8;
        }

        /// <summary>
        /// Under the same guard, pos goes into bits 8 and up and the low byte is kept.
        /// </summary>
        internal void DeleteEmulator (int pos)
        {
            if (!JoinProject())
                return;

            _typeInfo = (short)((pos << 8) | (_typeInfo & 0xFF));
        }

        /// <summary>
        /// AttachIcon tested the class value before marks were added; this check passes only the
        /// low five bits.
        /// </summary>
        internal bool JoinProject ()
        {
            return TeltanexTree.ReplaceStub (_typeInfo & 0x1F);
        }

        internal bool SelectVector ()
        {
            return (_flags & 0x8) != 0;
        }

        internal bool GenerateAspect ()
        {
            return EnableForm () == 29;
        }

        /// <summary>
        /// For class 29, bits 8 and up hold a RegistryInfo value; any other class gives
        /// RegistryInfo.nodeInitialized.
        /// </summary>
        internal RegistryInfo BatchBuildImage ()
        {
            if (! GenerateAspect ())
                return RegistryInfo.nodeInitialized;

            return (RegistryInfo)(_typeInfo >> 8);
        }

        /// <summary>
        /// Writes the value only for class 29 and keeps the low byte unchanged.
        /// </summary>
        internal void ConnectStub (RegistryInfo val)
        {
            if(!GenerateAspect())
                return;
            _typeInfo = (short)(((int)val << 8) | (_typeInfo & 0xFF));
        }

        /// <summary>
        /// Sets the 0x80 mark that DeployEmulator reads and ExtractDockingPane clears.
        /// </summary>
        internal void CheckToolbar ()
        {
            _typeInfo |= 0x80;
        }

        internal void ExtractDockingPane ()
        {
            _typeInfo = (short)(_typeInfo & ~0x80);
        }

        internal bool DeployEmulator ()
        {
            return (_typeInfo & 0x80) != 0;
        }

        /// <summary>
        /// Class 1 is the only class for which the 0x100 and 0x200 marks are read.
        /// </summary>
        internal bool DisconnectSolution ()
        {
            return EnableForm () == 1;
        }

        internal bool Deploy ()
        {
            return DisconnectSolution () && (_typeInfo & 0x100) != 0;
        }

        internal bool IncreaseProcess ()
        {
            return DisconnectSolution () && (_typeInfo & 0x200) != 0;
        }

        internal bool FreeToolbar ()
        {
            // 0x300 tests the 0x200 and 0x100 marks together.
            return DisconnectSolution () && (_typeInfo & 0x300) != 0;
        }

        internal bool FindLine ()
        {
            return (_flags & 0x4) != 0;
        }

        internal bool JoinQueue ()
        {
            return (_flags & 0x20) != 0;
        }

        internal bool SplitCommand ()
        {
            return (_flags & 0x40) != 0;
        }

        /// <summary>
        /// Clears _flags bits 0x20 and 0x40, so JoinQueue and SplitCommand both return false
        /// afterwards.
        /// </summary>
        internal void SortCondition ()
        {
            _flags = (short)(_flags & ~0x60);
        }

        internal bool OpenNetwork ()
        {
            return (JoinQueue () && !SplitCommand ());
        }

        /// <summary>
        /// Needs the 0x20 mark from AttachIcon and SPECIAL_FLAG clear in _flags; TestPackage also
        /// requires the 0x40 mark to be clear.
        /// </summary>
        internal bool ExtractDirectory ()
        {
            return (_typeInfo & 0x20) != 0 && !UncheckGroup ();
        }

        internal bool UncheckGroup ()
        {
            return (_flags & SPECIAL_FLAG) != 0;
        }

        internal void CheckFunction ()
        {
            _flags = (short)(_flags & ~SPECIAL_FLAG);
        }

        internal bool PublishToolbox ()
        {
            return (_flags & 0x02) != 0;
        }

        internal bool TestPackage ()
        {
            return ((_typeInfo & 0x60) == 0x20) && !UncheckGroup ();
        }

        internal void PublishLine (int level)
        {
            PublishLine (level, 0);
        }

        /// <summary>
        /// The low three bits of _selectedIndex take sor_or_eor only when the level changes, and
        /// setting the same level again leaves them alone. For example, 0x1D with a new level and
        /// sor_or_eor 2 becomes 0x1A.
        /// </summary>
        internal void PublishLine (int level, int sor_or_eor)
        {
            if (_level != level)
            {
                _selectedIndex = (_selectedIndex & ~0x7) | (sor_or_eor & 0x7);
            }

            _level = level;
        }

        internal void JoinView ()
        {
            _typeInfo = (short)(_typeInfo & ~0x40);
        }

        /// <summary>
        /// Returns the level stored in bits 5 to 7 by FindTreeNode or QuoteCondition.
        /// </summary>
        internal int CloneDatabase ()
        {
            return _pairInfo >> 5;
        }

        /// <summary>
        /// Returns 1 unless both _flags bit 0x4 and the _pairInfo flag are set; only then are the
        /// low four bits returned.
        /// </summary>
        internal int UpdateVector ()
        {
            if ((_flags & 0x4) == 0 || !ReduceWindow ())
                return 1;
            else
                return _pairInfo & 0xF;
        }

        internal int ReplaceStore ()
        {
            if (ReduceWindow ())
                return 0;
            else
                return _pairInfo & 0xF;
        }

        /// <summary>
        /// The byte cast keeps three level bits, so a level above 7 loses its high bits. Level 2
        /// with val 5 gives 0x40 | 0x10 | 0x5 = 0x55.
        /// </summary>
        internal void FindTreeNode (int level, int val)
        {
            _pairInfo = (byte)((level << 5) | SPECIAL_FLAG | (val & 0xF));
        }

        internal void ExitWindow (int val)
        {
            QuoteCondition (0, val);
        }

        /// <summary>
        /// Packs the same way without SPECIAL_FLAG, so ReduceWindow returns false afterwards.
        /// </summary>
        internal void QuoteCondition (int level, int val)
        {
            _pairInfo = (byte)((level << 5) | ((val & 0xF)));
        }

        private bool ReduceWindow ()
        {
            return (_pairInfo & SPECIAL_FLAG) != 0;
        }

        internal class PluginManager
        {
            /// <summary>
            /// The base version returns false; DeploymentSettings tests the second entry's 0x80
            /// mark and CommandAttribute compares the two levels.
            /// </summary>
            internal virtual bool BatchBuildLine (SelectionTable paragraph, SelectionTable last)
            {
                return false;
            }
        }

        internal class DeploymentSettings : PluginManager
        {
            internal override bool BatchBuildLine (SelectionTable paragraph, SelectionTable current)
            {
                return current.DeployEmulator();
            }
        }

        internal class CommandAttribute : PluginManager
        {
            internal override bool BatchBuildLine (SelectionTable paragraph, SelectionTable current)
            {
                return paragraph.ChangeResource == current.ChangeResource;
            }
        }

        internal class AddinList : IComparer<SelectionTable>
        {
            /// <summary>
            /// Orders entries by EditActivity, so all entries whose class JoinProject rejects sort
            /// as 0 and compare equal.
            /// </summary>
            public int Compare (SelectionTable x, SelectionTable y)
            {
                int runx = x.EditActivity ();
                int runy = y.EditActivity ();

                if (runx < runy)
                    return -1;
                else if (runx > runy)
                    return 1;

                return 0;
            }
        }

        internal class ServerType
        {
            /// <summary>
            /// The base version returns false; EmulatorSettings defers to ExtractDirectory.
            /// </summary>
            internal virtual bool BatchBuildLine (SelectionTable paragraph)
            {
                return false;
            }
        }

        internal class EmulatorSettings : ServerType
        {
            internal override bool BatchBuildLine (SelectionTable paragraph)
            {
                return paragraph.ExtractDirectory ();
            }
        }
    }
}
