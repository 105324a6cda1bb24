/*
 * Keeps a font's matrix, bounds and encoding-table slot alongside a map from character code to
 * decoded glyph stream. IncreaseDatabase fills that map from a dictionary and SearchMenuItem reads
 * it back. The overrides give fixed answers: null glyph definitions, -1 for names, and a code map
 * that folds only 0xF000 to 0.
 */
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win {
   internal class ClientTable : DialogStream {
      private Dictionary<int, Core.PdfStream> glyphStreams;
      private PdfMatrix fontMatrix;
      private double[] bounds;
      private OtfEncodingRecordTable[] encodingTables;

      internal ClientTable() {
         containerPosition = FileStack.parentTimer;
         fontMatrix = new PdfMatrix();
         // Defaults to a unit box from (0,0) to (1,1) until ProcessPane replaces it.
         bounds = new double[] { 0, 0, 1, 1 };
         glyphStreams = new Dictionary<int, Core.PdfStream>();
         encodingTables = new OtfEncodingRecordTable[1];
      }

      internal PdfMatrix CheckComponent {
         get {
            return fontMatrix;
         }
         set {
            fontMatrix = value;
         }
      }

      internal double[] ProcessPane {
         get {
            return bounds;
         }
         set {
            bounds = value;
         }
      }

      internal override OtfEncodingRecordTable[] PublishMethod {
         get {
            return encodingTables;
         }
      }

      /// <summary>
      /// Gives null for any code that IncreaseDatabase did not store.
      /// </summary>
      internal Core.PdfStream SearchMenuItem(int code) {
         Core.PdfStream stream = null;
         if (glyphStreams.ContainsKey(code)) {
            stream = glyphStreams[code];
         }
         return stream;
      }

      /// <summary>
      /// For example 0xF000 becomes 0, while 0xF001 or 65 come back unchanged.
      /// </summary>
      internal override int ConnectPartition(int code) {
         if (code == 0xF000) {
            code = 0;
         }
         return code;
      }

      protected override GlyphDefinition InsertConnection(int code, double size) {
         return null;
      }

      internal override int NavigateAction(string glyphName) {
         return -1;
      }

      /// <summary>
      /// Stores under index i the decoded stream found at the key made from the string
      /// FunctionTree.ProcessConfig returns plus captionHandle[i]. Null names and values that are
      /// not a PdfCosStream are skipped, and a repeat call overwrites earlier entries.
      /// </summary>
      internal void IncreaseDatabase(PdfCosDictionary dictionary) {
         for (int i = 0; i < captionHandle.Length; i++) {
            if (captionHandle[i] == null) {
               continue;
            }
            if (dictionary[FunctionTree.ProcessConfig(41963) + captionHandle[i]] is PdfCosStream stream) {
               glyphStreams[i] = stream.DecodedStream;
            }
         }
      }
   }
}
