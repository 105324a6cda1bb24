/*
 * Turns a byte array into a list of glyphs, each pairing a decoded code with its text. A shared
 * instance, created on first access, builds its mapping once, and decoding reads codes from the
 * bytes in turn.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Win;

internal class DatabaseEventArgs : DeviceSerializer
{
    private MethodStream OutputMap;

    private static DatabaseEventArgs lockList;

    internal DatabaseEventArgs()
    {
        OutputMap = MethodStream.OrderSymbol(BitmapSet.OpenNode(541314));
    }

    internal static DatabaseEventArgs ListDisk
    {
        get
        {
            if (lockList == null)
            {
                lockList = new DatabaseEventArgs();
            }
            return lockList;
        }
    }

    internal override List<PdfTextGlyph> DisableTextFile(byte[] array)
    {
        List<PdfTextGlyph> list = new List<PdfTextGlyph>();
        int num = 0;
        while (num < array.Length)
        {
            int inputInput;
            // Reads one code at offset num and reports in inputInput how many bytes it took.
            int deploySelection = OutputMap.UncheckImage(array, num, out inputInput);
            int num2 = OutputMap.HideRegistry(deploySelection);
            // A lookup of -1 gives empty text; otherwise the value becomes one char, so 65 gives
            // "A".
            PdfTextGlyph item = new PdfTextGlyph
            {
                DeploySelection = deploySelection,
                Text = (num2 == -1) ? "" : ((char)num2).ToString()
            };
            list.Add(item);
            num += inputInput;
        }
        return list;
    }
}
