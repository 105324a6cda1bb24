/*
 * Turns a character code into a path by replaying a small byte program from
 * AssistantInfo.ClosePlugin. SelectSymbol fetches the bytes and ResolvePage decodes them into
 * calls on the shared ExtensibleGraphicPath. The result is scaled by 1/DeleteTemplate before
 * LoadPackage adds it to a new GlyphDefinition.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentLoader
    {
        AssistantInfo currentWindow;

        internal DeploymentLoader(AssistantInfo currentWindow) => this.currentWindow = currentWindow;

        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition SelectSymbol(int currentWindow, ExtensibleGraphicPath managerLength)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition overviewWindow = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            // Only codes below 256 are looked up; higher codes, like missing or empty data, yield
            // an empty definition.
            if (currentWindow >= 256) { return overviewWindow; }
            byte[] glyphData = this.currentWindow.ClosePlugin(currentWindow);
            if (glyphData != null && glyphData.Length > 0)
            {
                // TestDisk before decoding and JoinFile after it bracket the commands, and the
                // scale is applied to the finished path.
                managerLength.TestDisk();
                this.ResolvePage(glyphData, managerLength);
                managerLength.JoinFile();
                MivaFen.Graphics.PdfMatrix colorSet = new MivaFen.Graphics.PdfMatrix(((double)1) / this.currentWindow.DeleteTemplate, 0.0, 0.0, ((double)1) / this.currentWindow.DeleteTemplate, 0.0, 0.0);
                managerLength.CloneLine(colorSet);
                overviewWindow.SelectSymbol.Add(managerLength.LoadPackage());
            }
            return overviewWindow;
        }

        /// <summary>
        /// Each command is one letter byte followed by big-endian signed 16-bit values: 'm' and 'l'
        /// take one point, 'c' takes three points and 'h' takes none. Any other byte is skipped.
        /// The bytes 0xFF 0x9C read as -100, and 0x00 0x64 read as 100.
        /// </summary>
        private void ResolvePage(byte[] currentWindow, ExtensibleGraphicPath managerLength)
        {
            for (int a = 0; a < currentWindow.Length; a++)
            {
                switch (currentWindow[a])
                {
                    case (byte)'m':
                        // A command whose values would run past the data ends the whole decode.
                        if (a + 4 >= currentWindow.Length) { return; }
                        double b = (short)((((int)currentWindow[a + 1]) << 8) + currentWindow[a + 2]);
                        double c = (short)((((int)currentWindow[a + 3]) << 8) + currentWindow[a + 4]);
                        managerLength.SelectNode(b, c);
                        a += 4;
                        break;

                    case (byte)'l':
                        if (a + 4 >= currentWindow.Length) { return; }
                        double d = (short)((((int)currentWindow[a + 1]) << 8) + currentWindow[a + 2]);
                        double e = (short)((((int)currentWindow[a + 3]) << 8) + currentWindow[a + 4]);
                        managerLength.SaveSelection(d, e);
                        a += 4;
                        break;

                    case (byte)'c':
                        if (a + 12 >= currentWindow.Length) { return; }
                        double f = (short)((((int)currentWindow[a + 1]) << 8) + currentWindow[a + 2]);
                        double g = (short)((((int)currentWindow[a + 3]) << 8) + currentWindow[a + 4]);
                        double h = (short)((((int)currentWindow[a + 5]) << 8) + currentWindow[a + 6]);
                        double i = (short)((((int)currentWindow[a + 7]) << 8) + currentWindow[a + 8]);
                        double j = (short)((((int)currentWindow[a + 9]) << 8) + currentWindow[a + 10]);
                        double k = (short)((((int)currentWindow[a + 11]) << 8) + currentWindow[a + 12]);
                        managerLength.ListPartition(f, g, h, i, j, k);
                        a += 12;
                        break;

                    case (byte)'h':
                        managerLength.ConnectStub();
                        break;
                }
            }
        }
    }
}
