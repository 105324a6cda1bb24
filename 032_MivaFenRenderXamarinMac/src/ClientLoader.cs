using System;
using System.Collections.Generic;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Cos;

#if !PDFDOCUMENT_EXCLUDE
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ClientLoader
    {
        #region Fields

        readonly List<DriveConverter> _ranges;
        readonly List<PluginConverter> _sortedRanges;
        readonly List<ushort> _logicalRanges;

        string _name;
        ClientLoader _next;
        bool _isLoading;

        #endregion

        #region Constructors

        internal ClientLoader()
        {
            _ranges = new List<DriveConverter>();
            _sortedRanges = new List<PluginConverter>();
            _logicalRanges = new List<ushort>();
        }

        #endregion

        #region Properties

        internal string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal ClientLoader Next
        {
            get { return _next; }
            set { _next = value; }
        }

        internal bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; }
        }

        internal List<DriveConverter> Ranges
        {
            get { return _ranges; }
        }

        internal List<PluginConverter> SortedRanges
        {
            get { return _sortedRanges; }
        }

        internal List<ushort> LogicalRanges
        {
            get { return _logicalRanges; }
        }

        #endregion

        #region Methods

        bool InsertSortedLogicalRange(ushort highValue)
        {
            if (_logicalRanges.Count >= 0x10000) return false;

            _logicalRanges.Add(highValue);
            return true;
        }

        internal void InsertSortedRange(ushort lowValue, ushort highValue, AssistantConverter ctype, ushort sindex)
        {
            if (lowValue > highValue) return;
            if (highValue - lowValue > 0x3FFF)
            {
                InsertSortedRange(lowValue, (ushort)(lowValue + 0x3FFF), ctype, sindex);
                InsertSortedRange((ushort)(lowValue + 0x3FFF), highValue, ctype, (ushort)(sindex + 0x3FFF));
                return;
            }
            PluginConverter range = new PluginConverter();
            range.QuoteDomain = lowValue;
            range.SearchImage = (ushort)(highValue - lowValue);
            range.CleanNode = ctype;
            range.ProcessTemplate = sindex;
            _sortedRanges.Add(range);
        }

        internal void InsertSortedRange(ushort lowValue, ushort highValue, ushort sindex)
        {
            InsertSortedRange(lowValue, highValue, highValue - lowValue == 0 ? AssistantConverter.variableID : AssistantConverter.categoryHeader, sindex);
        }

        internal void SortRanges()
        {
            if (_sortedRanges.Count <= 1) return;
            _sortedRanges.Sort(PluginConverter.DisposeResource);
            int j = 0;
            int i = 1;
            for (; i < _sortedRanges.Count; i++)
            {
                PluginConverter rcurrent = _sortedRanges[i];
                if (rcurrent.CleanNode == AssistantConverter.parentKeywords)
                {
                    _sortedRanges[++j] = _sortedRanges[i];
                    continue;
                }
                if (_sortedRanges[j].ToggleDockingPane + 1 == _sortedRanges[i].QuoteDomain)
                {
                    if ((_sortedRanges[j].ToggleDockingPane - _sortedRanges[j].QuoteDomain) + _sortedRanges[j].ProcessTemplate + 1 == _sortedRanges[i].ProcessTemplate)
                    {
                        if (_sortedRanges[j].CleanNode == AssistantConverter.variableID || _sortedRanges[j].CleanNode == AssistantConverter.categoryHeader)
                        {
                            if (_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain <= 0x3FFF)
                            {
                                _sortedRanges[j].CleanNode = AssistantConverter.categoryHeader;
                                _sortedRanges[j].SearchImage = (ushort)(_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain);
                                continue;
                            }
                        }
                        if (_sortedRanges[j].CleanNode == AssistantConverter.urlID)
                        {
                            if (_sortedRanges[i].CleanNode == AssistantConverter.variableID)
                            {
                                if (_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain <= 0x3FFF)
                                {
                                    if (InsertSortedLogicalRange(_sortedRanges[i].ProcessTemplate))
                                    {
                                        _sortedRanges[j].SearchImage = (ushort)(_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain);
                                        continue;
                                    }
                                    else
                                    {
                                        _sortedRanges[++j] = _sortedRanges[i];
                                        continue;
                                    }
                                }
                            }
                        }
                        if (_sortedRanges[j].CleanNode == AssistantConverter.urlID)
                        {
                            if (_sortedRanges[i].CleanNode == AssistantConverter.categoryHeader)
                            {
                                _sortedRanges[++j] = _sortedRanges[i];
                                continue;
                            }
                        }
                        _sortedRanges[++j] = _sortedRanges[i];
                        continue;
                    }
                    if (_sortedRanges[j].CleanNode == AssistantConverter.variableID)
                    {
                        if (_sortedRanges[i].CleanNode == AssistantConverter.variableID)
                        {
                            if (InsertSortedLogicalRange(_sortedRanges[j].ProcessTemplate) | InsertSortedLogicalRange(_sortedRanges[i].ProcessTemplate))
                            {
                                _sortedRanges[++j] = _sortedRanges[i];
                                continue;
                            }
                            _sortedRanges[j].CleanNode = AssistantConverter.urlID;
                            _sortedRanges[j].SearchImage = (ushort)(_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain);
                            _sortedRanges[j].ProcessTemplate = (ushort)(_logicalRanges.Count - 2);
                            continue;
                        }
                    }
                    if (_sortedRanges[j].CleanNode == AssistantConverter.urlID)
                    {
                        if (_sortedRanges[i].CleanNode == AssistantConverter.variableID)
                        {
                            if (_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain <= 0x3FFF)
                            {
                                if (InsertSortedLogicalRange(_sortedRanges[i].ProcessTemplate))
                                {
                                    _sortedRanges[++j] = _sortedRanges[i];
                                    continue;
                                }
                                _sortedRanges[j].SearchImage = (ushort)(_sortedRanges[i].ToggleDockingPane - _sortedRanges[j].QuoteDomain);
                                continue;
                            }
                        }
                    }
                    _sortedRanges[++j] = _sortedRanges[i];
                    continue;
                }
                _sortedRanges[++j] = _sortedRanges[i];
            }
        }

        internal int ConvertCode(byte[] buffer, int offset, out int segmentSize)
        {
            int value = 0;
            int count = Math.Min(buffer.Length - offset, 4);

            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | buffer[i + offset];
                for (int j = 0; j < _ranges.Count; j++)
                {
                    if (_ranges[j].TestCommand == i + 1)
                    {
                        if (value >= _ranges[j].QuoteDomain)
                        {
                            if (value <= _ranges[j].SearchImage)
                            {
                                segmentSize = i + 1;
                                return value;
                            }
                        }
                    }
                }
            }

            segmentSize = 1;
            return 0;
        }

        internal int IsVertical(int value)
        {
            int i = 0;
            int j = _sortedRanges.Count - 1;

            while (i <= j)
            {
                int c = (i + j) >> 1;
                if (value < _sortedRanges[c].QuoteDomain)
                {
                    j = c - 1;
                }
                else if (value > _sortedRanges[c].ToggleDockingPane)
                {
                    i = c + 1;
                }
                else
                {
                    int logicalIndex = value - _sortedRanges[c].QuoteDomain + _sortedRanges[c].ProcessTemplate;
                    if (_sortedRanges[c].CleanNode == AssistantConverter.urlID)
                    {
                        if (logicalIndex < 0 || logicalIndex >= _logicalRanges.Count)
                        {
                            return -1;
                        }
                        return _logicalRanges[logicalIndex];
                    }
                    else if (_sortedRanges[c].CleanNode == AssistantConverter.parentKeywords)
                    {
                        return -1;
                    }
                    else
                    {
                        return logicalIndex;
                    }
                }
            }

            if (_next != null)
            {
                return _next.IsVertical(value);
            }

            return -1;
        }

        internal int Condition(int value, int[] values)
        {
            int i;
            int j;
            int c;

            j = 0;
            c = _sortedRanges.Count - 1;

            while (j <= c)
            {
                int m = (j + c) >> 1;
                if (value < _sortedRanges[m].QuoteDomain)
                {
                    c = m - 1;
                }
                else if (value > _sortedRanges[m].ToggleDockingPane)
                {
                    j = m + 1;
                }
                else
                {
                    i = value - _sortedRanges[m].QuoteDomain + _sortedRanges[m].ProcessTemplate;
                    if (_sortedRanges[m].CleanNode == AssistantConverter.urlID)
                    {
                        if (i < 0 || i >= _logicalRanges.Count || values.Length < 1)
                        {
                            return 0;
                        }
                        values[0] = _logicalRanges[i];
                        return 1;
                    }
                    else if (_sortedRanges[m].CleanNode == AssistantConverter.parentKeywords)
                    {
                        int n = _sortedRanges[m].ProcessTemplate;
                        if (n >= _logicalRanges.Count)
                        {
                            return 0;
                        }
                        int l = 0;
                        for (; l < _logicalRanges[n] && l < values.Length && n + l + 1 < _logicalRanges.Count; l++)
                        {
                            values[l] = _logicalRanges[n + l + 1];
                        }
                        return l;
                    }
                    else
                    {
                        values[0] = i;
                        return 1;
                    }
                }
            }
            if (_next != null)
            {
                return _next.Condition(value, values);
            }
            return 0;
        }


        internal static ClientLoader ParseUnknownMap(bool vertical, int codeBits)
        {
            ClientLoader cidRange = new ClientLoader();
            cidRange.Name = MethodInvoker.ExtractTreeNode(144) + (vertical ? MethodInvoker.ExtractTreeNode(166) : MethodInvoker.ExtractTreeNode(163));
            cidRange.IsLoading = vertical;
            cidRange.Ranges.Add(new DriveConverter((ushort)codeBits, 0, ushort.MaxValue));
            cidRange.InsertSortedRange(0, ushort.MaxValue, 0);
            cidRange.SortRanges();
            return cidRange;
        }
        internal static ClientLoader ParseMap(PdfCosStream cmapStream)
        {
            ClientLoader cidRange = new ClientLoader();
            cidRange.IsLoading = true;
            byte[] buffer = new byte[0x4000];
            bool isCodeSpaceRange = false;
            bool isCidRange = false;
            bool isCidChar = false;
            PdfBlockStream baseStream = cmapStream.DecodedStream as PdfBlockStream;
            bool eof = false;
            int currentIndex = 0;
            int length;
            ushort[] cmapValues = new ushort[128];
            PathInvoker op;
            BitmapOptions pdfReader = new BitmapOptions(baseStream);
            while (!eof)
            {
                length = pdfReader.CloneVector(buffer, out op);
                if (length < 0 || op == PathInvoker.windowLength)
                {
                    {
                        eof = true;
                        break;
                    }
                }

                string line = System.Text.Encoding.UTF8.GetString(buffer, 0, length).Trim();
                if (line == MethodInvoker.ExtractTreeNode(169))
                {
                    isCidChar = true;
                    currentIndex = 0;
                    continue;
                }
                else if (line == MethodInvoker.ExtractTreeNode(208))
                {
                    isCidChar = false;
                    continue;
                }
                else if (line == MethodInvoker.ExtractTreeNode(243))
                {
                    isCodeSpaceRange = true;
                    currentIndex = 0;
                    continue;
                }
                else if (line == MethodInvoker.ExtractTreeNode(268))
                {
                    isCidRange = true;
                    currentIndex = 0;
                    continue;
                }
                else if (line == MethodInvoker.ExtractTreeNode(295))
                {
                    isCodeSpaceRange = false;
                    continue;
                }
                else if (line == MethodInvoker.ExtractTreeNode(316))
                {
                    isCidRange = false;
                    continue;
                }

                if (isCidChar)
                {
                    cmapValues[currentIndex++] = ReplaceRegistry(buffer, length);
                    cmapValues[currentIndex++] = (ushort)length;
                    if (currentIndex == 4)
                    {
                        cidRange.Ranges.Add(new DriveConverter(cmapValues[1], cmapValues[0], cmapValues[2]));
                        currentIndex = 0;
                    }
                }
                else if (isCidRange | isCodeSpaceRange)
                {
                    if (op == PathInvoker.captionSet)
                    {
                        cmapValues[currentIndex++] = ReplaceRegistry(buffer, length);
                    }
                    else
                    {
                        cmapValues[currentIndex++] = (ushort)ParseCIDValue(buffer, length);
                    }

                    cmapValues[currentIndex++] = (ushort)(length);
                    if (currentIndex == 4)
                    {
                        if (isCodeSpaceRange)
                        {
                            cidRange.InsertSortedRange(cmapValues[0], cmapValues[0], AssistantConverter.variableID, cmapValues[2]);
                            currentIndex = 0;
                        }
                        else if (!isCidRange)
                        {
                            currentIndex = 0;
                        }
                    }

                    if (currentIndex == 6)
                    {
                        if (isCidRange)
                        {
                            cidRange.InsertSortedRange(cmapValues[0], cmapValues[2], AssistantConverter.categoryHeader, cmapValues[4]);
                        }
                        currentIndex = 0;
                    }
                }
            }
            cidRange.SortRanges();
            return cidRange;
        }

        static int ReadStreamLine(Stream stream, byte[] buffer)
        {
            int index = 0;
            int sb = 0;
            bool hasContent = false;
            while (index < buffer.Length)
            {
                sb = stream.ReadByte();
                if (sb == -1) { break; }
                if (sb == ' ' || sb == '\n' || sb == '\r' || sb == '\t')
                {
                    if (!hasContent) { continue; }
                    else { break; }
                }
                buffer[index++] = (byte)sb;
                hasContent = true;
            }
            return index;
        }
        static ushort ReplaceRegistry(byte[] src, int length)
        {
            ushort value = 0;
            if (length == 1)
            {
                value = src[0];
            }
            else if (length == 2)
            {
                value = (ushort)((256 * src[0]) + src[1]);
            }
            return value;
        }
        static int ParseCIDValue(byte[] src, int length)
        {
            int value = 0;
            int factor = 1;
            for (int i = length - 1; i >= 0; i--)
            {
                value += (src[i] - 0x30) * factor;
                factor *= 10;
            }
            return value;
        }

        internal static ClientLoader InsertLine(string cmapName)
        {
            ClientLoader cidRange = null;
            if (cmapName == MethodInvoker.ExtractTreeNode(339))
            {
                cidRange = ExitStream();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(372))
            {
                cidRange = AttachFunction();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(403) || cmapName == MethodInvoker.ExtractTreeNode(440))
            {
                cidRange = ClearMenuItem();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(477))
            {
                cidRange = PrintView();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(514))
            {
                cidRange = InsertBookmark();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(539) || cmapName == MethodInvoker.ExtractTreeNode(564))
            {
                cidRange = TestServer();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(589))
            {
                cidRange = TestAspect();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(616))
            {
                cidRange = BatchBuildTemplate();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(645))
            {
                cidRange = ReduceStream();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(676))
            {
                cidRange = ReplaceDatabase();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(703))
            {
                cidRange = ListSymbol();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(730))
            {
                cidRange = ProcessAddin();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(759) || cmapName == MethodInvoker.ExtractTreeNode(780))
            {
                cidRange = RebuildImage();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(803) || cmapName == MethodInvoker.ExtractTreeNode(820))
            {
                cidRange = ToggleComponent();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(837))
            {
                cidRange = UnregisterAssistant();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(858))
            {
                cidRange = SelectOutline();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(879) || cmapName == MethodInvoker.ExtractTreeNode(972))
            {
                cidRange = RebuildControl();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(908))
            {
                cidRange = HideControl();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(937))
            {
                cidRange = ProcessTreeNode();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(1003))
            {
                cidRange = DisposeReference();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(1028))
            {
                cidRange = AddSymbol();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(1049))
            {
                cidRange = IncreaseVector();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(1074))
            {
                cidRange = RebuildSymbol();
            }
            else if (cmapName == MethodInvoker.ExtractTreeNode(1103))
            {
                cidRange = DeployNode();
            }
            else
            {
                throw new NotSupportedException(MethodInvoker.ExtractTreeNode(1130) + cmapName + MethodInvoker.ExtractTreeNode(1149));
            }

            return cidRange;
        }

        #endregion
    }
}
#endif
