/*
 * Decodes an image from a stream through a fixed chain of stages, each built from the previous one
 * and from the header object, with an option dictionary from QuoteDisk shared by all stages.
 * DisposeAssistant runs the chain only to report width, height and component count. ToggleServer
 * also walks the image tile by tile and row by row, converts each sample to a byte, and writes
 * interleaved pixels into a PdfStream. Both methods record a start time, ToggleServer also records
 * an end time, and SplitAddin subtracts the two. IOException and ArgumentException from a stage
 * are rethrown as Exception with a fixed message and the original as inner exception.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class EmulatorType
    {
        /// <summary>
        /// Both times start equal, so SplitAddin gives zero before any decode.
        /// </summary>
        private DateTime startTime = new DateTime(100);
        private DateTime endTime = new DateTime(100);

        public EmulatorType()
        {
        }

        internal TimeSpan SplitAddin
        {
            get { return this.endTime - this.startTime; }
        }

        /// <summary>
        /// Runs every stage up to the optional color-space step and reports the resulting image's
        /// size and component count, without copying any pixels out.
        /// </summary>
        internal void DisposeAssistant(Stream stream, out int width, out int height, out int componentCount)
        {
            this.startTime = DateTime.Now;

            ReferenceContext reader = new DirectoryInfo(stream);
            var options = new EditorDictionary(this.QuoteDisk());
            var fileFormat = new ConditionEditor(reader);
            // DeleteView runs before fontHeader is read; when fontHeader is true, the reader gets
            // fileFormat.QuoteDisk before the header is parsed.
            fileFormat.DeleteView();

            if (fileFormat.fontHeader)
            {
                reader.AttachBuilder(fileFormat.QuoteDisk);
            }

            var resolver = new DeploymentResolver();

            DirectoryInvoker header;

            try
            {
                header = new DirectoryInvoker(reader, options, resolver);
            }
            catch (IOException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507311), ex);
            }

            // One value per spec index is collected up front and reused by the dequantizer stage
            // and by the converter.
            var specCount = header.CloseEditor;
            var decoderSpecs = header.FreeNetwork;
            var specValues = new int[specCount];

            for(var i = 0; i < specCount; i++)
            {
                specValues[i] = header.TestConnection(i);
            }

            ContextContext bitstream;

            try
            {
                bitstream = ContextContext.NavigateDatabase(reader, header, options, decoderSpecs, false, resolver);
            }
            catch (IOException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507418), ex);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507533), ex);
            }

            MethodLoader entropyDecoder;

            try
            {
                entropyDecoder = header.IncreasePane(bitstream, options);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507608), ex);
            }

            MenuItemScope regionHandler;

            try
            {
                regionHandler = header.DeployReference(entropyDecoder, options, decoderSpecs);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507679), ex);
            }

            Component dequantizer;

            try
            {
                dequantizer = header.EnableSolution(regionHandler, specValues, decoderSpecs);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507746), ex);
            }

            DialogDictionary inverseTransform;

            try
            {
                inverseTransform = DialogDictionary.RebuildToolbar(dequantizer, decoderSpecs);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507809), ex);
            }

            var resolution = bitstream.DetachBuilder;
            inverseTransform.UpdateTreeNode = resolution;
            var converter = new NodeFactory(new ControlScope(inverseTransform, 0), decoderSpecs, specValues, options);

            SymbolLayout transformed;

            // The color-space stages run only when fileFormat.fontHeader is set and the option
            // under this key holds the compared value; any failure inside them becomes a plain
            // Exception with no inner exception.
            if (fileFormat.fontHeader && options.DisposeAssistant(PaneInfo.ReplaceView(507900)).Equals(PaneInfo.ReplaceView(138270)))
            {
                try
                {
                    var colorSpace = new ViewOptions(reader, header, options);
                    var channels = header.DeployNetwork(converter, colorSpace);
                    var resampled = header.OrderForm(channels, colorSpace);
                    var palette = header.AddControl(resampled, colorSpace);
                    transformed = header.ResolveAssistant(palette, colorSpace);
                }
                catch (Exception)
                {
                    throw new Exception();
                }
            }
            else
            {
                transformed = converter;
            }

            // Falls back to converter when the color-space chain produced null.
            var image = transformed ?? converter;
            width = image.DisableEmulator;
            height = image.NavigatePartition;
            componentCount = image.ClearDrive;
        }

        /// <summary>
        /// Decodes into a new PdfBlockStream and returns it; width and height are overwritten with
        /// the image size.
        /// </summary>
        internal PdfBlockStream ToggleServer(Stream stream, ref int width, ref int height)
        {
            var output = new PdfBlockStream();
            this.ToggleServer(stream, output, ref width, ref height);
            return output;
        }

        /// <summary>
        /// Builds the same stage chain as DisposeAssistant, then writes 8-bit interleaved pixels
        /// into output, placing each tile row at its offset in the full image.
        /// </summary>
        internal void ToggleServer(Stream stream, PdfStream output, ref int width, ref int height)
        {
            this.startTime = DateTime.Now;

            ReferenceContext reader = new DirectoryInfo(stream);
            var options = new EditorDictionary(this.QuoteDisk());
            var fileFormat = new ConditionEditor(reader);
            fileFormat.DeleteView();

            if (fileFormat.fontHeader)
            {
                reader.AttachBuilder(fileFormat.QuoteDisk);
            }

            var resolver = new DeploymentResolver();

            DirectoryInvoker header;

            try
            {
                header = new DirectoryInvoker(reader, options, resolver);
            }
            catch (IOException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507311), ex);
            }

            var specCount = header.CloseEditor;
            var decoderSpecs = header.FreeNetwork;
            var specValues = new int[specCount];

            for(var i = 0; i < specCount; i++)
            {
                specValues[i] = header.TestConnection(i);
            }

            ContextContext bitstream;

            try
            {
                bitstream = ContextContext.NavigateDatabase(reader, header, options, decoderSpecs, false, resolver);
            }
            catch (IOException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507418), ex);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507533), ex);
            }

            MethodLoader entropyDecoder;

            try
            {
                entropyDecoder = header.IncreasePane(bitstream, options);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507608), ex);
            }

            MenuItemScope regionHandler;

            try
            {
                regionHandler = header.DeployReference(entropyDecoder, options, decoderSpecs);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507679), ex);
            }

            Component dequantizer;

            try
            {
                dequantizer = header.EnableSolution(regionHandler, specValues, decoderSpecs);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507746), ex);
            }

            DialogDictionary inverseTransform;

            try
            {
                inverseTransform = DialogDictionary.RebuildToolbar(dequantizer, decoderSpecs);
            }
            catch (ArgumentException ex)
            {
                throw new Exception(PaneInfo.ReplaceView(507809), ex);
            }

            var resolution = bitstream.DetachBuilder;
            inverseTransform.UpdateTreeNode = resolution;
            var converter = new NodeFactory(new ControlScope(inverseTransform, 0), decoderSpecs, specValues, options);

            SymbolLayout transformed;

            if (fileFormat.fontHeader && options.DisposeAssistant(PaneInfo.ReplaceView(507900)).Equals(PaneInfo.ReplaceView(138270)))
            {
                try
                {
                    var colorSpace = new ViewOptions(reader, header, options);
                    var channels = header.DeployNetwork(converter, colorSpace);
                    var resampled = header.OrderForm(channels, colorSpace);
                    var palette = header.AddControl(resampled, colorSpace);
                    transformed = header.ResolveAssistant(palette, colorSpace);
                }
                catch (Exception)
                {
                    throw new Exception();
                }
            }
            else
            {
                transformed = converter;
            }

            var image = transformed ?? converter;
            var componentCount = image.ClearDrive;
            // One byte per component per pixel, so a width of 100 with 3 components gives a stride
            // of 300.
            var bytesPerPixel = componentCount;
            var stride = image.DisableEmulator * bytesPerPixel;
            // The bounds test below compares against this length, so rows that would fall beyond
            // width * height pixels are dropped.
            output.SetLength(stride * image.NavigatePartition);
            width = image.DisableEmulator;
            height = image.NavigatePartition;
            // ResolveFunction(null) gives the tile grid, reasonPosition rows of fontHeader tiles
            // each; the grid is visited row by row, and tileIndex counts the tiles in the same
            // order.
            var tiles = image.ResolveFunction(null);
            var tileIndex = 0;

            for(var tileY = 0; tileY < tiles.reasonPosition; tileY++)
            {
                for(var tileX = 0; tileX < tiles.fontHeader; tileX++)
                {
                    // Selects the tile; the size queries that follow read component 0 of tile
                    // tileIndex.
                    image.ReplaceQueue(tileX, tileY);
                    var tileHeight = image.ExtractStream(tileIndex, 0);
                    var tileWidth = image.DisconnectPackage(tileIndex, 0);
                    // Tile origin in the output: component 0's value minus the rounded-up quotient
                    // of PublishQueue (or ConnectNetwork) by component 0's FormatMenu (or
                    // EditPackage) value.
                    var tileLeft = image.CloneLine(0) - (int)Math.Ceiling(image.PublishQueue / (float)image.FormatMenu(0));
                    var tileTop = image.CloneReference(0) - (int)Math.Ceiling(image.ConnectNetwork / (float)image.EditPackage(0));
                    var blocks = new ControlAttribute[componentCount];
                    var levelShifts = new int[componentCount];
                    var maxValues = new int[componentCount];
                    var fractionBits = new int[componentCount];

                    for (var c = 0; c < componentCount; c++)
                    {
                        blocks[c] = new ControlAttribute();
                        // Every component takes component 0's values here. Shift binds after
                        // subtraction, so with BatchBuildMenuItem(0) = 8 the shift is 1 << 7 = 128
                        // and the maximum is 255.
                        levelShifts[c] = 1 << image.BatchBuildMenuItem(0) - 1;
                        maxValues[c] = (1 << image.BatchBuildMenuItem(0)) - 1;
                        fractionBits[c] = image.ShowAddin(0);
                    }

                    var row = new byte[tileWidth * bytesPerPixel];

                    for (var y = 0; y < tileHeight; y++)
                    {
                        for (var c = componentCount - 1; c >= 0; c--)
                        {
                            // Before ReplaceXmlFile fills the block for component c, its fields
                            // are set to 0, y, tileWidth and 1, so one row is requested at a time.
                            blocks[c].categoryEnabled = 0;
                            blocks[c].colorEnabled = y;
                            blocks[c].nodeCollection = tileWidth;
                            blocks[c].dataList = 1;
                            image.ReplaceXmlFile(blocks[c], c);
                        }

                        var indices = new int[componentCount];

                        for (var c = componentCount - 1; c >= 0; c--)
                        {
                            // Index of the row's last sample: samples start at variableList in
                            // activeFilter, and x runs from the right edge down.
                            indices[c] = blocks[c].variableList + tileWidth - 1;
                        }

                        for (var x = tileWidth - 1; x >= 0; x--)
                        {
                            var samples = new int[componentCount];

                            for (var c = componentCount - 1; c >= 0; c--)
                            {
                                // Drops fractionBits fraction bits, adds the level shift, and
                                // clamps to 0..max. Example with shift 128, max 255 and no
                                // fraction bits: -10 becomes 118, and 200 becomes 255.
                                samples[c] = (blocks[c].activeFilter[indices[c]--] >> fractionBits[c]) + levelShifts[c];
                                samples[c] = samples[c] < 0 ? 0 : samples[c] > maxValues[c] ? maxValues[c] : samples[c];

                                // Depths other than 8 are rescaled to 0..255 by dividing by 2 to
                                // that power; Math.Round rounds halves to even. Example: depth 12
                                // and sample 4095 give 4095 / 4096 * 255 = 254.94, stored as 255.
                                if (image.BatchBuildMenuItem(c) != 8)
                                {
                                    samples[c] = (int)Math.Round(samples[c] / Math.Pow(2, image.BatchBuildMenuItem(c)) * 255);
                                }
                            }

                            var pixel = x * bytesPerPixel;

                            // Only 1, 3 and 4 components are packed; with any other count the row
                            // stays zero.
                            switch (componentCount)
                            {
                                case 1:
                                    row[pixel] = (byte)samples[0];
                                    break;

                                case 3:
                                    row[pixel] = (byte)samples[0];
                                    row[pixel + 1] = (byte)samples[1];
                                    row[pixel + 2] = (byte)samples[2];
                                    break;

                                case 4:
                                    row[pixel] = (byte)samples[0];
                                    row[pixel + 1] = (byte)samples[1];
                                    row[pixel + 2] = (byte)samples[2];
                                    row[pixel + 3] = (byte)samples[3];
                                    break;
                            }
                        }

                        // Example: stride 300, tileTop 64, y 2, tileLeft 32 and 3 bytes per pixel
                        // give 66 * 300 + 96 = 19896.
                        var position = (tileTop + y) * stride + tileLeft * bytesPerPixel;

                        // Rows that would extend past the end of the output are skipped rather
                        // than written partially.
                        if (position + row.Length <= output.Length)
                        {
                            output.Position = position;
                            output.Write(row, 0, row.Length);
                        }
                    }

                    tileIndex++;
                }
            }

            // SplitAddin measures from here back to the start time set above.
            this.endTime = DateTime.Now;
        }

        /// <summary>
        /// Builds a fresh option dictionary with the same 17 defaults on every call, two of them
        /// null, so changes made during one decode cannot reach the next. The entry under
        /// ReplaceView(507900) starts with the ReplaceView(138270) value that both decode methods
        /// test before the color-space stages.
        /// </summary>
        internal EditorDictionary QuoteDisk()
        {
            var parameters = new EditorDictionary();
            parameters.Add(PaneInfo.ReplaceView(507925), PaneInfo.ReplaceView(507940));
            parameters.Add(PaneInfo.ReplaceView(507945), PaneInfo.ReplaceView(507940));
            parameters.Add(PaneInfo.ReplaceView(507952), null);
            parameters.Add(PaneInfo.ReplaceView(507967), null);
            parameters.Add(PaneInfo.ReplaceView(508000), PaneInfo.ReplaceView(68062));
            parameters.Add(PaneInfo.ReplaceView(508007), PaneInfo.ReplaceView(508016));
            parameters.Add(PaneInfo.ReplaceView(508021), PaneInfo.ReplaceView(508016));
            parameters.Add(PaneInfo.ReplaceView(508034), PaneInfo.ReplaceView(507940));
            parameters.Add(PaneInfo.ReplaceView(508049), PaneInfo.ReplaceView(508016));
            parameters.Add(PaneInfo.ReplaceView(508066), PaneInfo.ReplaceView(508016));
            parameters.Add(PaneInfo.ReplaceView(508079), PaneInfo.ReplaceView(138270));
            parameters.Add(PaneInfo.ReplaceView(508096), PaneInfo.ReplaceView(508016));
            parameters.Add(PaneInfo.ReplaceView(508109), PaneInfo.ReplaceView(138270));
            parameters.Add(PaneInfo.ReplaceView(508122), PaneInfo.ReplaceView(507940));
            parameters.Add(PaneInfo.ReplaceView(508145), PaneInfo.ReplaceView(138270));
            parameters.Add(PaneInfo.ReplaceView(507900), PaneInfo.ReplaceView(138270));
            parameters.Add(PaneInfo.ReplaceView(508166), PaneInfo.ReplaceView(138270));
            return parameters;
        }
    }
}
