/*
 * Holds metric data in four shapes that share no state. The first is a plain holder whose virtual
 * method totals a byte pattern. Two PdfFontMetrics subclasses answer width lookups by character
 * code: ConditionContext uses dictionaries with settable fallbacks, and ContextInvoker uses a
 * 256-slot array. The last is a settable record of named values with preset defaults and a derived
 * flag word. Callers fill the tables and defaults through the properties before querying them.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using System.Drawing;
using System.Drawing.Text;
namespace MivaFen.Win
{
    /// <summary>
    /// Plain holder for a character, an integer and a byte pattern. The parameterless constructor
    /// leaves the pattern null, so CopyEmulator returns 0 until a pattern is assigned.
    /// </summary>
    internal class FileFactory
    {
        protected char previousMessage;
        protected int wrapperInitialized;
        protected byte[] fontCollection;

        internal FileFactory()
        {
        }

        internal FileFactory( char character, int value, byte[] pattern )
        {
            this.previousMessage = character;
            this.wrapperInitialized = value;
            this.fontCollection = pattern;
        }

        internal char FormatReference
        {
            get { return previousMessage; }
            set { previousMessage = value; }
        }

        internal int UnregisterPartition
        {
            get { return wrapperInitialized; }
            set { wrapperInitialized = value; }
        }

        internal byte[] RebuildXmlFile
        {
            get { return fontCollection; }
            set { fontCollection = value; }
        }

        /// <summary>
        /// Totals the pattern. With a factor of exactly 1 the byte values are added as they are.
        /// Otherwise each byte above 1 adds factor and each byte of 0 or 1 adds 1. Example: pattern
        /// {0, 2, 5} gives 7 with factor 1, and 1 + 2 + 2 = 5 with factor 2. A null or empty
        /// pattern gives 0.
        /// </summary>
        internal virtual double CopyEmulator( double factor )
        {
            double total = 0;
            double unit = 1.0;

            if ( fontCollection != null )
            {
                if ( factor == 1 )
                {
                    for ( int i = 0; i < fontCollection.Length; i++ )
                    {
                        total += fontCollection[ i ];
                    }
                }
                else
                {
                    for ( int i = 0; i < fontCollection.Length; i++ )
                    {
                        if ( fontCollection[ i ] > 1 )
                        {
                            total += factor * unit;
                        }
                        else
                        {
                            total += unit;
                        }
                    }
                }
            }

            return total;
        }
    }
}
namespace MivaFen.Win
{
    /// <summary>
    /// Resolves widths and bounds per code through dictionaries, falling back to settable defaults
    /// when a code has no entry.
    /// </summary>
    internal class ConditionContext : MivaFen.Graphics.PdfFontMetrics
    {
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> glyphBounds;
        /// <summary>
        /// Written only by the ClearToolbox setter, so it always matches whether the current
        /// encoding is a PaneQueue.
        /// </summary>
        private bool halveDefaultWidth;
        private Core.Encodings.PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultBounds;

        internal ConditionContext( string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] bounds )
            : base( fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, bounds )
        {
            // The width table starts empty while the bounds table stays null, so SaveToolbox
            // reports false until CloseMemory is assigned.
            this.widths = new Dictionary<int, double>();
            this.halveDefaultWidth = false;
            this.defaultBounds = new double[] { -1000.0d, 500.0d, 880.0d };
        }

        internal override bool SaveToolbox
        {
            get
            {
                return this.glyphBounds != null;
            }
        }

        internal Dictionary<int, double> UnregisterEmulator
        {
            get { return widths; }
            set { widths = value; }
        }

        internal Dictionary<int, double[]> CloseMemory
        {
            get { return glyphBounds; }
            set { glyphBounds = value; }
        }

        internal Core.Encodings.PdfEncoding ClearToolbox
        {
            get { return encoding; }
            set
            {
                encoding = value;
                this.halveDefaultWidth = encoding is PaneQueue;
            }
        }

        internal double ExitContext
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }

        internal double[] HideMethod
        {
            get { return defaultBounds; }
            set { defaultBounds = value; }
        }

        /// <summary>
        /// Returns the width stored for the code, or else the default width. With a PaneQueue
        /// encoding that default is halved for codes below 128 and for codes 161 through 223. The
        /// result is truncated to int. Example: a default of 1000 gives 500 for code 65 and 1000
        /// for code 200, and a default of 333.7 gives 333 for code 200.
        /// </summary>
        internal override int EditDialog( int code )
        {
            double width = 0;
            if ( !this.widths.TryGetValue( code, out width ) )
            {
                width = defaultWidth;
                if ( this.halveDefaultWidth )
                {
                    if ( code < 128 || ( ( ( code >= 161 ) && code <= 223 ) ) )
                    {
                        width /= 2;
                    }
                }
            }

            return ( int )width;
        }

        /// <summary>
        /// CloseMemory must be assigned before calling, because the bounds table starts null. A
        /// code with no entry gets the default array itself rather than a copy, so editing that
        /// result changes the bounds for every code that lacks an entry.
        /// </summary>
        internal override double[] ToggleRegistry( int code )
        {
            double[] bounds = null;
            if ( !glyphBounds.TryGetValue( code, out bounds ) )
            {
                bounds = this.defaultBounds;
            }

            return bounds;
        }
    }
}
namespace MivaFen.Win
{
    /// <summary>
    /// Metrics whose widths come from an int array indexed directly by code.
    /// </summary>
    internal class ContextInvoker : MivaFen.Graphics.PdfFontMetrics
    {
        private int[] widths;

        internal ContextInvoker( string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] bounds )
            : base( fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, bounds )
        {
            // All 256 slots start at zero. A replacement array of any length can be assigned
            // through UnregisterEmulator.
            this.widths = new int[ 256 ];
        }

        internal int[] UnregisterEmulator
        {
            get { return widths; }
            set { widths = value; }
        }

        /// <summary>
        /// Codes outside the array, whether negative or at least its length, give a width of 0
        /// instead of throwing. Example: code 300 on the default 256-slot array returns 0.
        /// </summary>
        internal override int EditDialog( int code )
        {
            int width = 0;
            if ( code >= 0 )
            {
                if ( code < this.widths.Length )
                {
                    width = this.widths[ code ];
                }
            }

            return width;
        }
    }
}
namespace MivaFen.Win
{
    /// <summary>
    /// Mutable record of named values with preset defaults. Nothing here validates them, and
    /// OrderDisk derives a bit set from several of them each time it is read.
    /// </summary>
    internal class TextFileInvoker
    {
        private string fontName = "";
        private string fullName = "";
        private string familyName = "";
        private string weight = "";
        private double italicAngle = 0;
        private bool isFixedPitch = false;
        private string characterSet = "";
        private double[] fontBoundingBox = new double[] { -50.0d, -200.0d, 1000.0d, 900.0d };
        private double underlinePosition = -100.0d;
        private double underlineThickness = 50.0d;
        private string encodingScheme = TreeNodeStream.RebuildEmulator( 74386 );
        private double capHeight = 700.0d;
        private double xHeight = 480.0d;
        private double ascender = 800.0d;
        private double descender = -200.0d;
        private double horizontalStem = 0.0d;
        private double verticalStem = 80.0d;
        /// <summary>
        /// Exposed only through the get-only ProcessRegistry, so callers fill this one dictionary
        /// in place and cannot replace it.
        /// </summary>
        private Dictionary<int, double> characterWidths = new Dictionary<int, double>();
        private double firstExtraMetric;
        private double secondExtraMetric;
        private int firstExtraValue = default( int );
        private int secondExtraValue = default( int );

        internal string CloseMemory
        {
            get { return fontName; }
            set { fontName = value; }
        }

        internal string ClearToolbox
        {
            get { return fullName; }
            set { fullName = value; }
        }

        internal string ExitContext
        {
            get { return familyName; }
            set { familyName = value; }
        }

        internal string HideMethod
        {
            get { return weight; }
            set { weight = value; }
        }

        internal double TestPage
        {
            get { return italicAngle; }
            set { italicAngle = value; }
        }

        internal bool DisposeMethod
        {
            get { return isFixedPitch; }
            set { isFixedPitch = value; }
        }

        internal string AllocatePartition
        {
            get { return characterSet; }
            set { characterSet = value; }
        }

        internal double[] BatchBuildDialog
        {
            get { return fontBoundingBox; }
            set { fontBoundingBox = value; }
        }

        internal double OpenBuilder
        {
            get { return underlinePosition; }
            set { underlinePosition = value; }
        }

        internal double SearchDisk
        {
            get { return underlineThickness; }
            set { underlineThickness = value; }
        }

        internal string DeployEmulator
        {
            get { return encodingScheme; }
            set { encodingScheme = value; }
        }

        internal double RegisterDeployment
        {
            get { return capHeight; }
            set { capHeight = value; }
        }

        internal double OrderBitmap
        {
            get { return xHeight; }
            set { xHeight = value; }
        }

        internal double UpdateFunction
        {
            get { return ascender; }
            set { ascender = value; }
        }

        internal double IncreaseAssistant
        {
            get { return descender; }
            set { descender = value; }
        }

        internal double FindActivity
        {
            get { return horizontalStem; }
            set { horizontalStem = value; }
        }

        internal double CheckView
        {
            get { return verticalStem; }
            set { verticalStem = value; }
        }

        internal Dictionary<int, double> ProcessRegistry
        {
            get { return characterWidths; }
        }

        /// <summary>
        /// Recomputed from the current properties on every read. Bit 1 follows DisposeMethod.
        /// Exactly one of 32 or 4 is set: 32 when DeployEmulator equals either of two fixed
        /// strings, 4 otherwise. Bit 64 is set when TestPage is negative, 131072 when CloseMemory
        /// contains or ends with the given strings, and 262144 when HideMethod equals a given
        /// string. Example: fixed pitch, angle -12 and no other match gives 1 | 4 | 64 = 69.
        /// </summary>
        internal int OrderDisk
        {
            get
            {
                int flags = 0;

                if ( DisposeMethod )
                {
                    flags |= 1;
                }

                if ( ( ( DeployEmulator == TreeNodeStream.RebuildEmulator( 74301 ) ) || ( DeployEmulator == TreeNodeStream.RebuildEmulator( 74344 ) ) ) )
                {
                    flags |= 32;
                }
                else
                {
                    flags |= 4;
                }

                if ( TestPage < 0 )
                {
                    flags |= 64;
                }

                // CloseMemory must not be null here, since IndexOf and EndsWith are called on it.
                if ( CloseMemory.IndexOf( TreeNodeStream.RebuildEmulator( 74377 ) ) >= 0 || CloseMemory.EndsWith( TreeNodeStream.RebuildEmulator( 35472 ) ) )
                {
                    flags |= 131072;
                }

                if ( HideMethod == TreeNodeStream.RebuildEmulator( 71878 ) )
                {
                    flags |= 262144;
                }

                return flags;
            }
        }

        /// <summary>
        /// The two extra metrics and the two extra integers play no part in this class and are only
        /// stored for callers.
        /// </summary>
        internal double RegisterComponent
        {
            get { return firstExtraMetric; }
            set { firstExtraMetric = value; }
        }

        internal double SplitDrive
        {
            get { return secondExtraMetric; }
            set { secondExtraMetric = value; }
        }

        internal int PublishComponent
        {
            get { return firstExtraValue; }
            set { firstExtraValue = value; }
        }

        internal int RebuildPartition
        {
            get { return secondExtraValue; }
            set { secondExtraValue = value; }
        }
    }
}
