/*
 * Wraps a paragraph of text runs into lines and works out their widths. AssemblyContext holds the
 * paragraph's elements and formatting values, EmulatorProvider is a list of such paragraphs, and
 * ServerDictionary is one text run with a font, formats and lists of lower and upper items.
 * ShowConnection drives the work. Its BuildBitmap call first has CloneMenuItem lay each text run
 * out into BuilderList runs, reordered for right-to-left. ResolveNetwork then turns each run into
 * a one-piece word, and ShowConnection packs the words into OutlineList lines, trims and places
 * them, and shares out spare width.
 */
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MivaFen.Inspector
{
        /// <summary>
        /// A paragraph: an ordered list of elements plus alignment, spacing, indent, marker and
        /// direction values that ShowConnection reads when it wraps the paragraph into lines.
        /// </summary>
        public class AssemblyContext
        {
                /// <summary>
                /// Created once by the parameterless constructor and exposed through
                /// ReplaceTextFile without a setter, so callers always add to and remove from this
                /// same list.
                /// </summary>
                private WindowOptions elements;

                /// <summary>
                /// Every other constructor chains here first, so elements is never null and both
                /// alignments start from their lineAvailable values; numbers start at 0, flags at
                /// false and the marker at null.
                /// </summary>
                public AssemblyContext()
                {
                        elements = new WindowOptions();
                        alignment = QueueEditor.lineAvailable;
                        verticalAlignment = SymbolLayout.lineAvailable;
                }

                /// <summary>
                /// The single run uses ServerDictionary's own default font; a null text becomes an
                /// empty run rather than an error.
                /// </summary>
                public AssemblyContext(string text) : this()
                {
                        elements.Add(new ServerDictionary(text));
                }

                /// <summary>
                /// The font is handed to the run as is; unlike the run's BuildBitmap setter, this
                /// path does not reject a null font.
                /// </summary>
                public AssemblyContext(string text, ResourceSite font) : this()
                {
                        elements.Add(new ServerDictionary(text, font));
                }

                /// <summary>
                /// A null array throws, but null entries inside it are skipped, so passing a, null,
                /// b gives a paragraph of two elements.
                /// </summary>
                public AssemblyContext(params EmulatorFactory[] items) : this()
                {
                        if (items == null)
                        {
                                throw new ArgumentNullException("Mivoza");
                        }
                        for (var i = 0; i < items.Length; i++)
                        {
                                if (items[i] != null)
                                {
                                        elements.Add(items[i]);
                                }
                        }
                }

                /// <summary>
                /// Copies the alignment, spacing, indent, keep-together, marker and direction
                /// values, then every non-null element of context. The OrderComponent, ExitToolbar
                /// and EditBuilder values are not copied and keep their defaults.
                /// </summary>
                public AssemblyContext(AssemblyContext context) : this()
                {
                        if (context == null)
                        {
                                throw new ArgumentNullException("context");
                        }
                        alignment = context.alignment;
                        verticalAlignment = context.verticalAlignment;
                        spaceAbove = context.spaceAbove;
                        spaceBelow = context.spaceBelow;
                        firstIndent = context.firstIndent;
                        leftIndent = context.leftIndent;
                        rightIndent = context.rightIndent;
                        lineSpacing = context.lineSpacing;
                        keepTogether = context.keepTogether;
                        // Set on the field rather than through SaveAspect, so the marker's
                        // OrderComponent flag is left as it is.
                        marker = context.marker;
                        direction = context.direction;
                        for (var i = 0; i < context.ReplaceTextFile.Count; i++)
                        {
                                if (context.ReplaceTextFile[i] != null)
                                {
                                        elements.Add(context.ReplaceTextFile[i]);
                                }
                        }
                }

                /// <summary>
                /// The live list: changes made through it show up in ToString, DetachVector and the
                /// next ShowConnection call.
                /// </summary>
                public WindowOptions ReplaceTextFile
                {
                        get
                        {
                                return elements;
                        }
                }

                private QueueEditor alignment;
                public QueueEditor HidePartition
                {
                        get
                        {
                                return alignment;
                        }
                        set
                        {
                                alignment = value;
                        }
                }

                private SymbolLayout verticalAlignment;
                public SymbolLayout DetachStore
                {
                        get
                        {
                                return verticalAlignment;
                        }
                        set
                        {
                                verticalAlignment = value;
                        }
                }

                private double spaceAbove;
                public double PublishReference
                {
                        get
                        {
                                return spaceAbove;
                        }
                        set
                        {
                                spaceAbove = value;
                        }
                }

                private double spaceBelow;
                public double ProcessMenu
                {
                        get
                        {
                                return spaceBelow;
                        }
                        set
                        {
                                spaceBelow = value;
                        }
                }

                private double firstIndent;
                public double SelectMenuItem
                {
                        get
                        {
                                return firstIndent;
                        }
                        set
                        {
                                firstIndent = value;
                        }
                }

                /// <summary>
                /// Read by ShowConnection through the DisableAssistant property. A value of zero or
                /// more is taken off the first line's width, and a negative one is added to the
                /// width of every later line.
                /// </summary>
                private double leftIndent;
                public double DisableAssistant
                {
                        get
                        {
                                return leftIndent;
                        }
                        set
                        {
                                leftIndent = value;
                        }
                }

                /// <summary>
                /// Subtracted from the width of every line in ShowConnection, through AddAssembly.
                /// </summary>
                private double rightIndent;
                public double AddAssembly
                {
                        get
                        {
                                return rightIndent;
                        }
                        set
                        {
                                rightIndent = value;
                        }
                }

                /// <summary>
                /// Also subtracted from the width of every line in ShowConnection, through
                /// CopyMethod.
                /// </summary>
                private double lineSpacing;
                public double CopyMethod
                {
                        get
                        {
                                return lineSpacing;
                        }
                        set
                        {
                                lineSpacing = value;
                        }
                }

                private bool keepTogether;
                public bool DisposeGroup
                {
                        get
                        {
                                return keepTogether;
                        }
                        set
                        {
                                keepTogether = value;
                        }
                }

                /// <summary>
                /// ShowConnection takes this element's width off every line and puts it at the
                /// front of the first line. CloneMenuItem lays it out too when it is a text run.
                /// </summary>
                private EmulatorFactory marker;
                public EmulatorFactory SaveAspect
                {
                        get
                        {
                                return marker;
                        }
                        // For a non-null value, the flag is cleared and then set again on the same
                        // object, since marker becomes value in between. The new marker therefore
                        // ends with OrderComponent true. Null just clears the field.
                        set
                        {
                                if (value != null)
                                {
                                        value.OrderComponent = false;
                                }
                                marker = value;
                                if (marker != null)
                                {
                                        marker.OrderComponent = true;
                                }
                        }
                }

                private StreamService streamService;
                public StreamService OrderComponent
                {
                        get
                        {
                                return streamService;
                        }
                        set
                        {
                                streamService = value;
                        }
                }

                private FormFactory textFormat;
                public FormFactory ExitToolbar
                {
                        get
                        {
                                return textFormat;
                        }
                        set
                        {
                                textFormat = value;
                        }
                }

                private double lineHeight;
                public double EditBuilder
                {
                        get
                        {
                                return lineHeight;
                        }
                        set
                        {
                                lineHeight = value;
                        }
                }

                private PdfTextDirection direction;
                public PdfTextDirection FreeView
                {
                        get
                        {
                                return direction;
                        }
                        set
                        {
                                direction = value;
                        }
                }

                /// <summary>
                /// Joins each element's ToString in order with no separator; an empty paragraph
                /// gives an empty string.
                /// </summary>
                public override string ToString()
                {
                        var builder = new StringBuilder();
                        for (var i = 0; i < elements.Count; i++)
                        {
                                builder.Append(elements[i].ToString());
                        }
                        return builder.ToString();
                }

                /// <summary>
                /// True as soon as one element has a non-null SaveAspect, and false for a paragraph
                /// with no elements.
                /// </summary>
                internal bool DetachVector
                {
                        get
                        {
                                for (var i = 0; i < elements.Count; i++)
                                {
                                        if (elements[i].SaveAspect != null)
                                        {
                                                return true;
                                        }
                                }
                                return false;
                        }
                }

                /// <summary>
                /// Wraps the paragraph into lines len wide and appends them to lines. Words go on
                /// a line while they fit (the first word always does), and a word ending in a line
                /// break ends its line; the indents and the marker narrow the text, and an empty
                /// paragraph gets one line holding a space. Each new line is then merged, trimmed
                /// and placed, and its pieces get their widths, the spare width going to the
                /// pieces that take it in proportion to their own widths.
                /// </summary>
                internal void ShowConnection(double len, TextFileLoader lines)
                {
                        // The same trim set OutlineList.EditSymbol reads.
                        char[] trimChars = new char[PaneManagerContextEditor.SaveLine(1620065)];
                        PaneManagerContextEditor.ToggleDatabase(trimChars, 1620069);

                        // Index of the first line this call adds. The closing loop starts here, so
                        // lines already in the list from earlier paragraphs are not finished a
                        // second time.
                        int firstNew = lines.Count;
                        OutlineList line = new OutlineList();
                        // Each line points back to this paragraph. Only the first line gets
                        // DetachStore, which the closing loop uses to know that block 0 is the
                        // marker.
                        line.ProcessMenu = this;
                        line.DetachStore = true;
                        lines.Add(line);

                        // The width every line starts from: len less AddAssembly and CopyMethod,
                        // and less the marker's width just below. Example: len 500, AddAssembly
                        // 20, CopyMethod 0 and a marker 15 wide give 465.
                        double wrappingWidth = len - AddAssembly - CopyMethod;
                        if (marker != null)
                        {
                                wrappingWidth -= marker.HidePartition;
                                line.ExitAssistant(marker);
                        }

                        // A positive first indent narrows the first line, a negative one the
                        // lines after it.
                        double lineLen = wrappingWidth;
                        // Example with a base of 465: a DisableAssistant of 30 gives 435 for the
                        // first line and 465 for later ones; -30 gives 465 for the first line and
                        // 435 for later ones.
                        if (DisableAssistant >= 0)
                        {
                                lineLen -= DisableAssistant;
                        }
                        // SelectMenuItem keeps the line's full width for the sharing step at the
                        // end, while lineLen is the remainder that the word loop counts down.
                        line.SelectMenuItem = lineLen;

                        // Lays the runs out afresh, replacing each text run's SelectProcess,
                        // before the words are taken, so each call reflects the current text and
                        // direction.
                        List<DomainEventArgs> words = BuildBitmap();
                        // A paragraph with no words still gets one line holding a single space
                        // run, so this call always adds at least one line.
                        if (words.Count == 0)
                        {
                                line.ExitAssistant(new ServerDictionary(" "));
                                line.PublishReference = true;
                        }
                        else
                        {
                                // Carries over from the previous word. True forces the next word
                                // onto a new line even when it would fit.
                                bool endsWithBreak = false;
                                for (int i = 0; i < words.Count; i++)
                                {
                                        DomainEventArgs word = words[i];
                                        // A word wider than what is left starts a new line, unless
                                        // it is the paragraph's first word. Only one new line is
                                        // made per word, so a word wider than a whole line still
                                        // lands on the fresh line. It drives lineLen negative, and
                                        // that pushes the next word of zero or more width onto its
                                        // own line.
                                        if ((word.HidePartition > lineLen && i > 0) || endsWithBreak)
                                        {
                                                line = new OutlineList();
                                                line.ProcessMenu = this;
                                                lines.Add(line);
                                                lineLen = wrappingWidth;
                                                if (DisableAssistant < 0)
                                                {
                                                        lineLen += DisableAssistant;
                                                }
                                                line.SelectMenuItem = lineLen;
                                        }

                                        // Words built by ResolveNetwork hold exactly one piece, so
                                        // first and last are then the same object.
                                        ServerDictionary first = word.ResolveImage[0];
                                        ServerDictionary last = word.ResolveImage[word.ResolveImage.Count - 1];
                                        // Read before the trimming below, which would remove the break.
                                        endsWithBreak = last.DetachVector.EndsWith("\n");
                                        // Only the paragraph's final word is trimmed at its end
                                        // and only its first word at its start; words in between
                                        // keep their leading and trailing characters.
                                        if (i == words.Count - 1)
                                        {
                                                last.ChangeDomain(trimChars);
                                        }
                                        if (i == 0)
                                        {
                                                first.QuoteComponent(trimChars);
                                        }

                                        // The width is read after the trimming above, so it can be
                                        // smaller than the width tested at the top of this
                                        // iteration.
                                        lineLen -= word.HidePartition;
                                        for (int n = 0; n < word.ResolveImage.Count; n++)
                                        {
                                                line.ExitAssistant(word.ResolveImage[n]);
                                        }
                                        // Rewritten by every word, so each line ends up flagged by
                                        // whether its last word ended in a line break.
                                        line.HidePartition = endsWithBreak;
                                }
                                // Only the line that is current when the loop ends is marked,
                                // which is the paragraph's last line.
                                line.PublishReference = true;
                        }

                        // Each line from this call is finished in the same order: merge, trim,
                        // place against the full len, a final end trim of its last block, then
                        // width sharing.
                        for (int h = firstNew; h < lines.Count; h++)
                        {
                                OutlineList current = lines[h];
                                current.CopyMethod();
                                current.EditSymbol();
                                // The offset is worked out before the widths are given out.
                                current.DisableAssistant = OutlineList.AddAssembly(current, len);

                                // The last block is cast to ServerDictionary, so a line ending in
                                // any other element type throws InvalidCastException here.
                                WindowOptions blocks = current.ReduceDialog;
                                ((ServerDictionary)blocks[blocks.Count - 1]).ChangeDomain(trimChars);

                                // The marker keeps its own width and takes no spare width.
                                int start = 0;
                                if (current.DetachStore && marker != null)
                                {
                                        start = 1;
                                        blocks[0].DetachStore = blocks[0].HidePartition;
                                }

                                // free starts from SelectMenuItem, which already had the marker's
                                // width taken off. Leaving block 0 out of the sums keeps that
                                // width from being counted twice.
                                double free = current.SelectMenuItem;
                                double totalAuto = 0;
                                // Blocks with OrderComponent set share whatever width the other
                                // blocks leave, in proportion to their own widths. Example:
                                // SelectMenuItem 400, one other block 100 wide, and flagged blocks
                                // 60 and 140 wide give free 300 and totalAuto 200. The flagged
                                // blocks get 90 and 210.
                                for (int k = start; k < blocks.Count; k++)
                                {
                                        if (blocks[k].OrderComponent)
                                        {
                                                totalAuto += blocks[k].HidePartition;
                                        }
                                        else
                                        {
                                                free -= blocks[k].HidePartition;
                                        }
                                }
                                for (int k = start; k < blocks.Count; k++)
                                {
                                        // Flagged blocks receive their share in DetachStore; every
                                        // other block receives its own HidePartition.
                                        blocks[k].DetachStore = blocks[k].OrderComponent ? free * (blocks[k].HidePartition / totalAuto) : blocks[k].HidePartition;
                                }
                        }
                }

                /// <summary>
                /// The order matters. ResolveNetwork reads the SelectProcess lists that
                /// CloneMenuItem fills, and a text run still holding a null SelectProcess would
                /// make it throw.
                /// </summary>
                internal List<DomainEventArgs> BuildBitmap()
                {
                        CloneMenuItem();
                        List<DomainEventArgs> result = ResolveNetwork();
                        return result;
                }

                /// <summary>
                /// Gives each text run a fresh SelectProcess from BuilderList.PublishReference,
                /// built from that run's text and font and the paragraph's direction. Elements that
                /// are not text runs are left untouched.
                /// </summary>
                private void CloneMenuItem()
                {
                        ServerDictionary textRun;
                        for (var i = 0; i < elements.Count; i++)
                        {
                                textRun = elements[i] as ServerDictionary;
                                if (textRun != null)
                                {
                                        BuilderList layout = BuilderList.PublishReference(textRun.DetachVector, textRun.BuildBitmap, direction);
                                        textRun.SelectProcess = layout.EditConfig();
                                        BidiTextRun token = layout as BidiTextRun;
                                        // Only a BidiTextRun layout under RightToLeft is
                                        // reordered. The whole run list is reversed, then each
                                        // stretch of consecutive LeftToRight runs is reversed back
                                        // so it keeps its order. Example: R1, L1, L2, R2 becomes
                                        // R2, L2, L1, R1 and then R2, L1, L2, R1.
                                        if (token != null && direction == PdfTextDirection.RightToLeft)
                                        {
                                                var parts = textRun.SelectProcess;
                                                parts.Reverse();
                                                for (var start = 0; start < parts.Count; start++)
                                                {
                                                        if (parts[start].ReplaceTextFile == PdfTextDirection.LeftToRight)
                                                        {
                                                                var end = start + 1;
                                                                while (end < parts.Count && parts[end].ReplaceTextFile == PdfTextDirection.LeftToRight)
                                                                {
                                                                        end += 1;
                                                                }
                                                                var length = end - start;
                                                                // A stretch of one run needs no reversing; length is
                                                                // still used below to skip past it.
                                                                if (length > 1)
                                                                {
                                                                        parts.Reverse(start, length);
                                                                }
                                                                // Moves to the stretch's last index, so the loop's
                                                                // increment resumes just after the stretch.
                                                                start = start + length - 1;
                                                        }
                                                }
                                        }
                                }
                        }
                        // The marker gets the same layout and reordering as the elements, because
                        // ShowConnection measures it separately from the words.
                        textRun = marker as ServerDictionary;
                        if (textRun != null)
                        {
                                BuilderList layout = BuilderList.PublishReference(textRun.DetachVector, textRun.BuildBitmap, direction);
                                textRun.SelectProcess = layout.EditConfig();
                                BidiTextRun token = layout as BidiTextRun;
                                if (token != null && direction == PdfTextDirection.RightToLeft)
                                {
                                        var parts = textRun.SelectProcess;
                                        parts.Reverse();
                                        for (var start = 0; start < parts.Count; start++)
                                        {
                                                if (parts[start].ReplaceTextFile == PdfTextDirection.LeftToRight)
                                                {
                                                        var end = start + 1;
                                                        while (end < parts.Count && parts[end].ReplaceTextFile == PdfTextDirection.LeftToRight)
                                                        {
                                                                end += 1;
                                                        }
                                                        var length = end - start;
                                                        if (length > 1)
                                                        {
                                                                parts.Reverse(start, length);
                                                        }
                                                        start = start + length - 1;
                                                }
                                        }
                                }
                        }
                }

                /// <summary>
                /// Joins the SelectProcess runs of every text run in element order; other elements
                /// add nothing. AddRange throws if a text run has not been laid out yet and its
                /// list is still null.
                /// </summary>
                private List<BuilderList> DetachRegistry()
                {
                        var result = new List<BuilderList>();
                        for (var i = 0; i < elements.Count; i++)
                        {
                                var textRun = elements[i] as ServerDictionary;
                                if (textRun != null)
                                {
                                        result.AddRange(textRun.SelectProcess);
                                }
                        }
                        return result;
                }

                /// <summary>
                /// Makes one word per run. Each piece is a copy of its text run, keeping font,
                /// formats and shift, whose text is the run's HidePartition and whose SelectProcess
                /// holds only that run. Elements that are not text runs give no words, so images
                /// and similar elements never reach the line packing in ShowConnection.
                /// </summary>
                private List<DomainEventArgs> ResolveNetwork()
                {
                        var result = new List<DomainEventArgs>();
                        for (var i = 0; i < elements.Count; i++)
                        {
                                var textRun = elements[i] as ServerDictionary;
                                if (textRun != null)
                                {
                                        List<BuilderList> parts = textRun.SelectProcess;
                                        for (var j = 0; j < parts.Count; j++)
                                        {
                                                // The copy constructor carries over the parent's
                                                // lower and upper items, so the width of every piece
                                                // cut from this run includes their widths.
                                                var piece = new ServerDictionary(textRun);
                                                piece.DetachVector = parts[j].HidePartition;
                                                piece.SelectProcess = new List<BuilderList>();
                                                piece.SelectProcess.Add(parts[j]);
                                                var entry = new DomainEventArgs();
                                                entry.ResolveImage.Add(piece);
                                                result.Add(entry);
                                        }
                                }
                        }
                        return result;
                }
        }

        /// <summary>
        /// A list of paragraphs with no public constructor. OrderPartition builds a paragraph, adds
        /// it and returns it, so the caller can go on setting it up.
        /// </summary>
        public class EmulatorProvider : System.Collections.ObjectModel.Collection<AssemblyContext>
        {
                internal EmulatorProvider()
                {
                }

                /// <summary>
                /// A null text throws here, although the AssemblyContext and ServerDictionary
                /// constructors would accept it and store an empty string.
                /// </summary>
                public AssemblyContext OrderPartition(string text)
                {
                        if (text == null)
                        {
                                throw new ArgumentNullException("text");
                        }
                        var context = new AssemblyContext(text);
                        Add(context);
                        return context;
                }

                /// <summary>
                /// Only a null array throws; null entries in it are dropped by the AssemblyContext
                /// constructor.
                /// </summary>
                public AssemblyContext OrderPartition(params EmulatorFactory[] items)
                {
                        if (items == null)
                        {
                                throw new ArgumentNullException("Mivoza");
                        }
                        var context = new AssemblyContext(items);
                        Add(context);
                        return context;
                }
        }

        /// <summary>
        /// A text run. While SelectProcess is null it is measured and written as one string through
        /// its font; once laid out, its BuilderList runs are measured and written instead. Lower
        /// and upper items add their widths to its own.
        /// </summary>
        public class ServerDictionary : EmulatorFactory
        {
                /// <summary>
                /// Read and written through DetachStore. The copy constructor does not carry it
                /// over, so copies start at 0.
                /// </summary>
                private double offset;
                /// <summary>
                /// Null until a layout is assigned through SelectProcess; width, splitting,
                /// trimming and writing all branch on it.
                /// </summary>
                private List<BuilderList> runs;
                protected string activeManager;
                private ResourceSite font;
                private FormFactory primaryFormat;
                private FormFactory secondaryFormat;
                private double shift;
                private List<ServerDictionary> lowerItems;
                private List<ServerDictionary> upperItems;

                /// <summary>
                /// Chains to the string constructor with an empty string, so the default font and
                /// primary format are set here too.
                /// </summary>
                public ServerDictionary() : this("")
                {
                }

                /// <summary>
                /// A null text becomes an empty string. The font is a new TeltanexConverter built
                /// from ConfigDesigner.lineAvailable and 1.0, and the secondary format and shift
                /// stay unset.
                /// </summary>
                public ServerDictionary(string text)
                {
                        activeManager = text != null ? text : "";
                        font = new TeltanexConverter(ConfigDesigner.lineAvailable, 1.0d);
                        primaryFormat = new FormFactory((MenuType)PackageSerializer.AttachCommand);
                        lowerItems = new List<ServerDictionary>();
                        upperItems = new List<ServerDictionary>();
                }

                /// <summary>
                /// Keeps a null resource as given. CopyLine, ReplaceTextFile and HidePartition then
                /// fall back to 0 for the font's part, and CopyMethod returns the run unsplit.
                /// </summary>
                public ServerDictionary(string text, ResourceSite resource)
                {
                        activeManager = text != null ? text : "";
                        font = resource;
                        primaryFormat = new FormFactory((MenuType)PackageSerializer.AttachCommand);
                        lowerItems = new List<ServerDictionary>();
                        upperItems = new List<ServerDictionary>();
                }

                /// <summary>
                /// Copies text, font, formats, shift, SaveAspect and DisposeGroup. The lower and
                /// upper lists are new lists holding the same items, and runs and offset are not
                /// copied, so the copy starts with no layout and offset 0.
                /// </summary>
                internal ServerDictionary(ServerDictionary source)
                {
                        activeManager = source.activeManager;
                        font = source.font;
                        primaryFormat = source.primaryFormat;
                        secondaryFormat = source.secondaryFormat;
                        shift = source.shift;
                        managerInitialized = source.SaveAspect;
                        DisposeGroup = source.DisposeGroup;
                        lowerItems = new List<ServerDictionary>();
                        lowerItems.AddRange(source.lowerItems);
                        upperItems = new List<ServerDictionary>();
                        upperItems.AddRange(source.upperItems);
                }

                /// <summary>
                /// The font's SaveAspect value, or 0 without a font.
                /// </summary>
                internal override double CopyLine
                {
                        get
                        {
                                return font != null ? font.SaveAspect : 0.0d;
                        }
                }

                /// <summary>
                /// The font's DisposeGroup value, or 0 without a font; FreeView and ShowConnection
                /// build on it.
                /// </summary>
                internal override double ReplaceTextFile
                {
                        get
                        {
                                return font != null ? font.DisposeGroup : 0.0d;
                        }
                }

                /// <summary>
                /// Without a layout the whole string is measured by the font; with one, the runs'
                /// widths are summed, skipping runs whose JoinEmulator equals
                /// PackageTree.managerInitialized. The wider of the lower and upper totals is then
                /// added. Example: text 40 wide, lower items 10 and 5, upper item 12 give 40 +
                /// max(15, 12) = 55.
                /// </summary>
                internal override double HidePartition
                {
                        get
                        {
                                var width = 0.0d;
                                if (runs == null)
                                {
                                        if (font != null && activeManager != null)
                                        {
                                                width = font.DetachVector(activeManager);
                                        }
                                }
                                else
                                {
                                        for (var i = 0; i < runs.Count; i++)
                                        {
                                                if (runs[i].JoinEmulator != PackageTree.managerInitialized)
                                                {
                                                        width += runs[i].ExitAssistant(true);
                                                }
                                        }
                                }
                                width += Math.Max(EditBuilder, RemoveGroup);
                                return width;
                        }
                }

                /// <summary>
                /// Sum of the lower items' widths. Each item's HidePartition already includes its
                /// own lower and upper items, so nested items count as well.
                /// </summary>
                internal double EditBuilder
                {
                        get
                        {
                                var total = 0.0d;
                                for (var i = 0; i < lowerItems.Count; i++)
                                {
                                        total += lowerItems[i].HidePartition;
                                }
                                return total;
                        }
                }

                /// <summary>
                /// ReplaceTextFile less twice the largest ReplaceTextFile among the lower items;
                /// with no lower items it is ReplaceTextFile itself. Example: 10 with a largest of
                /// 3 gives 4.
                /// </summary>
                internal double FreeView
                {
                        get
                        {
                                var largest = 0.0d;
                                for (var i = 0; i < lowerItems.Count; i++)
                                {
                                        largest = Math.Max(lowerItems[i].ReplaceTextFile, largest);
                                }
                                return ReplaceTextFile - 2.0d * largest;
                        }
                }

                /// <summary>
                /// Sum of the upper items' widths, nested items included in the same way as
                /// EditBuilder.
                /// </summary>
                internal double RemoveGroup
                {
                        get
                        {
                                var total = 0.0d;
                                for (var i = 0; i < upperItems.Count; i++)
                                {
                                        total += upperItems[i].HidePartition;
                                }
                                return total;
                        }
                }

                /// <summary>
                /// Twice the largest ReplaceTextFile among the upper items, or 0 when there are
                /// none.
                /// </summary>
                internal double ShowConnection
                {
                        get
                        {
                                var largest = 0.0d;
                                for (var i = 0; i < upperItems.Count; i++)
                                {
                                        largest = Math.Max(upperItems[i].ReplaceTextFile, largest);
                                }
                                return 2.0d * largest;
                        }
                }

                internal override double DetachStore
                {
                        get
                        {
                                return offset;
                        }
                        set
                        {
                                offset = value;
                        }
                }

                /// <summary>
                /// True when the text holds a '\n' anywhere, not just at its end; '\r' or '\f'
                /// alone does not count.
                /// </summary>
                internal override bool PublishReference
                {
                        get
                        {
                                for (var i = 0; i < activeManager.Length; i++)
                                {
                                        if (activeManager[i] == '\n')
                                        {
                                                return true;
                                        }
                                }
                                return false;
                        }
                }

                internal List<BuilderList> SelectProcess
                {
                        get
                        {
                                return runs;
                        }
                        set
                        {
                                runs = value;
                        }
                }

                /// <summary>
                /// Null is stored as an empty string, so activeManager is never null. TrimStart,
                /// Replace and Length elsewhere in this class rely on that.
                /// </summary>
                public string DetachVector
                {
                        get
                        {
                                return activeManager;
                        }
                        set
                        {
                                activeManager = value != null ? value : "";
                        }
                }

                /// <summary>
                /// The setter rejects null, though the two-argument constructor does not.
                /// </summary>
                public ResourceSite BuildBitmap
                {
                        get
                        {
                                return font;
                        }
                        set
                        {
                                if (value == null)
                                {
                                        throw new ArgumentNullException("value");
                                }
                                font = value;
                        }
                }

                public FormFactory CloneMenuItem
                {
                        get
                        {
                                return primaryFormat;
                        }
                        set
                        {
                                primaryFormat = value;
                        }
                }

                public FormFactory DetachRegistry
                {
                        get
                        {
                                return secondaryFormat;
                        }
                        set
                        {
                                secondaryFormat = value;
                        }
                }

                public double ResolveNetwork
                {
                        get
                        {
                                return shift;
                        }
                        set
                        {
                                shift = value;
                        }
                }

                /// <summary>
                /// The live list of lower items. ClearResource and SelectMenuItem add to it, and
                /// ProcessMenu will not merge runs while it holds items.
                /// </summary>
                public List<ServerDictionary> ViewVector
                {
                        get
                        {
                                return lowerItems;
                        }
                }

                public List<ServerDictionary> LoadReference
                {
                        get
                        {
                                return upperItems;
                        }
                }

                /// <summary>
                /// Returns the text alone, without the lower or upper items' text.
                /// </summary>
                public override string ToString()
                {
                        return activeManager;
                }

                /// <summary>
                /// A copy holding length characters from start, with no lower or upper items and no
                /// layout. Substring throws ArgumentOutOfRangeException when the range falls
                /// outside the text.
                /// </summary>
                internal virtual ServerDictionary AddAssembly(int start, int length)
                {
                        var piece = new ServerDictionary(this);
                        piece.DetachVector = DetachVector.Substring(start, length);
                        piece.ViewVector.Clear();
                        piece.LoadReference.Clear();
                        return piece;
                }

                /// <summary>
                /// Cuts the text where the next character would overflow maxWidth, measuring one
                /// character at a time with the font. The head keeps no lower or upper items; the
                /// tail keeps them all. Example: "abcdef" with characters 5 wide and maxWidth 17
                /// stops at count 3, giving "abc" and "def". A run with a layout or no font, or
                /// whose text fits, comes back whole.
                /// </summary>
                internal virtual ServerDictionary[] CopyMethod(double maxWidth)
                {
                        ServerDictionary[] parts = null;
                        double width = 0.0d;
                        if (runs == null)
                        {
                                if (font != null && activeManager != null)
                                {
                                        var count = 0;
                                        while (count < activeManager.Length)
                                        {
                                                var charWidth = font.DetachVector(activeManager[count].ToString());
                                                if (width + charWidth > maxWidth)
                                                {
                                                        break;
                                                }
                                                width += charWidth;
                                                count += 1;
                                        }
                                        // If even the first character overflows, count is 0, so
                                        // the head is empty and the tail holds the whole text.
                                        if (count < activeManager.Length)
                                        {
                                                var head = new ServerDictionary(this);
                                                head.DetachVector = DetachVector.Substring(0, count);
                                                head.ViewVector.Clear();
                                                head.LoadReference.Clear();
                                                var tail = new ServerDictionary(this);
                                                tail.DetachVector = DetachVector.Substring(count);
                                                parts = new ServerDictionary[] { head, tail };
                                        }
                                        else
                                        {
                                                parts = new ServerDictionary[] { this };
                                        }
                                }
                        }
                        if (parts == null)
                        {
                                parts = new ServerDictionary[] { this };
                        }
                        return parts;
                }

                /// <summary>
                /// Trims the text's start and passes the same characters to the first run's
                /// RemoveProcess. With no runs, only the string changes.
                /// </summary>
                internal void QuoteComponent(char[] trimChars)
                {
                        activeManager = activeManager.TrimStart(trimChars);
                        if (runs != null && runs.Count > 0)
                        {
                                runs[0].RemoveProcess(trimChars);
                        }
                }

                /// <summary>
                /// Trims the text's end and drops trailing runs whose CopyLine is set, stopping at
                /// the first run that is not; the runs that remain are not trimmed themselves.
                /// </summary>
                internal void ChangeDomain(char[] trimChars)
                {
                        activeManager = activeManager.TrimEnd(trimChars);
                        if (runs != null && runs.Count > 0)
                        {
                                while (runs.Count > 0)
                                {
                                        if (runs[runs.Count - 1].CopyLine)
                                        {
                                                runs.RemoveAt(runs.Count - 1);
                                        }
                                        else
                                        {
                                                break;
                                        }
                                }
                        }
                }

                /// <summary>
                /// Under RightToLeft, rebuilds the text from the runs walked last to first, so
                /// right-to-left runs come out reversed while each stretch of left-to-right runs
                /// keeps its forward order. The runs list itself is left unchanged, and other
                /// directions or a null layout change nothing.
                /// </summary>
                internal void CleanComponent(PdfTextDirection direction)
                {
                        if (runs != null)
                        {
                                if (direction == PdfTextDirection.RightToLeft)
                                {
                                        var pieces = new List<string>();
                                        BuilderList previous = null;
                                        int insertAt = 0;
                                        for (var index = runs.Count - 1; index >= 0; index -= 1)
                                        {
                                                if (runs[index].ReplaceTextFile == PdfTextDirection.RightToLeft)
                                                {
                                                        pieces.Add(runs[index].HidePartition);
                                                }
                                                else
                                                {
                                                        // A left-to-right run that opens a stretch is
                                                        // appended, and its slot is remembered. Later runs
                                                        // of the same stretch are inserted at that slot,
                                                        // ahead of it. Example: runs R1, L1, L2, R2 give R2,
                                                        // then R2 L2, then R2 L1 L2, then R2 L1 L2 R1.
                                                        if (previous == null || previous.ReplaceTextFile == PdfTextDirection.RightToLeft)
                                                        {
                                                                pieces.Add(runs[index].HidePartition);
                                                                insertAt = pieces.Count - 1;
                                                        }
                                                        else
                                                        {
                                                                pieces.Insert(insertAt, runs[index].HidePartition);
                                                        }
                                                }
                                                previous = runs[index];
                                        }
                                        var builder = new StringBuilder();
                                        for (var index = 0; index < pieces.Count; index++)
                                        {
                                                builder.Append(pieces[index]);
                                        }
                                        activeManager = builder.ToString();
                                }
                        }
                }

                /// <summary>
                /// Splits the text into line pieces after dropping '\r' and turning '\v' into '\n'.
                /// Each piece runs up to and including a stretch of '\n's, plus one '\f' right
                /// after them, or up to a lone '\f'. Empty pieces are dropped. Example:
                /// "ab\n\ncd\n\fef" gives "ab\n\n", "cd\n\f" and "ef".
                /// </summary>
                internal List<ServerDictionary> ClearResource(PdfTextDirection direction)
                {
                        var lines = new List<ServerDictionary>();
                        ServerDictionary line = null;
                        int start = 0;
                        var end = -1;
                        var text = activeManager.Replace("\r", "");
                        text = text.Replace("\v", "\n");
                        // Pieces are cut from this cleaned copy, so their indexes match the
                        // cleaned text and not activeManager. As a copy made by AddAssembly it has
                        // no lower or upper items, so no piece inherits them.
                        ServerDictionary source = AddAssembly(0, DetachVector.Length);
                        source.DetachVector = text;
                        char[] separators = { '\n', '\f' };
                        while (start != end)
                        {
                                end = text.IndexOfAny(separators, start);
                                // No separator is left, so the rest becomes the last piece;
                                // setting end to start ends the loop. When the text ended in a
                                // separator, start equals its length here and the piece is empty,
                                // so it is dropped.
                                if (end == -1)
                                {
                                        line = source.AddAssembly(start, text.Length - start);
                                        end = start;
                                }
                                else
                                {
                                        // Steps over a stretch of '\n's. If a '\f' follows, end
                                        // stays on it so the piece includes it; otherwise end
                                        // steps back to the last '\n'.
                                        while (end < text.Length && text[end] == '\n')
                                        {
                                                end += 1;
                                        }
                                        if (end >= text.Length || text[end] != '\f')
                                        {
                                                end -= 1;
                                        }
                                        line = source.AddAssembly(start, end - start + 1);
                                        start = end + 1;
                                }
                                if (line.DetachVector.Length > 0)
                                {
                                        lines.Add(line);
                                }
                        }
                        // The original lower and upper items go only to the last piece, so they
                        // follow the end of the text.
                        if (lines.Count > 0)
                        {
                                for (var i = 0; i < lowerItems.Count; i++)
                                {
                                        lines[lines.Count - 1].ViewVector.Add(lowerItems[i]);
                                }
                                for (var i = 0; i < upperItems.Count; i++)
                                {
                                        lines[lines.Count - 1].LoadReference.Add(upperItems[i]);
                                }
                        }
                        return lines;
                }

                /// <summary>
                /// Two text runs can merge only when font, both formats and SaveAspect are equal by
                /// ==, this run has no lower or upper items and the other has no lower items. Any
                /// BitmapSet element gives true, and any other element type gives false.
                /// </summary>
                internal override bool ProcessMenu(EmulatorFactory element)
                {
                        var result = false;
                        var other = element as ServerDictionary;
                        if (other != null)
                        {
                                result = (font == other.BuildBitmap && primaryFormat == other.CloneMenuItem && secondaryFormat == other.DetachRegistry && this.managerInitialized == other.SaveAspect) ? true : false;
                                result = result && (lowerItems.Count == 0 && upperItems.Count == 0 && other.lowerItems.Count == 0) ? true : false;
                        }
                        if (element is BitmapSet)
                        {
                                result = true;
                        }
                        return result;
                }

                /// <summary>
                /// Appends the other run's text and its lower and upper items. Runs are appended
                /// only when both sides have a layout, so a merged run with a layout can hold text
                /// that its runs do not cover.
                /// </summary>
                internal override void SelectMenuItem(EmulatorFactory element)
                {
                        var other = element as ServerDictionary;
                        if (other != null)
                        {
                                if (runs != null && other.SelectProcess != null)
                                {
                                        runs.AddRange(other.SelectProcess);
                                }
                                this.activeManager = this.activeManager + other.DetachVector;
                                lowerItems.AddRange(other.lowerItems);
                                upperItems.AddRange(other.upperItems);
                        }
                }

                /// <summary>
                /// Without a layout, the font encodes the whole text, fitted to width when width is
                /// positive, and the bytes are written out; this path returns false. With a layout,
                /// each run is written in turn and the method returns true.
                /// </summary>
                internal override bool DisableAssistant(Stream stream, byte[] startBytes, byte[] endBytes, double width)
                {
                        if (runs == null)
                        {
                                byte[] content;
                                if (width > 0.0d)
                                {
                                        content = font.FreeView(activeManager, width, font.RemoveGroup);
                                }
                                else
                                {
                                        content = font.EditBuilder(activeManager, font.RemoveGroup);
                                }
                                SelectionLayout.ExitImage(stream, content);
                                return false;
                        }
                        var extraSpace = 0.0d;
                        var first = 0;
                        var last = runs.Count - 1;
                        // For justification, spare width is spread over the runs whose CopyLine is
                        // set. width is then zeroed, so each run is written at its own width and
                        // the spare goes in as extra advances after those runs. Example: width
                        // 300, runs using 270 and three such runs give 10 each.
                        if (width > 0.0d)
                        {
                                var spaceCount = 0;
                                var usedWidth = 0.0d;
                                for (var i = first; i <= last; i += 1)
                                {
                                        if (runs[i].JoinEmulator == PackageTree.managerInitialized)
                                        {
                                                continue;
                                        }
                                        if (runs[i].CopyLine)
                                        {
                                                spaceCount += 1;
                                        }
                                        usedWidth += runs[i].ExitAssistant(true);
                                }
                                // With no such runs, width is passed on unchanged to every run's
                                // AttachNetwork.
                                if (spaceCount > 0)
                                {
                                        extraSpace = (width - usedWidth) / spaceCount;
                                        width = 0.0d;
                                }
                        }
                        for (var i = first; i <= last; i += 1)
                        {
                                if (runs[i].JoinEmulator == PackageTree.managerInitialized)
                                {
                                        continue;
                                }
                                var drawn = runs[i].AttachNetwork(stream, startBytes, endBytes, width);
                                // DeployNode is given the run's width only when AttachNetwork
                                // reports that it wrote the run.
                                if (drawn)
                                {
                                        SelectionLayout.DeployNode(stream, runs[i].ExitAssistant(true), 0.0d);
                                }
                                // Runs using more than width give a negative extraSpace, which is
                                // skipped here, so the line is not narrowed.
                                if (runs[i].CopyLine && extraSpace > 0.0d)
                                {
                                        SelectionLayout.DeployNode(stream, extraSpace, 0.0d);
                                }
                        }
                        return true;
                }
        }
}
