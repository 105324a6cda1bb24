/*
 * Reads a line-based UTF-8 text description into a new BitmapDesigner in three passes over one
 * StreamReader. The first line must start with Equation_Mapping. Key lines follow, split on
 * spaces, up to an eos line. Metric lines are then read up to one starting with MappedCount,
 * filling QuoteNode and four summary values. Finally, lines are skipped up to
 * End_Equation_Mapping. Each pass resumes where the last stopped, so the sections must come in
 * this order, and any missing marker ends in an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class DiskSettings
    {
        public DiskSettings()
        {
            // Default constructor.
        }

        /// <summary>
        /// Every failure throws a plain Exception whose message names the missing part, and errors
        /// from double.Parse or int.Parse propagate unchanged. The reader is never disposed here,
        /// so the stream stays open for the caller.
        /// </summary>
        internal static BitmapDesigner GeneratePlugin(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            string current = reader.ReadLine(); // Equation_Mapping
            if (current == null) throw new Exception("No_Equation_Mapping_Data");
            if (!current.StartsWith("Equation_Mapping")) throw new Exception("Missing_Equation_Mapping_Header");

            BitmapDesigner result = new BitmapDesigner();

            bool keys_found = false;
            while (!keys_found)
            {
                current = reader.ReadLine();
                // Reaching the end of input before eos leaves keys_found false, which becomes
                // Missing_Valid_Keys below.
                if (current == null) break;
                
                string[] parameters = current.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines, lines with a single token and unknown keys are skipped without
                // error.
                if (parameters.Length > 1)
                {
                    string pKey = parameters[0];

                    switch (pKey)
                    {
                        case "Apostrophe":   result.OpenStream = parameters[1]; break;
                        // AdvanceTo needs four numbers after the key. All numbers use the
                        // invariant culture, so a dot is always the decimal separator.
                        case "AdvanceTo": result.CheckAssistant = new double[] { double.Parse(parameters[1], CultureInfo.InvariantCulture), double.Parse(parameters[2], CultureInfo.InvariantCulture), double.Parse(parameters[3], CultureInfo.InvariantCulture), double.Parse(parameters[4], CultureInfo.InvariantCulture) }; break;
                        case "DefaultWidth": result.RegisterCondition = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "InvalidPlay":   result.ToggleXmlFile     = parameters[1]; break;
                        case "Magnitude":     result.CopyToolbar     = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "Mapped":      result.BuildConnection        = parameters[1]; break;
                        case "MathValues":      result.OpenView      = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "MetaFile":     result.UnregisterXmlFile    = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "ShowOther":     result.ReduceMenu        = parameters[1]; break;
                        case "Text":      result.EnablePartition        = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "WindowRadius":     result.LoadImage   = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "WindowSize":      result.QuoteImage     = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        case "WriteUnicode_Num":   result.ListSelection   = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        // Stored as a flag that is true only when the token is exactly this string
                        // and false for anything else.
                        case "WriteUnicode_Len": result.CheckDatabase      = parameters[1] == "1515164804"; break;
                        case "WriteUnicode":     result.ProcessMenu    = parameters[1]; break;
                        case "Equation_Mapping_2017.1": result.ReplaceMenuItem    = parameters[1]; break;
                        case "Zoom": result.RebuildIcon          = double.Parse(parameters[1], CultureInfo.InvariantCulture); break;
                        // The Length check above applies here too, so a bare eos line with nothing
                        // after it is skipped and does not end the section.
                        case "eos": keys_found = true; break;
                    }
                }
            }

            // Valid keys not found.
            if (!keys_found)
            {
                throw new Exception("Missing_Valid_Keys");
            }

            bool MA_found = false;
            double defaultWidth = 0;
            double maxWidth = 0;
            // minValue starts at 999 and maxValue at 0, so with no metric lines the summary stores
            // 999 and 0, and both widths stay 0.
            int minValue = 999;
            int maxValue = 0;

            // Read metrics.
            while (true)
            {
                current = reader.ReadLine();
                if (current == null)
                {
                    break;
                }
                else
                {
                    // MappedCount ends the metrics section before the line is split, so its own
                    // tokens are never parsed.
                    if (current.StartsWith("MappedCount"))
                    {
                        MA_found = true; break;
                    }

                    // Metric lines split on spaces and semicolons. A gives the index and MySchema
                    // the width stored at that index, and scanning stops at MySchema, so later
                    // tokens are ignored. Example: "A 65 ; MySchema 600 ;" stores 600 at index 65.
                    string[] parameters = current.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    int metricsIndex = -1;
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        bool breakFrame = false;
                        string value = parameters[i];

                        switch (value)
                        {
                            case "A":
                                metricsIndex = int.Parse(parameters[i + 1]);
                                break;
                            case "MySchema":
                                result.QuoteNode[metricsIndex] = double.Parse(parameters[i + 1], CultureInfo.InvariantCulture);
                                breakFrame= true;
                                break;
                        }

                        if (breakFrame)
                        {
                            break;
                        }
                    }

                    // A line without an A token leaves metricsIndex at -1 and changes none of the
                    // summary values.
                    if (metricsIndex != -1)
                    {
                        // Only index 32 supplies defaultWidth; if no line uses it, the value stays
                        // 0.
                        if (metricsIndex == 32)
                        {
                            defaultWidth = result.QuoteNode[metricsIndex];
                        }

                        if (metricsIndex < minValue)
                        {
                            minValue = metricsIndex;
                        }

                        if (metricsIndex > maxValue)
                        {
                            maxValue = metricsIndex;
                        }

                        // Compares the stored value, so a line with A but no MySchema uses
                        // whatever QuoteNode already holds at that index.
                        if (result.QuoteNode[metricsIndex] > maxWidth)
                        {
                            maxWidth = result.QuoteNode[metricsIndex];
                        }
                    }

                    metricsIndex = -1;
                }                
            }

            // Written before the MappedCount check, but when that check fails the exception below
            // discards result anyway.
            result.DisposeXmlFile = defaultWidth;
            result.SortWindow = minValue;
            result.ClearDisk = maxValue;
            result.UpdateDisk = maxWidth;

            // Metrics not found.
            if (!MA_found)
            {
                throw new Exception("Missing_Metrics");
            }

            // Lines between MappedCount and End_Equation_Mapping are read and discarded.
            bool eof_marker_found = false;
            while (true)
            {
                current = reader.ReadLine();
                if (current == null)
                {
                    break;
                }
                else
                {
                    if (current.StartsWith("End_Equation_Mapping"))
                    {
                        eof_marker_found = true; break;
                    }
                }
            }

            // EOF_Marker not found.
            if (!eof_marker_found)
            {
                throw new Exception("EOF_Marker_Not_Found");
            }

            return result;
        }
    }
}
