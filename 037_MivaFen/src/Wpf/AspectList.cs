/*
 * Parses a line-based metrics text from a stream into a FunctionInfo in three passes over one
 * StreamReader: a header section of key/value lines, then a section of per-character entries, then
 * a scan for a closing marker. Each pass resumes where the previous one stopped, so the sections
 * must appear in that order. A missing header, section terminator or closing marker raises a plain
 * Exception. A malformed number surfaces as whatever double.Parse or int.Parse throws. Numbers use
 * the invariant culture, so a value such as 1.5 reads the same under every system locale.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Wpf
{
    //ReSharper disable once InconsistentNaming
    internal class AspectList
    {
        /// <summary>
        /// Reads the stream as UTF-8 and returns a new FunctionInfo filled from it. When a required
        /// marker is missing it throws instead of returning a partial result.
        /// </summary>
        internal static FunctionInfo PrintForm(Stream generator)
        {
            StreamReader localizeInterface = new StreamReader(generator, Encoding.UTF8);

            // The first line must exist and must start with the expected header marker. An empty
            // stream and a wrong header fail with different messages.
            string cleanModel = localizeInterface.ReadLine();
            if (cleanModel == null)
            {
                throw new Exception(ReferenceConverter.ShowStub(73419));
            }

            if (!cleanModel.StartsWith(ReferenceConverter.ShowStub(73468)))
            {
                throw new Exception(ReferenceConverter.ShowStub(73501));
            }

            FunctionInfo delegateType = new FunctionInfo();

            // generateCache becomes true once the header section's end marker is read. Apart from
            // reaching the end of the stream, that is the only way out of this loop.
            bool generateCache = false;
            string[] ingressEntity;
            string downloadFile;
            do
            {
                cleanModel = localizeInterface.ReadLine();
                if (cleanModel == null)
                {
                    break;
                }

                // Tokens are separated by one or more spaces. Lines with fewer than two tokens,
                // such as blank lines, are skipped, so the end marker also needs at least one
                // token after it to be recognised.
                ingressEntity = cleanModel.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                if (ingressEntity.Length > 1)
                {
                    downloadFile = ingressEntity[0];
                    // Keys are sorted first by length and then, where several keys share a length,
                    // by one character at a fixed position. Only after that are they compared in
                    // full. Unknown keys fall through every branch and are ignored, and a later
                    // line with the same key overwrites the earlier value.
                    switch (downloadFile.Length)
                    {
                        case 8:
                            switch (downloadFile[1])
                            {
                                case 'o':
                                    if (downloadFile == ReferenceConverter.ShowStub(73665))
                                    {
                                        delegateType.SelectOutline = ingressEntity[1];
                                    }
                                    else if (downloadFile == ReferenceConverter.ShowStub(73682))
                                    {
                                        // This key carries four numbers, read from the second
                                        // through the fifth token. A line with fewer tokens raises
                                        // IndexOutOfRangeException.
                                        delegateType.ListBitmap = new double[]
                                                                   {
                                                                       double.Parse(ingressEntity[1], CultureInfo.InvariantCulture), double.Parse(ingressEntity[2], CultureInfo.InvariantCulture), double.Parse(ingressEntity[3], CultureInfo.InvariantCulture), double.Parse(ingressEntity[4], CultureInfo.InvariantCulture)
                                                                   };
                                    }

                                    break;
                                case 'u':
                                    if (downloadFile == ReferenceConverter.ShowStub(73699))
                                    {
                                        delegateType.RebuildActivity = ingressEntity[1];
                                    }

                                    break;
                                case 's':
                                    if (downloadFile == ReferenceConverter.ShowStub(73716))
                                    {
                                        delegateType.JoinDisk = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                                    }

                                    break;
                            }

                            break;
                        case 12:
                            switch (downloadFile[0])
                            {
                                case 'C':
                                    if (downloadFile == ReferenceConverter.ShowStub(73796))
                                    {
                                        delegateType.CleanPath = ingressEntity[1];
                                    }

                                    break;
                                case 'I':
                                    if (downloadFile == ReferenceConverter.ShowStub(73821))
                                    {
                                        // The flag becomes true only when the value token equals
                                        // one exact literal. Any other text, including the same
                                        // word in a different letter case, gives false, because
                                        // string equality here is ordinal.
                                        delegateType.EditSolution = ingressEntity[1] == ReferenceConverter.ShowStub(74049);
                                    }

                                    break;
                            }

                            break;
                        case 9:
                            switch (downloadFile[0])
                            {
                                case 'C':
                                    if (downloadFile == ReferenceConverter.ShowStub(73846))
                                    {
                                        delegateType.DisableGroup = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                                    }

                                    break;
                                case 'D':
                                    if (downloadFile == ReferenceConverter.ShowStub(73865))
                                    {
                                        delegateType.SearchToolbox = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                                    }

                                    break;
                            }

                            break;
                        case 5:
                            switch (downloadFile[3])
                            {
                                case 'H':
                                    if (downloadFile == ReferenceConverter.ShowStub(73899))
                                    {
                                        delegateType.ToggleAssistant = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                                    }

                                    break;
                                case 'V':
                                    if (downloadFile == ReferenceConverter.ShowStub(73910))
                                    {
                                        delegateType.AttachBuilder = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                                    }

                                    break;
                            }

                            break;
                        case 10:
                            if (downloadFile == ReferenceConverter.ShowStub(73733))
                            {
                                delegateType.SelectImage = ingressEntity[1];
                            }

                            break;
                        case 6:
                            if (downloadFile == ReferenceConverter.ShowStub(73754))
                            {
                                delegateType.SelectVector = ingressEntity[1];
                            }

                            break;
                        case 14:
                            if (downloadFile == ReferenceConverter.ShowStub(73767))
                            {
                                delegateType.ReduceDirectory = ingressEntity[1];
                            }

                            break;
                        case 7:
                            if (downloadFile == ReferenceConverter.ShowStub(73884))
                            {
                                delegateType.SaveConfig = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                            }

                            break;
                        case 17:
                            if (downloadFile == ReferenceConverter.ShowStub(73921))
                            {
                                delegateType.UnregisterStore = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                            }

                            break;
                        case 18:
                            if (downloadFile == ReferenceConverter.ShowStub(73956))
                            {
                                delegateType.DetachDrive = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                            }

                            break;
                        case 11:
                            if (downloadFile == ReferenceConverter.ShowStub(73993))
                            {
                                delegateType.ClearPane = double.Parse(ingressEntity[1], CultureInfo.InvariantCulture);
                            }

                            break;
                        case 16:
                            if (downloadFile == ReferenceConverter.ShowStub(74016))
                            {
                                generateCache = true;
                            }

                            break;
                    }
                }
            } while (!generateCache);

            // generateCache is still false here only when the stream ended before the header's end
            // marker.
            if (!generateCache)
            {
                throw new Exception(ReferenceConverter.ShowStub(74058));
            }

            // Character metrics
            bool searchVector = false;
            // These are running statistics over the character entries. onActive keeps the value
            // stored for index 32. localizeAction keeps the smallest index and starts at 999, so
            // the first index below that replaces it. symbolHistory keeps the largest index and
            // starts at 0. searchServer keeps the largest stored value and starts at 0, so
            // negative values never win.
            double onActive = 0.0;
            double searchServer = 0.0;
            int localizeAction = 999;
            int symbolHistory = 0;
            while (true)
            {
                cleanModel = localizeInterface.ReadLine();

                if (cleanModel == null)
                {
                    break;
                }

                // The section ends at the first line that starts with its end marker, and that
                // line is not parsed as an entry.
                if (cleanModel.StartsWith(ReferenceConverter.ShowStub(74167)))
                {
                    searchVector = true;
                    break;
                }

                // Entries are split on spaces and semicolons. A line holding several key value
                // pairs separated by ';' therefore becomes a flat token list in which each key is
                // followed by its value.
                ingressEntity = cleanModel.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                int downloadIndex = 0;

                // The scan stops at the value key, so the index key must come before it on the
                // line to take effect. Each key has to be followed by a value token, otherwise
                // reading the next token throws. Tokens after the value pair are never examined.
                for (int localizeRectangle = 0; localizeRectangle < ingressEntity.Length; localizeRectangle++)
                {
                    bool convertCache = false;
                    downloadFile = ingressEntity[localizeRectangle];
                    if (downloadFile == ReferenceConverter.ShowStub(33048))
                    {
                        downloadIndex = int.Parse(ingressEntity[localizeRectangle + 1]);
                    }
                    else if (downloadFile == ReferenceConverter.ShowStub(74196))
                    {
                        // The value is stored in SelectServer at the current index, so that array
                        // must be large enough for every index that appears in the section.
                        delegateType.SelectServer[downloadIndex] = double.Parse(ingressEntity[localizeRectangle + 1], CultureInfo.InvariantCulture);
                        convertCache = true;
                    }

                    if (convertCache)
                    {
                        break;
                    }
                }

                if (downloadIndex != -1)
                {
                    // Example: entries with index 32 and value 250, and index 65 and value 722,
                    // give onActive 250, localizeAction 32, symbolHistory 65 and searchServer 722.
                    // The statistics read SelectServer after parsing, so a line without the value
                    // key still counts whatever its index already holds.
                    if (downloadIndex == 32 /*' '*/)
                    {
                        onActive = delegateType.SelectServer[downloadIndex];
                    }

                    if (downloadIndex < localizeAction)
                    {
                        localizeAction = downloadIndex;
                    }

                    if (downloadIndex > symbolHistory)
                    {
                        symbolHistory = downloadIndex;
                    }

                    if (delegateType.SelectServer[downloadIndex] > searchServer)
                    {
                        searchServer = delegateType.SelectServer[downloadIndex];
                    }
                }

                downloadIndex = -1;
            }

            // The statistics are copied into the result before the end-marker check. When that
            // check fails, the object is never returned.
            delegateType.CloneXmlFile = onActive;
            delegateType.PublishDomain = localizeAction;
            delegateType.ReduceComponent = symbolHistory;
            delegateType.ExitDevice = searchServer;

            if (!searchVector)
            {
                throw new Exception(ReferenceConverter.ShowStub(74201));
            }

            bool isDelay = false;
            // Lines before the closing marker are skipped and not read as data. The method only
            // requires that the marker appear somewhere later in the stream, and anything after it
            // is left unread.
            do
            {
                cleanModel = localizeInterface.ReadLine();
                if (cleanModel == null)
                {
                    break;
                }

                if (!cleanModel.StartsWith(ReferenceConverter.ShowStub(74306)))
                {
                    continue;
                }

                isDelay = true;
            } while (!isDelay);

            if (!isDelay)
            {
                throw new Exception(ReferenceConverter.ShowStub(74335));
            }

            return delegateType;
        }
    }
}
