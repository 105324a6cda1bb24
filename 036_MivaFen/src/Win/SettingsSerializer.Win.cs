/*
 * Decodes bytes into glyphs with a lazily created shared instance whose mapping is built once in
 * the constructor. Each step reads one code from the bytes, looks up its character and moves ahead
 * by the bytes that code used.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Win;

internal class ToolboxContext : DeviceSerializer
{
    private MethodStream ProjectCollection;

    private static ToolboxContext lockList;

    internal ToolboxContext()
    {
        ProjectCollection = MethodStream.OrderSymbol(BitmapSet.OpenNode(541345));
    }

    internal static ToolboxContext ListDisk
    {
        get
        {
            if (lockList == null)
            {
                // Built only when no instance exists yet, then reused by every later call.
                lockList = new ToolboxContext();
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
            int deploySelection = ProjectCollection.UncheckImage(array, num, out inputInput);
            int num2 = ProjectCollection.HideRegistry(deploySelection);
            PdfTextGlyph item = new PdfTextGlyph
            {
                DeploySelection = deploySelection,
                Text = (num2 == -1) ? "" : ((char)num2).ToString()
            };
            list.Add(item);
            // The loop ends only once the consumed counts carry num to or past the array's length.
            num += inputInput;
        }
        return list;
    }
}
