/*
 * Builds a new TextFileEventArgs on each call, sets its two properties, seeds CopyImage with one
 * all-zero DirectoryInvoker, turns each row of a ushort table into a ServerContext in
 * CheckEmulator, and appends four codes to ExtractSelection.
 */
namespace MivaFen.Render.Uwp
{
    internal partial class TextFileEventArgs
    {
        private static TextFileEventArgs DetachDirectory()
        {
            var __textFileEventArgsWriteHandler = new TextFileEventArgs();
            __textFileEventArgsWriteHandler.NavigateEditor = "UniGB-UCS2-V";
            __textFileEventArgsWriteHandler.JoinToolbox = true;

            __textFileEventArgsWriteHandler.CopyImage.Add(new DirectoryInvoker(0, 0, 0));
            // Each row holds a first code, a packed middle column and a third value passed on
            // unchanged.
            ushort[,] codesValue =
            {
                {0x2014 ,0 ,598 },
                {0x2026 ,0 ,599 },
                {0x2225 ,0 ,7708 },
                {0x3001 ,6 ,0 },
                {0x3008 ,29 ,584 },
                {0x3010 ,5 ,594 },
                {0x3013 ,0 ,7706 },
                {0x3014 ,5 ,582 },
                {0x3016 ,5 ,592 },
                {0xFF01 ,0 ,578 },
                {0xFF08 ,5 ,580 },
                {0xFF0C ,0 ,573 },
                {0xFF0E ,0 ,7707 },
                {0xFF1A ,5 ,576 },
                {0xFF1D ,0 ,7708 },
                {0xFF1F ,0 ,579 },
                {0xFF3B ,0 ,7709 },
                {0xFF3D ,0 ,7710 },
                {0xFF3F ,0 ,600 },
                {0xFF5B ,0 ,596 },
                {0xFF5D ,6 ,2 },
                {0xFFE3 ,0 ,7711 }
            };
            int n = 0;

            for (n = 0; n < codesValue.GetLength(0); n++)
            {
                // The middle column is split: its low two bits become the ConfigSite and the rest,
                // shifted right by two, the count; for example 29 gives ConfigSite 1 and 7.
                __textFileEventArgsWriteHandler.CheckEmulator.Add(new ServerContext(codesValue[n, 0], (ushort)((codesValue[n, 1] >> 2) & 0xFFFF), (ConfigSite)(codesValue[n, 1] & 0x3), codesValue[n, 2]));
            }

            ushort[] codes = { 575, 574, 597, 7704 };

            // The codes are appended in their listed order.
            __textFileEventArgsWriteHandler.ExtractSelection.AddRange(codes);

            return __textFileEventArgsWriteHandler;
        }
    }
}
