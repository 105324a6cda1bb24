/*
 * Reads a line-based text description from a stream into a VectorService. The expected order is a
 * header line, then space-separated key/value lines that fill its properties up to an end key,
 * then per-code entries gathered into ListActivator with summary values, and then a closing line.
 * Selection.ConnectTemplate does this in one forward pass over a single StreamReader, so the
 * sections must come in that order. VectorService starts from constructor defaults, and
 * CopyEmulator folds several of its values into an integer of bit flags. A missing header or
 * section marker raises an exception instead of returning a partial result.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Wpf
{
    #region VectorService

    class VectorService
    {
        #region Constructor

        /// <summary>
        /// These defaults stay in place for every key the parsed text does not mention, so a sparse
        /// input still gives a fully populated object.
        /// </summary>
        internal VectorService()
        {
            //Load Default values

            BuildPartition = "";
            EnableContext = "";
            BatchBuildXmlFile = "";
            ChangeEditor = "";
            ToggleSelection = +0.0;
            ReduceDisk = false;
            ResolveSolution = "";
            // A key in the text replaces this four-element array as a whole; its elements are
            // never updated one at a time.
            UnregisterTreeNode = new double[] { -50.0, -200.0, 1000.0, 900.0 };
            SelectFunction = -100.0;
            SelectStore = 50.0;
            UncheckDirectory = MemoryInfo.BatchBuildMethod(73394);
            DisconnectNetwork = 700.0;
            EditCommand = 480.0;
            AddBookmark = 800.0;
            SortCommand = -200.0;
            DetachDeployment = 0.0;
            SortConnection = 80.0;
            ListActivator = new Dictionary<int, double>();
        }

        #endregion

        #region Properties

        #region string

        internal string BuildPartition { get; set; }

        internal string EnableContext { get; set; }

        internal string BatchBuildXmlFile { get; set; }

        internal string ChangeEditor { get; set; }

        internal double ToggleSelection { get; set; }

        internal bool ReduceDisk { get; set; }

        internal string ResolveSolution { get; set; }
        /// <summary>
        /// The parser expects exactly four numbers here, in the order they appear on the line.
        /// </summary>
        internal double[] UnregisterTreeNode { get; set; }

        internal double SelectFunction { get; set; }
        internal double SelectStore { get; set; }

        internal string UncheckDirectory { get; set; }

        internal double DisconnectNetwork { get; set; }
        internal double EditCommand { get; set; }
        internal double AddBookmark { get; set; }
        internal double SortCommand { get; set; }
        internal double DetachDeployment { get; set; }
        internal double SortConnection { get; set; }

        /// <summary>
        /// Maps each integer code from the per-code section to its parsed value; a repeated code
        /// overwrites the earlier value.
        /// </summary>
        internal Dictionary<int, double> ListActivator { get; private set; }

        /// <summary>
        /// Builds flags by OR-ing bits from the current property values. For example, ReduceDisk
        /// true, ToggleSelection -12 and no string match give 0x1 | 0x4 | 0x40 = 0x45 (69).
        /// </summary>
        internal int CopyEmulator
        {
            get
            {
                int fontStyle = 0;

                if(ReduceDisk)
                    fontStyle |= 0x00000001;

                // Exactly one of 0x20 and 0x4 is set, so these two bits never appear together.
                if (UncheckDirectory == MemoryInfo.BatchBuildMethod(73309) || UncheckDirectory == MemoryInfo.BatchBuildMethod(73352))
                    fontStyle |= 0x00000020;
                else
                    fontStyle |= 0x00000004;

                // Zero counts as non-negative and leaves 0x40 clear.
                if (ToggleSelection < 0)
                    fontStyle |= 0x00000040;

                // Either a match anywhere in BuildPartition or a match at its end sets the same
                // bit.
                if (BuildPartition.IndexOf(MemoryInfo.BatchBuildMethod(73385)) >= 0 || BuildPartition.EndsWith(MemoryInfo.BatchBuildMethod(35256)))
                    fontStyle |= 0x00020000;

                if(ChangeEditor == MemoryInfo.BatchBuildMethod(73247))
                    fontStyle |= 0x00040000;

                return fontStyle;
            }
        }

        #endregion

        #region double

        /// <summary>
        /// Filled after parsing with the value stored for code 32, or 0 if that code never appears.
        /// </summary>
        internal double RebuildOptions { get; set; }

        /// <summary>
        /// Largest value seen in the per-code section, floored at 0 because the running maximum
        /// starts there.
        /// </summary>
        internal double ConnectClient { get; set; }

        /// <summary>
        /// Lowest code seen, starting from 999, so codes above 999 never lower it and an empty
        /// section leaves 999 here with ChangeServer at 0.
        /// </summary>
        internal int ViewTeltanex { get; set; }
        internal int ChangeServer { get; set; }

        #endregion

        #endregion
    }

    #endregion

    #region Selection

    class Selection
    {
        #region Constructor

        public Selection()
        {
        }

        #endregion

        #region Open

        /// <summary>
        /// The caller keeps the stream; the reader is not disposed here, and reading begins at the
        /// stream's current position.
        /// </summary>
        internal static VectorService ConnectTemplate(Stream streamVector)
        {
            var reader = new StreamReader(streamVector, Encoding.UTF8);

            // Header
            string readLine = reader.ReadLine();

            // Must have a header
            if (readLine == null)
            {
                throw new Exception(MemoryInfo.BatchBuildMethod(73419));
            }

            // Only the start of the first line is checked, so trailing text after the expected
            // prefix is allowed.
            if (!readLine.StartsWith(MemoryInfo.BatchBuildMethod(73468)))
            {
                throw new Exception(MemoryInfo.BatchBuildMethod(73501));
            }

            var vector = new VectorService();

            //Font Properties
            bool breakOut = false;
            // Reads one property line per pass. Running out of lines before the end key leaves
            // breakOut false, and the check after the loop turns that into an exception.
            do
            {
                // Get Line
                readLine = reader.ReadLine();

                //For Bad Line
                if (readLine == null) break;

                // A line holding only one token is skipped, so the end key is recognised only when
                // at least one more token follows it.
                string[] parts = readLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Break Line can have no information
                if (parts.Length <= 1)
                    continue;

                string key = parts[0];

                // Keys are matched exactly; an unknown key is ignored. Numeric values use the
                // invariant culture, so a comma decimal separator throws FormatException, and a
                // line for the four-number key with fewer than four values throws
                // IndexOutOfRangeException.
                if (key == MemoryInfo.BatchBuildMethod(73665))
                    vector.BuildPartition = parts[1];
                else if (key == MemoryInfo.BatchBuildMethod(73699))
                    vector.EnableContext = parts[1];
                else if (key == MemoryInfo.BatchBuildMethod(73733))
                    vector.BatchBuildXmlFile = parts[1];
                else if (key == MemoryInfo.BatchBuildMethod(73754))
                    vector.ChangeEditor = parts[1];
                else if (key == MemoryInfo.BatchBuildMethod(73682))
                    vector.UnregisterTreeNode = new double[] { double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture), double.Parse(parts[3], CultureInfo.InvariantCulture), double.Parse(parts[4], CultureInfo.InvariantCulture) };
                else if (key == MemoryInfo.BatchBuildMethod(73767))
                    vector.UncheckDirectory = parts[1];

                //Values
                else if (key == MemoryInfo.BatchBuildMethod(73796))
                    vector.ResolveSolution = parts[1];
                else if (key == MemoryInfo.BatchBuildMethod(73846))
                    vector.DisconnectNetwork = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73884))
                    vector.EditCommand = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73716))
                    vector.AddBookmark = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73865))
                    vector.SortCommand = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73899))
                    vector.DetachDeployment = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73910))
                    vector.SortConnection = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73921))
                    vector.SelectFunction = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73956))
                    vector.SelectStore = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73993))
                    vector.ToggleSelection = double.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (key == MemoryInfo.BatchBuildMethod(73821))
                    vector.ReduceDisk = (parts[1] == MemoryInfo.BatchBuildMethod(74049));
                else if (key == MemoryInfo.BatchBuildMethod(74016))
                    breakOut = true;
            }
            while (!breakOut);

            // Reached only when the stream ended before the end key.
            if (!breakOut)
            {
                throw new Exception(MemoryInfo.BatchBuildMethod(74058));
            }
            //Parse now

            bool gotGlyph = false;

            double abUnderLinePosition = 0;
            double glowThickness = 0;

            // Running minimum and maximum of codes. For codes 32, 65 and 120 the loop ends with
            // lowGlyph 32 and HighGlyph 120.
            int lowGlyph = 999;
            int HighGlyph = 0;
            do
            {
                readLine = reader.ReadLine();

                if (readLine == null) break;

                // The end marker of the per-code section stops parsing before any tokens on that
                // line are read.
                if (readLine.StartsWith(MemoryInfo.BatchBuildMethod(74167)))
                {
                    gotGlyph = true;
                    break;
                }

                //Parse Glyphs

                string[] parts = readLine.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                // Resets to -1 for each line, so a line without a code marker adds nothing to the
                // summaries.
                int intA = -1;
                for (int i = 0; i < parts.Length; i++)
                {
                    bool bBreak = false;
                    if (parts[i] == MemoryInfo.BatchBuildMethod(33048))
                    {
                        // The token after the marker is read with int.Parse in the current
                        // culture, unlike the values, which use the invariant culture.
                        intA = int.Parse(parts[i + 1]);
                    }
                    else if (parts[i] == MemoryInfo.BatchBuildMethod(74196))
                    {
                        // The value is stored under the most recent code on the line. If the value
                        // marker comes before any code marker, it is stored under key -1.
                        vector.ListActivator[intA] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture);

                        // Scanning stops after the first value, so later tokens on the same line
                        // are ignored.
                        bBreak = true;
                    }

                    if (bBreak)
                        break;
                }

                // The lookups below need an entry for intA, either from this line or an earlier
                // one; a code with no value anywhere throws KeyNotFoundException.
                if (intA != -1)
                {

                    if (intA == 32)
                        abUnderLinePosition = vector.ListActivator[intA];

                    if (intA < lowGlyph)
                        lowGlyph = intA;

                    if (intA > HighGlyph)
                        HighGlyph = intA;

                    if (vector.ListActivator[intA] > glowThickness)
                        glowThickness = vector.ListActivator[intA];
                }

                intA = -1;
            }
            while (true);

            // The summaries are copied before the section-end check, but that check throws anyway
            // if the marker was missing.
            vector.RebuildOptions = abUnderLinePosition;
            vector.ViewTeltanex = lowGlyph;
            vector.ChangeServer = HighGlyph;
            vector.ConnectClient = glowThickness;

            if (!gotGlyph)
            {
                throw new Exception(MemoryInfo.BatchBuildMethod(74201));
            }

            // Skips every remaining line until one starts with the closing marker; the content of
            // those lines is not used.
            bool Closer = false;
            do
            {
                readLine = reader.ReadLine();

                if (readLine == null) break;

                Closer = readLine.StartsWith(MemoryInfo.BatchBuildMethod(74306));
            }
            while (!Closer);

            if (!Closer)
                throw new Exception(MemoryInfo.BatchBuildMethod(74335));

            // The returned object holds the header properties and per-code values; no lines after
            // the closing marker are read.
            return vector;
        }

        #endregion
    }

    #endregion
}
