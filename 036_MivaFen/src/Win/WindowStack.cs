/*
 * Parses an attachment subtable made of two coverage maps, an array read by PathStream, and for
 * each entry of the second array a grid of ActivatorSettings records, one per component and per
 * class. propStoreToken gives the class count. The nested tables are reached by offsets from the
 * subtable start, and the grid records by offsets nested three deep. UncheckStub fetches a record
 * by outer index, component and class, returning null when an index is past what was read.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Win;

namespace MivaFen.Win;

internal class WindowStack : BuilderConverter
{
    protected ushort optionsToken;

    protected int propStoreToken;

    private MemoryEventArgs filterLength;

    private MemoryEventArgs currentCancel;

    private PartitionSet[] outputPosition;

    private ActivatorSettings[][][] dataDisposed;

    internal ushort RemoveDatabase
    {
        get
        {
            return optionsToken;
        }
        set
        {
            optionsToken = value;
        }
    }

    internal int UpdateRegistry
    {
        get
        {
            return propStoreToken;
        }
        set
        {
            propStoreToken = value;
        }
    }

    internal MemoryEventArgs AllocateActivity
    {
        get
        {
            return filterLength;
        }
    }

    internal MemoryEventArgs ListDockingPane
    {
        get
        {
            return currentCancel;
        }
    }

    internal PartitionSet[] PublishMenu
    {
        get
        {
            return outputPosition;
        }
    }

    internal ActivatorSettings[][][] DisableEditor
    {
        get
        {
            return dataDisposed;
        }
    }

    public WindowStack()
    {
    }

    internal static WindowStack SearchAspect(Stream nextWrapper)
    {
        long position = nextWrapper.Position;
        WindowStack windowStack = new WindowStack();
        windowStack.optionsToken = AllocateOutline(nextWrapper, ref windowStack.isValid);
        var markCoverageOffset = AllocateOutline(nextWrapper, ref windowStack.isValid);
        var ligatureCoverageOffset = AllocateOutline(nextWrapper, ref windowStack.isValid);
        // The class count is read between the coverage offsets and the array offsets, and it sizes
        // every record row below, so it must be known before the second array is parsed.
        windowStack.propStoreToken = AllocateOutline(nextWrapper, ref windowStack.isValid);
        var markArrayOffset = AllocateOutline(nextWrapper, ref windowStack.isValid);
        var ligatureArrayOffset = AllocateOutline(nextWrapper, ref windowStack.isValid);
        if (markCoverageOffset > 0)
        {
            _ = nextWrapper.Seek(position + markCoverageOffset, SeekOrigin.Begin);
            windowStack.filterLength = MemoryEventArgs.SearchAspect(nextWrapper);
        }
        if (ligatureCoverageOffset > 0)
        {
            _ = nextWrapper.Seek(position + ligatureCoverageOffset, SeekOrigin.Begin);
            windowStack.currentCancel = MemoryEventArgs.SearchAspect(nextWrapper);
        }
        if (markArrayOffset > 0)
        {
            _ = nextWrapper.Seek(position + markArrayOffset, SeekOrigin.Begin);
            windowStack.outputPosition = PathStream.SearchAspect(nextWrapper);
        }
        if (ligatureArrayOffset > 0)
        {
            // The second array begins with a count and that many offsets, each relative to the
            // array start.
            nextWrapper.Seek(position + ligatureArrayOffset, SeekOrigin.Begin);
            ushort ligatureCount = AllocateOutline(nextWrapper, ref windowStack.isValid);
            ushort[] ligatureOffsets = new ushort[ligatureCount];
            DeployDisk(nextWrapper, ligatureOffsets, ref windowStack.isValid);
            windowStack.dataDisposed = new ActivatorSettings[ligatureCount][][];
            for (var i = 0; i < ligatureCount; i++)
            {
                // Offsets nest: a component grid lives at the subtable start plus the array offset
                // plus its own entry offset.
                _ = nextWrapper.Seek(position + ligatureArrayOffset + ligatureOffsets[i], SeekOrigin.Begin);
                ushort componentCount = AllocateOutline(nextWrapper, ref windowStack.isValid);
                windowStack.dataDisposed[i] = new ActivatorSettings[(int)componentCount][];
                // Record offsets for one entry are stored row by row, component count times class
                // count. For example, 2 components and 3 classes read 6 offsets, with component 1
                // and class 2 at index 5.
                ushort[] anchorOffsets = new ushort[(int)componentCount * windowStack.propStoreToken];
                DeployDisk(nextWrapper, anchorOffsets, ref windowStack.isValid);
                for (var j = 0; j < componentCount; j++)
                {
                    windowStack.dataDisposed[i][j] = new ActivatorSettings[windowStack.propStoreToken];
                    for (var k = 0; k < windowStack.propStoreToken; k++)
                    {
                        // A zero offset leaves that slot null, meaning there is no record for that
                        // component and class.
                        if (anchorOffsets[j * windowStack.propStoreToken + k] != 0)
                        {
                            _ = nextWrapper.Seek(position + ligatureArrayOffset + ligatureOffsets[i] + anchorOffsets[j * windowStack.propStoreToken + k], SeekOrigin.Begin);
                            windowStack.dataDisposed[i][j][k] = ActivatorSettings.SearchAspect(nextWrapper);
                        }
                    }
                }
            }
        }
        return windowStack;
    }

    /// <summary>
    /// Only upper bounds are checked, so callers pass non-negative indices in the order outer
    /// entry, component, class.
    /// </summary>
    internal ActivatorSettings UncheckStub(int nextWrapper, int lockList, int optionsHandle)
    {
        ActivatorSettings result = null;
        if (nextWrapper < dataDisposed.Length && lockList < dataDisposed[nextWrapper].Length && dataDisposed[nextWrapper][lockList] != null && optionsHandle < dataDisposed[nextWrapper][lockList].Length)
        {
            result = dataDisposed[nextWrapper][lockList][optionsHandle];
        }
        return result;
    }

    internal override bool DisableActivity(int nextWrapper)
    {
        return filterLength.DisableActivity(nextWrapper);
    }

    public override string ToString()
    {
        return BitmapSet.OpenNode(163440);
    }
}
