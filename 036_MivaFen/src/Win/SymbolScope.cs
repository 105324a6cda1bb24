/*
 * Parses a lookup. PublishActivator fills the inherited dataCache and logHandle fields from the
 * stream, and the code uses them as the subtable type and the list of subtable offsets. Each
 * offset is resolved against the lookup start and parsed with the parser chosen by the type. Every
 * subtable's SplitPlugin records that type, except type 9, which records the value NodeCollection
 * hands back through serviceID. DisableActivity asks each subtable in turn whether it covers a
 * value.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Win;

namespace MivaFen.Win;

internal class SymbolScope : Partition
{
    private BuilderConverter[] filterMap;

    internal BuilderConverter[] ReplaceMemory
    {
        get
        {
            return filterMap;
        }
    }

    internal SymbolScope()
    {
    }

    internal static SymbolScope SearchAspect(Stream nextWrapper, int lockList, ProjectOptions optionsHandle)
    {
        long position = nextWrapper.Position;
        SymbolScope symbolScope = new SymbolScope();
        if (lockList > 0)
        {
            symbolScope.IsValid = position + lockList <= nextWrapper.Length;
        }
        PublishActivator(symbolScope, nextWrapper);
        // serviceID is written only by the type 9 parser and read only when the type is 9.
        ushort serviceID = 0;
        symbolScope.filterMap = new BuilderConverter[symbolScope.logHandle.Length];
        for (var i = 0; i < symbolScope.logHandle.Length; i++)
        {
            // Subtable offsets are relative to the lookup start, not to the previous subtable.
            nextWrapper.Seek(position + symbolScope.logHandle[i], SeekOrigin.Begin);
            switch (symbolScope.dataCache)
            {
                case 1:
                    symbolScope.filterMap[i] = DeviceList.SearchAspect(nextWrapper);
                    break;
                case 2:
                    symbolScope.filterMap[i] = BitmapQueue.SearchAspect(nextWrapper);
                    break;
                case 3:
                    symbolScope.filterMap[i] = TreeNodeList.SearchAspect(nextWrapper);
                    break;
                case 4:
                    symbolScope.filterMap[i] = DriveAttribute.SearchAspect(nextWrapper);
                    break;
                case 5:
                    symbolScope.filterMap[i] = WindowStack.SearchAspect(nextWrapper);
                    break;
                case 6:
                    symbolScope.filterMap[i] = XmlFileConverter.SearchAspect(nextWrapper);
                    break;
                case 7:
                    symbolScope.filterMap[i] = ProjectLayout.SearchAspect(nextWrapper, null);
                    break;
                case 8:
                    // EditorSet gets a null attribute here, so the CloneTreeNode of the result is
                    // null.
                    symbolScope.filterMap[i] = EditorSet.SearchAspect(nextWrapper, null);
                    break;
                case 9:
                    symbolScope.filterMap[i] = NodeCollection.SearchAspect(nextWrapper, optionsHandle, out serviceID);
                    break;
            }
            symbolScope.filterMap[i].SplitPlugin = ((symbolScope.dataCache == 9) ? serviceID : symbolScope.dataCache);
        }
        return symbolScope;
    }

    internal override bool PrintWindow()
    {
        return false;
    }

    /// <summary>
    /// Stops at the first subtable that reports a match; with no subtables it returns false.
    /// </summary>
    internal override bool DisableActivity(int nextWrapper)
    {
        var flag = false;
        for (var i = 0; i < filterMap.Length; i++)
        {
            flag = filterMap[i].DisableActivity(nextWrapper);
            if (flag)
            {
                break;
            }
        }
        return flag;
    }

    public override string ToString()
    {
        return BitmapSet.OpenNode(163318);
    }
}
