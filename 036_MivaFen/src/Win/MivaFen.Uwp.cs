/*
 * Parses a line-based text metrics stream into an EditorConverter in three phases. The first reads
 * header keywords up to a section-start keyword, the second reads per-character entries up to an
 * end marker, and the third scans for a closing marker. Each phase throws if the stream ends
 * before its marker, so a truncated stream never yields metrics. Decimal values are parsed with
 * the invariant culture.
 */
namespace MivaFen.Win {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    // internal class
    internal class MemoryProvider {
        public MemoryProvider() {
        }
        /// <summary>
        /// The stream is read as UTF-8. The first line must exist and begin with a fixed marker, or
        /// the method throws before any metrics are created.
        /// </summary>
        internal static EditorConverter AttachEditor(Stream stream) {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            string line = reader.ReadLine();
            if (line == null) {
                throw new Exception(ProcessAttribute.JoinLine(74411));
            }
            if (!(line.StartsWith(ProcessAttribute.JoinLine(74460)))) {
                throw new Exception(ProcessAttribute.JoinLine(74493));
            }
            EditorConverter metrics = new EditorConverter();
            bool charMetricsFound = false;
            string[] tokens;
            string key;
            do {
                line = reader.ReadLine();
                if (line == null) {
                    break;
                }
                tokens = line.Split(new char[] {
                    ' '
                }, StringSplitOptions.RemoveEmptyEntries);
                // Only lines holding a keyword plus at least one value are matched, so a bare
                // keyword line is skipped. Unknown keywords are ignored, and a repeated keyword
                // overwrites the earlier value.
                if (tokens.Length > 1) {
                    key = tokens[0];
                    if (key == ProcessAttribute.JoinLine(74657)) {
                        metrics.ListClient = tokens[1];
                    } else if (key == ProcessAttribute.JoinLine(74674)) {
                        metrics.ResolveTeltanex = tokens[1];
                    } else if (key == ProcessAttribute.JoinLine(74708)) {
                        metrics.CleanDialog = tokens[1];
                    } else if (key == ProcessAttribute.JoinLine(74729)) {
                        metrics.ProcessDockingPane = tokens[1];
                    } else if (key == ProcessAttribute.JoinLine(73538)) {
                        metrics.FormatOutline = new double[] {
                            double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture), double.Parse(tokens[4], CultureInfo.InvariantCulture)
                        };
                    } else if (key == ProcessAttribute.JoinLine(74742)) {
                        metrics.PrintMenu = tokens[1];
                    } else if (key == ProcessAttribute.JoinLine(74771)) {
                        metrics.AddVector = tokens[1];
                    } else if (key == ProcessAttribute.JoinLine(74821)) {
                        metrics.InsertBookmark = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74859)) {
                        metrics.ClearTemplate = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74691)) {
                        metrics.AttachPage = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74840)) {
                        metrics.CloneClient = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74874)) {
                        metrics.LoadPartition = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74885)) {
                        metrics.ShowDockingPane = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74896)) {
                        metrics.RegisterMethod = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74931)) {
                        metrics.NavigateView = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74968)) {
                        metrics.DeleteMenu = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    } else if (key == ProcessAttribute.JoinLine(74796)) {
                        // True only when the value equals one fixed string; any other value sets
                        // false.
                        metrics.GeneratePackage = (tokens[1] == ProcessAttribute.JoinLine(75024));
                    } else if (key == ProcessAttribute.JoinLine(74991)) {
                        charMetricsFound = true;
                    }
                }
            } while (!(charMetricsFound));
            if (!(charMetricsFound)) {
                throw new Exception(ProcessAttribute.JoinLine(75033));
            }
            bool endCharMetricsFound = false;
            double spaceWidth = 0;
            double maxWidth = 0;
            // firstChar starts at 999 and lastChar at 0, so the first entry replaces both; with no
            // entries they stay 999 and 0.
            int firstChar = 999;
            int lastChar = 0;
            string[] parts;
            int charCode, index;
            bool widthFound;
            while (true) {
                line = reader.ReadLine();
                if (line == null) {
                    break;
                }
                if (line.StartsWith(ProcessAttribute.JoinLine(75142))) {
                    endCharMetricsFound = true;
                    break;
                }
                // Entries are split on spaces and semicolons. charCode resets to 0 for each line,
                // and the code keyword sets it from the next token. The width keyword stores the
                // next token at DisposeFile[charCode] and ends the scan, so tokens after the width
                // are ignored and a width seen before any code lands at code 0.
                parts = line.Split(new char[] {
                    ' ', ';'
                }, StringSplitOptions.RemoveEmptyEntries);
                charCode = 0;
                for (index = 0; index < parts.Length; index++) {
                    widthFound = false;
                    key = parts[index];
                    if (key == ProcessAttribute.JoinLine(33264)) {
                        charCode = int.Parse(parts[index + 1]);
                    } else {
                        if (key == ProcessAttribute.JoinLine(75171)) {
                            metrics.DisposeFile[charCode] = double.Parse(parts[index + 1], CultureInfo.InvariantCulture);
                            widthFound = true;
                        }
                    }
                    if (widthFound) {
                        break;
                    }
                }
                // Lines with code -1 are left out of the range, maximum width and space tracking;
                // code 32 also supplies the space width.
                if (charCode != -1) {
                    if (charCode == 32) {
                        spaceWidth = metrics.DisposeFile[charCode];
                    }
                    if (charCode < firstChar) {
                        firstChar = charCode;
                    }
                    if (charCode > lastChar) {
                        lastChar = charCode;
                    }
                    if (metrics.DisposeFile[charCode] > maxWidth) {
                        maxWidth = metrics.DisposeFile[charCode];
                    }
                }
            }
            // These totals are assigned before the end-marker check; if the marker is missing, the
            // exception below discards the object.
            metrics.QuoteWindow = spaceWidth;
            metrics.DetachCondition = firstChar;
            metrics.DeployBuilder = lastChar;
            metrics.FreeDatabase = maxWidth;
            if (!(endCharMetricsFound)) {
                throw new Exception(ProcessAttribute.JoinLine(75176));
            }
            bool endFontMetricsFound = false;
            // After the entries, remaining lines are skipped until one begins with the closing
            // marker.
            while ((line = reader.ReadLine()) != null) {
                if (line.StartsWith(ProcessAttribute.JoinLine(75281))) {
                    endFontMetricsFound = true;
                    break;
                }
            }
            if (!(endFontMetricsFound)) {
                throw new Exception(ProcessAttribute.JoinLine(75310));
            }
            return metrics;
        }
    }
}
