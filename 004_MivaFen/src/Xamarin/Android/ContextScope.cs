/*
 * Parses Adobe Font Metrics text into a MenuStream that holds the font's names, vertical metrics,
 * bounding box and glyph widths by character code. ContextScope.RemoveDevice reads the stream in
 * three passes, in order: header keywords up to StartCharMetrics, then one glyph per line up to
 * EndCharMetrics, then a scan for EndFontMetrics. A missing marker or a malformed number ends in
 * an exception. During the glyph pass it also derives the code range, the space width and the
 * widest glyph and stores them on the result. MenuStream.AttachAssistant later combines several
 * parsed fields into an integer bit set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds one font's metrics. Any field the file does not mention keeps the default set here and
    /// in the constructor, so a parsed result always has a bounding box, underline values and
    /// vertical metrics.
    /// </summary>
    internal class MenuStream
    {
        //
        // required
        //
        // data
        private string currentWindow;
        /// <summary>
        /// The parser fills this and the next five fields from FullName, FamilyName, Weight,
        /// ItalicAngle, IsFixedPitch and CharacterSet, in that order.
        /// </summary>
        private string managerLength;
        private string currentMessage;
        private string caption;
        private double colorSet;
        private bool generatorCount;
        private string keywords;
        private double[] idCollection; // font bounding box
        private double versionCount; // underline position
        private double rootSyncObject; // underline thickness
        //
        // optinal
        //
        private string activeValues = "Normal"; // encoding scheme
        private double categoryCollection = 700; // CapHeight
        private double urlInstance = 480; // XHeight
        private double generatorMap = 800; // ascender
        private double lastSyncObject = -200; // descend
        private double valuesCollection = 0; // stem H
        private double logToken = 80; // stem V
        /// <summary>
        /// Keyed by character code. Key -1 can appear, and a repeated code keeps the last width
        /// read.
        /// </summary>
        private Dictionary<int, double> optionsAvailable = new Dictionary<int, double>(); // widths array
        /// <summary>
        /// The parser sets this to the width of code 32, or to 0 when no space glyph is listed.
        /// </summary>
        private double timerAvailable = 0; // missing width

        //
        // calculated
        //
        private double handlerList; // max width
        private int sessionCache; // first Char
        private int cancelCollection; // last Char

        internal MenuStream() // internal constructor - can't be instantiated by users
        {
            currentWindow = "";
            managerLength = "";
            currentMessage = "";
            caption = "";
            colorSet = 0;
            generatorCount = false;
            keywords = "";
            // The four values are stored in the order the FontBBox numbers appear: left, bottom,
            // right, top.
            idCollection = new double[] { -50, -200, 1000, 900 };
            versionCount = -100;
            rootSyncObject = 50;
            activeValues = "Normal";
            categoryCollection = 700;
            urlInstance = 480;
            generatorMap = 800;
            lastSyncObject = -200;
            valuesCollection = 0;
            logToken = 80;
            optionsAvailable = new Dictionary<int, double>();
        }

        internal string SaveSelection { get { return currentWindow; } set { currentWindow = value; } }
        internal string OpenContext { get { return managerLength; } set { managerLength = value; } }
        internal string ListPartition { get { return currentMessage; } set { currentMessage = value; } }
        internal string OrderQueue { get { return caption; } set { caption = value; } }
        internal double SearchFile { get { return colorSet; } set { colorSet = value; } }
        internal bool ChangeDomain { get { return generatorCount; } set { generatorCount = value; } }
        internal string DeleteMenu { get { return keywords; } set { keywords = value; } }
        internal double[] LoadPackage { get { return idCollection; } set { idCollection = value; } }
        internal double CleanPage { get { return versionCount; } set { versionCount = value; } }
        internal double BatchBuildDockingPane { get { return rootSyncObject; } set { rootSyncObject = value; } }

        internal string DisableMenu { get { return activeValues; } set { activeValues = value; } }
        internal double CleanTeltanex { get { return categoryCollection; } set { categoryCollection = value; } }
        internal double ExitBookmark { get { return urlInstance; } set { urlInstance = value; } }
        internal double GenerateRegistry { get { return generatorMap; } set { generatorMap = value; } }
        internal double ResolveConnection { get { return lastSyncObject; } set { lastSyncObject = value; } }
        internal double CopyToolbar { get { return valuesCollection; } set { valuesCollection = value; } }
        internal double UnregisterImage { get { return logToken; } set { logToken = value; } }
        /// <summary>
        /// There is no setter, so the parser fills this same dictionary in place and callers
        /// holding a reference see the widths it added.
        /// </summary>
        internal Dictionary<int, double> ClearAssembly { get { return optionsAvailable; } }

        /// <summary>
        /// Adds fixed values per condition. Example: fixed pitch, encoding Normal, ItalicAngle -12
        /// and Weight Bold give 1 + 4 + 0x40 + 0x40000 = 0x40045. The italic/oblique test reads the
        /// encoding scheme, not the angle.
        /// </summary>
        internal int AttachAssistant
        {
            get
            {
                int flags = 0;
                if (ChangeDomain == true) flags += 1;

                // symbolic flags
                if (DisableMenu == "Italic" || DisableMenu == "Oblique") flags += 32;
                else flags += 4;

                // italic
                if (SearchFile < 0) flags += 0x40;

                // symbolic
                if (SaveSelection.IndexOf("Wingding") >= 0 || SaveSelection.EndsWith("MT"))
                {
                    // Both tests use the current culture and are case-sensitive, so any font name
                    // ending in MT sets this bit as well as names containing Wingding.
                    flags += 0x20000;
                }

                // This is an exact match on the Weight token, so "bold" or "Semibold" add nothing.
                if (OrderQueue == "Bold") flags += 0x40000;

                return flags;
            }
        }

        internal double DisposeMenuItem
        {
            get
            {
                return timerAvailable;
            }
            set { timerAvailable = value; }
        }       
        
        internal double CleanDrive
        {
            get
            {
                return handlerList;
            }
            set { handlerList = value; }
        }

        internal int DetachDisk
        {
            get
            {
                return sessionCache;
            }
            set { sessionCache = value; }
        }

        internal int AllocateActivator
        {
            get
            {
                return cancelCollection;
            }
            set { cancelCollection = value; }
        }

    }

    internal class ContextScope
    {
        public ContextScope() { }

        /// <summary>
        /// Reads from the stream's current position as UTF-8. The first line must start with
        /// StartFontMetrics, otherwise it throws before any MenuStream is built.
        /// </summary>
        internal static MenuStream RemoveDevice(Stream currentWindow)
        {
            StreamReader sr = new StreamReader(currentWindow, Encoding.UTF8);

            //
            // Check file identifier - first line
            //
            String line = sr.ReadLine();
            if (line == null)
            {
                throw new Exception("Wrong file format");
            }

            if (line.StartsWith("StartFontMetrics") == false)
            {
                throw new Exception("Not font metrics file type");
            }

            MenuStream client = new MenuStream();

            bool found = false;
            //
            // collect the metric values
            //
            do
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }

                // Only the first token after the keyword is kept, so "FullName Times Roman" stores
                // "Times". Lines holding a keyword alone are skipped.
                string[] splt = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (splt.Length <= 1)
                {
                    continue;
                }

                switch (splt[0])
                {
                    case "FontName":
                        client.SaveSelection = splt[1];
                        break;
                    case "FullName":
                        client.OpenContext = splt[1];
                        break;
                    case "FamilyName":
                        client.ListPartition = splt[1];
                        break;
                    case "Weight":
                        client.OrderQueue = splt[1];
                        break;
                    case "FontBBox":
                        // Needs four numbers after FontBBox. Fewer throws
                        // IndexOutOfRangeException, and a non-numeric value throws
                        // FormatException.
                        client.LoadPackage = new double[] { double.Parse(splt[1], CultureInfo.InvariantCulture), double.Parse(splt[2], CultureInfo.InvariantCulture), double.Parse(splt[3], CultureInfo.InvariantCulture), double.Parse(splt[4], CultureInfo.InvariantCulture) };
                        break;
                    case "EncodingScheme":
                        client.DisableMenu = splt[1];
                        break;
                    case "CharacterSet":
                        client.DeleteMenu = splt[1];
                        break;
                    case "CapHeight":
                        client.CleanTeltanex = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "XHeight":
                        client.ExitBookmark = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "Ascender":
                        client.GenerateRegistry = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "Descender":
                        client.ResolveConnection = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "StdHW":
                        client.CopyToolbar = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "StdVW":
                        client.UnregisterImage = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "UnderlinePosition":
                        client.CleanPage = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "UnderlineThickness":
                        client.BatchBuildDockingPane = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "ItalicAngle":
                        client.SearchFile = double.Parse(splt[1], CultureInfo.InvariantCulture);
                        break;
                    case "IsFixedPitch":
                        // Only the exact lowercase token "true" sets the flag.
                        client.ChangeDomain = (splt[1] == "true");
                        break;
                    case "StartCharMetrics":
                        found = true;
                        break;
                }
            } while (found == false);

            // Reached only when the stream ended before StartCharMetrics was seen.
            if (found == false)
            {
                throw new Exception("Metrics don't contain width table");
            }

            //
            // Evaluate glyph widths
            //
            bool endMetrics = false;
            double missingZeroChar = 0;
            double widthMissing = 0;
            // These start values let the first encoded glyph replace both. With no encoded glyph
            // the range stays 999 to 0.
            int firstChar = 999;
            int lastChar = 0;

            do
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }

                if (line.StartsWith("EndCharMetrics"))
                {
                    endMetrics = true;
                    break;
                }

                // Splitting on semicolons too turns "C 32 ; WX 250 ; N space" into C, 32, WX, 250,
                // N, space, so each value directly follows its key.
                string[] splt = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                int code = -1;
                for (int i = 0; i < splt.Length; i++)
                {
                    bool breakSupported = false;

                    switch (splt[i])
                    {
                        case "C":
                        {
                            // The code is parsed with the current culture, unlike the widths. A
                            // "C" as the last token throws IndexOutOfRangeException.
                            code = int.Parse(splt[i + 1]);
                            break;
                        }
                        case "WX":
                        {
                            // If WX comes before any C on the line, the width is stored under -1.
                            // Once a width is stored the token scan stops, so later fields such as
                            // N and B are not read.
                            client.ClearAssembly[code] = double.Parse(splt[i + 1], CultureInfo.InvariantCulture);
                            breakSupported = true;
                            break;
                        }
                    }

                    if (breakSupported)
                        break;
                }

                // Each line starts with code at -1, so a line without a "C" field or carrying
                // "C -1" (an unencoded glyph) reaches this check as -1.
                // Its width is stored under key -1 but it is left out of the range, the space
                // width and the maximum width.
                if (code != -1)
                {
                    if (code == 32) // 32 decimal is space.
                    {
                        // This lookup and the one below need a WX for this code on this or an
                        // earlier line; otherwise KeyNotFoundException is thrown.
                        missingZeroChar = client.ClearAssembly[code];
                    }

                    if (code < firstChar)
                    {
                        firstChar = code;
                    }

                    if (code > lastChar)
                    {
                        lastChar = code;
                    }

                    // Example: codes 32, 65 and 87 with widths 250, 600 and 1000 give a maximum of
                    // 1000, a range of 32 to 87 and a space width of 250.
                    if (client.ClearAssembly[code] > widthMissing)
                    {
                        widthMissing = client.ClearAssembly[code];
                    }

                }

                code = -1;
            } while (true);

            // The derived values are written even when EndCharMetrics was missing, but the
            // exception below then means the object is never returned.
            client.DisposeMenuItem = missingZeroChar;
            client.DetachDisk = firstChar;
            client.AllocateActivator = lastChar;
            client.CleanDrive = widthMissing;

            if (endMetrics == false)
            {
                throw new Exception("Metrics table missing ending");
            }

            bool footerFound = false;
            // skip to the end of the metrics
            do
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }

                if (line.StartsWith("EndFontMetrics"))
                {
                    footerFound = true;
                    break;
                }
            } while (true);

            // A file that ends without EndFontMetrics is rejected even though all metrics were
            // already parsed.
            if (footerFound == false)
            {
                throw new Exception("Metrics file contain no footer");
            }

            return client;
        }
       
    }
}
