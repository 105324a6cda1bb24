/*
 * Decodes the bit-packed vertex data of a shading stream into positioned, coloured vertices.
 * AttachBuilder must succeed first: it reads the bit widths and Decode ranges from the stream
 * dictionary and opens a bit reader over the decoded data. ResolveSelection then reads one vertex
 * preceded by a flag, and ClearTemplate reads a run of vertices without flags into an array. For
 * each vertex, the x and y values are scaled into their Decode range and transformed by the
 * matrix. The colour values are scaled and passed through any functions, then converted to RGB in
 * 0..1 and stored in a GroupEventArgs. The reader is re-aligned to a byte boundary after each
 * vertex.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
    class ConnectionManager
    {
        /// <summary>
        /// Bit widths from the stream dictionary, in this order: coordinate, colour component and
        /// flag.
        /// </summary>
        private int valuesCount;
        private int handlerCollection;
        private int userDataLength;
        /// <summary>
        /// Number of colour values per vertex: the colour space's component count, or 1 when
        /// functions compute the colour.
        /// </summary>
        private int keywordsID;
        /// <summary>
        /// Largest raw coordinate value, used as the divisor when scaling x and y.
        /// </summary>
        private int lastCaption;
        /// <summary>
        /// Largest raw colour value, used as the divisor when scaling components.
        /// </summary>
        private int lineAvailable;
        private double nextMessage;
        private double captionLength;
        private double parentHandler;
        private double rootQuery;
        /// <summary>
        /// Per-component decode minimum; the matching maximum is in reasonInitialized at the same
        /// index.
        /// </summary>
        private double[] lockToken;
        private double[] reasonInitialized;
        private PdfColorSpace previousId;
        private PdfFunction[] nodeAvailable;
        /// <summary>
        /// Shared reader over the decoded stream; every vertex read advances it.
        /// </summary>
        private BitStreamReader variableToken;

        internal ConnectionManager() { }

        /// <summary>
        /// Becomes true once the reader has consumed all data; ResolveSelection does not check this
        /// itself.
        /// </summary>
        internal bool DisconnectImage
        {
            get { return variableToken.NoMoreData; }
        }

        /// <summary>
        /// Validates the shading stream and caches everything the vertex reads need; returns false,
        /// leaving the reader unset, when the shading has no stream, a zero bit width, more than 8
        /// components or a Decode array of the wrong length.
        /// </summary>
        internal bool AttachBuilder(GraphicShading valuesCount)
        {
            PdfCosStream handlerCollection = valuesCount.CosShading as PdfCosStream;
            if (handlerCollection == null)
                return false;

            this.valuesCount= (int)handlerCollection.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.handlerCollection= (int)handlerCollection.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.userDataLength = (int)handlerCollection.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // A zero width would make the maximum raw value 0, which both scaling formulas divide
            // by.
            if (this.valuesCount== 0 || this.handlerCollection== 0)
                return false;

            keywordsID = valuesCount.ColorSpace.ColorComponentCount;
            // QuoteMethod decodes into a fixed 8-slot array, so more components cannot be held.
            if (keywordsID> 8)
                return false;

            // With functions, each vertex carries one parametric value instead of a full colour.
            if (valuesCount.Functions.Length != 0)
                keywordsID= 1;

            // Example: 8 bits gives 255. For 32 bits, an int shift by 32 wraps to a shift by 0, so
            // the special case stores -1, which becomes 4294967295 when cast to uint.
            lastCaption = this.valuesCount== 32 ? -1 : (1 << this.valuesCount) - 1;
            // Example: 10 bits gives 1023.
            lineAvailable = (1 << this.handlerCollection) - 1;

            PdfCosArray nextMessage = handlerCollection[PdfNames.Decode] as PdfCosArray;
            // Four coordinate bounds plus a min/max pair per colour value; for example, 3
            // components need 10 entries, and a function-driven shading needs 6.
            if (nextMessage == null || nextMessage.Length != 4 + keywordsID* 2)
                return false;

            this.nextMessage = nextMessage.GetElementAsNumber(0); //x_min
            captionLength = nextMessage.GetElementAsNumber(1); //x_max
            parentHandler = nextMessage.GetElementAsNumber(2); //y_min
            rootQuery = nextMessage.GetElementAsNumber(3); //y_max

            reasonInitialized = new double[keywordsID];
            lockToken = new double[keywordsID];
            for (int rebuildValidation = 0; rebuildValidation < keywordsID; rebuildValidation++)
            {
                // Component pairs follow the coordinate bounds: the minimum of component i is at
                // 2i+4 and its maximum at 2i+5.
                lockToken[rebuildValidation] = nextMessage.GetElementAsNumber(rebuildValidation* 2 + 4);
                reasonInitialized[rebuildValidation] = nextMessage.GetElementAsNumber(rebuildValidation* 2 + 5);
            }

            variableToken = new BitStreamReader(handlerCollection.DecodedStream);
            variableToken.Init();

            previousId = valuesCount.ColorSpace;
            nodeAvailable = valuesCount.Functions;

            return true;
        }

        /// <summary>
        /// Reads the flag field and keeps only its low two bits, so the result is 0 to 3.
        /// </summary>
        private int IncreaseTemplate()
        {
            return variableToken.ReadBits(userDataLength) & 3;
        }

        /// <summary>
        /// Reads raw x, then raw y, and maps each linearly into its range. Example: with 8 bits, a
        /// raw value of 128 and x range 0..612, x = 128*612/255 = 307.2.
        /// </summary>
        private void ShowPage(ref double valuesCount, ref double handlerCollection)
        {
            valuesCount= nextMessage + (uint)variableToken.ReadBits(this.valuesCount)* (captionLength - nextMessage) / (uint)lastCaption;
            handlerCollection = parentHandler + (uint)variableToken.ReadBits(this.valuesCount) * (rootQuery - parentHandler) / (uint)lastCaption;
        }

        /// <summary>
        /// The loop uses the component count cached by AttachBuilder; the last parameter is only
        /// passed on to ConvertToRgb.
        /// </summary>
        private void QuoteMethod(ref double valuesCount, ref double handlerCollection, ref double userDataLength, int keywordsID)
        {
            int lastCaption;

            double[] lineAvailable = new double[8];
            for (lastCaption = 0; lastCaption < this.keywordsID; lastCaption++)
            {
                // Same linear mapping as the coordinates: a raw value equal to the maximum gives
                // the component's upper bound.
                lineAvailable[lastCaption] = lockToken[lastCaption] + variableToken.ReadBits(this.handlerCollection)* (reasonInitialized[lastCaption] - lockToken[lastCaption]) / this.lineAvailable;
            }

            byte[] nextMessage = new byte[3];
            // A single function takes all inputs at once. With several functions, each gets the
            // same input and contributes its first output value.
            if (nodeAvailable.Length == 1)
                lineAvailable = nodeAvailable[0].Calculate(lineAvailable);
            else if (nodeAvailable.Length != 0)
            {
                double[] input = lineAvailable;
                lineAvailable = new double[nodeAvailable.Length];
                for (lastCaption = 0; lastCaption < nodeAvailable.Length; lastCaption++)
                    lineAvailable[lastCaption] = nodeAvailable[lastCaption].Calculate(input)[0];
            }

            // Conversion writes 0..255 bytes, which are then scaled to 0..1 for the vertex.
            previousId.ConvertToRgb(lineAvailable, 0, nextMessage, 0, keywordsID);

            valuesCount = nextMessage[0] / 255.0;
            handlerCollection = nextMessage[1] / 255.0;
            userDataLength = nextMessage[2] / 255.0;
        }

        /// <summary>
        /// Reads one flagged vertex in stream order: flag, coordinates, colour. The coordinates go
        /// into fields valuesCount/handlerCollection and the colour into the remaining three
        /// fields. It returns the flag so the caller can decide how the vertex joins the mesh.
        /// </summary>
        internal int ResolveSelection(GroupEventArgs valuesCount, PdfMatrix handlerCollection, int userDataLength)
        {
            int keywordsID = IncreaseTemplate();
            ShowPage(ref valuesCount.valuesCount, ref valuesCount.handlerCollection);
            handlerCollection.TransformPoint(ref valuesCount.valuesCount, ref valuesCount.handlerCollection);
            QuoteMethod(ref valuesCount.userDataLength, ref valuesCount.keywordsID, ref valuesCount.lastCaption, userDataLength);

            // The next vertex starts on a byte boundary, so padding bits left in the current byte
            // are skipped.
            variableToken.ByteAlign();

            return keywordsID;
        }

        /// <summary>
        /// Fills userDataLength consecutive entries starting at index handlerCollection, without
        /// reading flags. It returns false as soon as the data runs out, leaving the remaining
        /// entries untouched.
        /// </summary>
        internal bool ClearTemplate(GroupEventArgs[] valuesCount, int handlerCollection, int userDataLength, PdfMatrix keywordsID, int lastCaption)
        {
            for (int lineAvailable = handlerCollection; lineAvailable < handlerCollection + userDataLength; lineAvailable++)
            {
                if (variableToken.NoMoreData)
                    return false;

                ShowPage(ref valuesCount[lineAvailable].valuesCount, ref valuesCount[lineAvailable].handlerCollection);
                keywordsID.TransformPoint(ref valuesCount[lineAvailable].valuesCount, ref valuesCount[lineAvailable].handlerCollection);
                QuoteMethod(ref valuesCount[lineAvailable].userDataLength, ref valuesCount[lineAvailable].keywordsID, ref valuesCount[lineAvailable].lastCaption, lastCaption);

                variableToken.ByteAlign();
            }
            return true;
        }
    }
}
