/*
 * Parses a CMap-style text stream in passes over one StreamReader. The first line must start with
 * the expected comment header. Key-value lines then fill DatabaseOptions properties until a
 * /DetachXmlFile line, and code and CID lines fill result.DetachXmlFile and summary statistics
 * until endcidrange. Finally the reader must reach an endcidchar line. Each pass continues where
 * the previous one stopped, so the markers must appear in this order, and a missing marker throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class SelectionDictionary
    {
        internal static DatabaseOptions ConnectComponent(Stream stream)
        {
            var streamReader = new StreamReader(stream, Encoding.UTF8);

            var currentLine = streamReader.ReadLine();

            if (currentLine == null)
            {
                throw new Exception("Invalid CMap stream.");
            }

            if (!currentLine.StartsWith("%!PS-Adobe-3.0"))
            {
                throw new Exception("CMap stream does not start with special Adobe CMap comment.");
            }

            var result = new DatabaseOptions();

            var errorState = false;

            //search settings
            do
            {
                currentLine = streamReader.ReadLine();

                if (currentLine == null)
                {
                    break;
                }

                var tokens = currentLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Lines with fewer than two space-separated tokens are skipped, so a key needs a
                // value on the same line to be recognized, /DetachXmlFile included.
                if (tokens.Length > 1)
                {
                    var dictionaryName = tokens[0];

                    switch (dictionaryName)
                    {
                        case "/HideServer":
                            result.HideServer = tokens[1];
                            break;
                        case "/ClearConfig":
                            result.ClearConfig = tokens[1];
                            break;
                        case "/ListAddin":
                            result.ListAddin = tokens[1];
                            break;
                        case "/RemoveTemplate":
                            result.RemoveTemplate = tokens[1];
                            break;
                        case "/DeleteBookmark":
                            // Needs four numbers after the key; a shorter line throws
                            // IndexOutOfRangeException and a non-number throws FormatException.
                            result.DeleteBookmark = new double[] { double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture), double.Parse(tokens[4], CultureInfo.InvariantCulture) };
                            break;
                        case "/ClearPane":
                            result.ClearPane = tokens[1];
                            break;
                        case "/GeneratePlugin":
                            result.GeneratePlugin = tokens[1];
                            break;
                        case "/NavigateStore":
                            // Parsed with the invariant culture, so a period is the decimal
                            // separator on any device locale; unknown keys fall through the switch
                            // and are ignored, and a repeated key keeps its last value.
                            result.NavigateStore = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/ExitDrive":
                            result.ExitDrive = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/ReplaceReference":
                            result.ReplaceReference = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/BuildAction":
                            result.BuildAction = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/UpdateMethod":
                            result.UpdateMethod = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/ChangePane":
                            result.ChangePane = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/GenerateDeployment":
                            result.GenerateDeployment = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/AllocateTreeNode":
                            result.AllocateTreeNode = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/RegisterImage":
                            result.RegisterImage = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;
                        case "/InsertOutline":
                            // Only the exact token true sets the flag; True or 1 give false.
                            result.InsertOutline = tokens[1] == "true";
                            break;
                        case "/DetachXmlFile":
                            // Despite its name, errorState becoming true means the marker was
                            // found; it stays false only when the stream ends first, and the check
                            // after the loop turns that case into an exception.
                            errorState = true;
                            break;
                    }
                }
            }
            while (!errorState);

            if (!errorState)
            {
                throw new Exception("Invalid CMap stream: /DetachXmlFile dictionary not found.");
            }

            var caidFound = false;

            // spaceValue stays 0 unless code 32 appears; min starts at 999 and maxValue at 0, so
            // with no code lines the results are 999, 0 and 0, and negative values never become
            // the maximum.
            double spaceValue = 0;
            double maxValue = 0;

            int min = 999;
            int max = 0;

            while ((currentLine = streamReader.ReadLine()) != null)
            {
                if (currentLine.StartsWith("endcidrange"))
                {
                    caidFound = true;
                    break;
                }

                var tokens = currentLine.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                var code = -1;

                // A > token makes the next token the code, and a CID token stores the next token
                // as that code's value and ends the scan of the line; lines without > leave code
                // at -1 and add nothing to the statistics.
                for (int i = 0; i < tokens.Length; i++)
                {
                    var exit = false;

                    switch (tokens[i])
                    {
                        case ">":
                            code = int.Parse(tokens[i + 1]);
                            break;
                        case "CID":
                            result.DetachXmlFile[code] = double.Parse(tokens[i + 1], CultureInfo.InvariantCulture);
                            exit = true;
                            break;
                    }

                    if (exit)
                    {
                        break;
                    }
                }

                if (code != -1)
                {
                    if (code == 32)
                    {
                        spaceValue = result.DetachXmlFile[code];
                    }
                    if (code < min)
                    {
                        min = code;
                    }
                    if (code > max)
                    {
                        max = code;
                    }
                    if (result.DetachXmlFile[code] > maxValue)
                    {
                        maxValue = result.DetachXmlFile[code];
                    }
                }

                code = -1;
            }

            // For example, code 32 with value 250 and code 65 with value 600 give SaveResource
            // 250, PrintBookmark 32, DisconnectPlugin 65 and DisposeImage 600.
            result.SaveResource = spaceValue;
            result.PrintBookmark = min;
            result.DisconnectPlugin = max;
            result.DisposeImage = maxValue;

            // The statistics are written before this check, but the throw discards the whole
            // result.
            if (!caidFound)
            {
                throw new Exception("/endcidrange not found.");
            }

            //ranges

            bool rangesExist = false;
            // Lines between endcidrange and endcidchar are read and ignored.
            do
            {
                currentLine = streamReader.ReadLine();
                if (currentLine == null)
                    break;

                if (currentLine.StartsWith("endcidchar"))
                {
                    rangesExist = true;
                    break;
                }
            }
            while (true);

            if (!rangesExist)
            {
                throw new Exception("Invalid CMap stream: /endcidchar not found.");
            }

            return result;
        }
    }
}
