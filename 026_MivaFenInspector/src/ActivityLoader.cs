/*
 * Exposes viewer settings as typed properties over one QueueType property container, converting
 * between stored entries and .NET values on each get and set. Colours are kept as a QueueOptions
 * array of four entries: a leading SolutionEventArgs.lastLine entry followed by red, green and
 * blue on a 0–100 scale, turned back into bytes on read. Text settings are matched against fixed
 * names, and numeric settings are clamped before being stored. Nothing is cached, so every getter
 * reads the container again.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// A helper class to get and set information related to the PDF viewer controls.
    /// </summary>
    public class ActivityLoader
    {
        /// <summary>
        /// The backing container every property reads and writes; the public constructor creates
        /// its own, while the internal one uses a container supplied by the caller.
        /// </summary>
        private QueueType firstContainer;

        /// <summary>
        /// Initializes a new instance of the ActivityLoader class.
        /// </summary>
        public ActivityLoader()
        {
            // Seeds the new container with starting entries under the same keys the Publish,
            // ReduceAspect and SplitBookmark setters write, giving a quote setting of "Default", a
            // font height of 13 and an auto-correct value of 0.
            this.firstContainer = new ActivityAttribute();
            this.firstContainer[SolutionEventArgs.childContainer] = SolutionEventArgs.previousQuery;
            this.firstContainer[SolutionEventArgs.pathID] = SolutionEventArgs.PublishMethod("Default");
            this.firstContainer[SolutionEventArgs.messageEnabled] = new ConnectionLayout(13);
            this.firstContainer[SolutionEventArgs.fontDisposed] = new ConnectionLayout(0);
        }

        /// <summary>
        /// Wraps an existing container and adds no starting entries, unlike the public constructor.
        /// </summary>
        internal ActivityLoader(QueueType firstContainer)
        {
            this.firstContainer = firstContainer;
        }

        /// <summary>
        /// Exposes the container to other code in the assembly; assigning it re-points every
        /// property at the new container.
        /// </summary>
        internal QueueType BuildDomain
        {
            get { return this.firstContainer; }
            set { this.firstContainer = value; }
        }

        /// <summary>
        /// Gets or sets the color of the pages.
        /// </summary>
        public OptionsOptions HideSolution
        {
            get
            {
                OptionsOptions result = null;
                // The colour lives as an array entry; a missing entry or one of another type makes
                // the cast null, and the getter returns null.
                QueueOptions propertyCollection = this.firstContainer[SolutionEventArgs.generatorPosition] as QueueOptions;
                // Exactly four entries are required: index 0 holds the SolutionEventArgs.lastLine
                // entry written by the setter, and indexes 1 to 3 hold the colour components.
                if (propertyCollection != null && propertyCollection.AttachAspect == 4)
                {
                    // Components are stored on a 0–100 scale; multiplying by 2.55 maps them to
                    // 0–255, and adding 0.5 before the truncating byte cast rounds to nearest,
                    // e.g. 50 gives 127.5 + 0.5 = 128.
                    byte r = (byte)(propertyCollection.IncreaseDevice(1) * 2.55 + 0.5);
                    byte g = (byte)(propertyCollection.IncreaseDevice(2) * 2.55 + 0.5);
                    byte b = (byte)(propertyCollection.IncreaseDevice(3) * 2.55 + 0.5);

                    result = new OptionsOptions(r, g, b);
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // A fresh array replaces any stored one, so the entry always has the
                    // four-element shape the getter checks for.
                    QueueOptions propertyCollection = new QueueOptions();
                    propertyCollection.DisposeOutline(SolutionEventArgs.lastLine);
                    // Divides each byte by 2.55 to get back to the 0–100 scale, e.g. 255 becomes
                    // 100 and 128 becomes about 50.2, which the getter turns back into 128.
                    propertyCollection.DisposeOutline(new ConnectionLayout(value.GeneratePlugin / 2.55));
                    propertyCollection.DisposeOutline(new ConnectionLayout(value.FindBuilder / 2.55));
                    propertyCollection.DisposeOutline(new ConnectionLayout(value.QuoteView / 2.55));
                    this.firstContainer[SolutionEventArgs.generatorPosition] = propertyCollection;
                }
                else
                {
                    // Assigning null stores null under the key, which the getter reads back as
                    // null.
                    this.firstContainer[SolutionEventArgs.generatorPosition] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the selected text.
        /// </summary>
        public OptionsOptions OrderPackage
        {
            get
            {
                OptionsOptions result = null;
                // Same four-entry 0–100 layout and rounding as HideSolution, kept under a
                // different key.
                QueueOptions propertyCollection = this.firstContainer[SolutionEventArgs.managerAvailable] as QueueOptions;
                if (propertyCollection != null && propertyCollection.AttachAspect == 4)
                {
                    byte r = (byte)(propertyCollection.IncreaseDevice(1) * 2.55 + 0.5);
                    byte g = (byte)(propertyCollection.IncreaseDevice(2) * 2.55 + 0.5);
                    byte b = (byte)(propertyCollection.IncreaseDevice(3) * 2.55 + 0.5);

                    result = new OptionsOptions(r, g, b);
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Built exactly as in the HideSolution setter, so both colours read back the
                    // same way.
                    QueueOptions propertyCollection = new QueueOptions();
                    propertyCollection.DisposeOutline(SolutionEventArgs.lastLine);
                    propertyCollection.DisposeOutline(new ConnectionLayout(value.GeneratePlugin / 2.55));
                    propertyCollection.DisposeOutline(new ConnectionLayout(value.FindBuilder / 2.55));
                    propertyCollection.DisposeOutline(new ConnectionLayout(value.QuoteView / 2.55));
                    this.firstContainer[SolutionEventArgs.managerAvailable] = propertyCollection;
                }
                else
                {
                    this.firstContainer[SolutionEventArgs.managerAvailable] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the smart quotes of the document editor control.
        /// </summary>
        public ClientOptions Publish
        {
            get
            {
                // Any stored name that matches none of the checks below leaves the result at
                // Default.
                ClientOptions result = ClientOptions.Default;
                string propertyString = this.firstContainer.PrintResource("SmartQuotes", "Default");
                if (propertyString == "Default")
                {
                    result = ClientOptions.Default;
                }
                else if (propertyString == "DefaultQuotes")
                {
                    result = ClientOptions.DefaultQuotes;
                }
                else if (propertyString == "EnglishQuotes")
                {
                    result = ClientOptions.EnglishQuotes;
                }
                else if (propertyString == "UsQuotes")
                {
                    result = ClientOptions.UsQuotes;
                }
                else if (propertyString == "CapitalReversedNines")
                {
                    result = ClientOptions.CapitalReversedNines;
                }
                else if (propertyString == "SwissQuotes")
                {
                    result = ClientOptions.SwissQuotes;
                }
                else if (propertyString == "DanishQuotes")
                {
                    result = ClientOptions.DanishQuotes;
                }
                else if (propertyString == "LowReversedNine")
                {
                    result = ClientOptions.LowReversedNine;
                }
                else if (propertyString == "FinnishQuotes")
                {
                    result = ClientOptions.FinnishQuotes;
                }
                else if (propertyString == "NorwegianQuotes")
                {
                    result = ClientOptions.NorwegianQuotes;
                }
                else if (propertyString == "AngleQuotes")
                {
                    result = ClientOptions.AngleQuotes;
                }
                else if (propertyString == "ReversedAngleQuotes")
                {
                    result = ClientOptions.ReversedAngleQuotes;
                }
                else if (propertyString == "HighReversed9Quotes")
                {
                    result = ClientOptions.HighReversed9Quotes;
                }
                else if (propertyString == "SwedishQuotes")
                {
                    result = ClientOptions.SwedishQuotes;
                }
                else if (propertyString == "DoubleAngleQuotes")
                {
                    result = ClientOptions.DoubleAngleQuotes;
                }

                return result;
            }
            set
            {
                // Stores the enum member's name through SolutionEventArgs.PublishMethod, the same
                // call the constructor uses for the starting "Default" value.
                this.firstContainer[SolutionEventArgs.pathID] = SolutionEventArgs.PublishMethod(value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the default font height.
        /// </summary>
        public double ReduceAspect
        {
            // 10 is the value passed as ProcessMemory's fallback for this name.
            get { return this.firstContainer.ProcessMemory("DefaultFontHeight", 10); }
            set
            {
                // Clamps to 1–15 before storing, e.g. 20 is saved as 15 and 0.5 as 1.
                if (value < 1)
                {
                    value = 1;
                }
                if (value > 15)
                {
                    value = 15;
                }
                this.firstContainer[SolutionEventArgs.messageEnabled] = new ConnectionLayout(value);
            }
        }

        /// <summary>
        /// Gets or sets the option to auto correct words.
        /// </summary>
        public double SplitBookmark
        {
            get { return this.firstContainer.ProcessMemory("AutoCorrectOptions", 0); }
            set
            {
                // Clamps to 0–2, e.g. -3 is saved as 0 and 7 as 2; values in between, fractions
                // included, pass through unchanged.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 2)
                {
                    value = 2;
                }
                this.firstContainer[SolutionEventArgs.fontDisposed] = new ConnectionLayout(value);
            }
        }
    }
}
