/*
 * Maps a value to its coverage index using a dictionary. The map is filled either from a plain
 * array or by parsing format 1, a list of values whose position is their index, or format 2,
 * ranges that carry a starting index. OrderNetwork returns the index or -1, DisableActivity tests
 * membership, and IncreaseStore removes an entry so that later lookups of it report -1.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class MemoryEventArgs : OtfTable
{
    private Dictionary<int, int> urlEnabled;

    internal MemoryEventArgs()
    {
        urlEnabled = new Dictionary<int, int>();
    }

    /// <summary>
    /// Only the first lockList entries are used, and a repeated value overwrites its earlier index,
    /// so the last position wins.
    /// </summary>
    internal MemoryEventArgs(int[] nextWrapper, int lockList) : this()
    {
        var index = 0;
        while (index < lockList)
        {
            urlEnabled[nextWrapper[index]] = index;
            index++;
        }
    }

    internal static MemoryEventArgs SearchAspect(Stream nextWrapper)
    {
        var valid = true;
        MemoryEventArgs memoryEventArgs = new MemoryEventArgs();
        // Uses a local validity flag, so a read failure here does not change the instance's
        // isValid.
        var format = AllocateOutline(nextWrapper, ref valid);
        var count = AllocateOutline(nextWrapper, ref valid);
        var valueCount = 0;
        switch (format)
        {
            case 1:
                valueCount = count;
                break;
            case 2:
                // Format 2 stores three values per range: the start, the end, and the index given
                // to the start.
                valueCount = count * 3;
                break;
            default:
                valid = false;
                break;
        }
        // A zero count or an unknown format reads nothing past the header and yields an empty map.
        if (valueCount != 0)
        {
            ushort[] values = new ushort[valueCount];
            DeployDisk(nextWrapper, values, ref valid);
            switch (format)
            {
                case 1:
                {
                    for (var i = 0; i < values.Length; i++)
                    {
                        memoryEventArgs.urlEnabled[values[i]] = i;
                    }
                    break;
                }
                case 2:
                {
                    for (var j = 0; j < values.Length; j += 3)
                    {
                        ushort start = values[j];
                        int end = values[j + 1];
                        int index = values[j + 2];
                        // Indices rise by one across the inclusive range. For example, start 10,
                        // end 12 and index 5 map 10 to 5, 11 to 6 and 12 to 7. An end below the
                        // start adds nothing.
                        for (int k = start; k <= end; k++)
                        {
                            memoryEventArgs.urlEnabled[k] = index++;
                        }
                    }
                    break;
                }
            }
        }
        return memoryEventArgs;
    }

    internal int OrderNetwork(int nextWrapper)
    {
        if (urlEnabled.ContainsKey(nextWrapper))
        {
            return urlEnabled[nextWrapper];
        }
        return -1;
    }

    internal bool DisableActivity(int nextWrapper)
    {
        return urlEnabled.ContainsKey(nextWrapper);
    }

    internal void IncreaseStore(int nextWrapper)
    {
        _ = urlEnabled.Remove(nextWrapper);
    }
}
