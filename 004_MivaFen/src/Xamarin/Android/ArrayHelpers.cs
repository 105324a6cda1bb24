/*
 * Breaks direction-tagged text tokens into lines and draws them. DriveHelper owns a token list and
 * walks it through a RegistrySet: in stored order for left-to-right text, or reversed with each
 * left-to-right run turned back for right-to-left text. It fills lines until the width runs out or
 * a token whose DisconnectCommand equals PackageTree.currentHandler forces a break. ProcessScope
 * turns a string into glyph groups (MethodDictionary) and then into IconList tokens that
 * DriveHelper lays out. EditorDictionary packs per-character flags into bit fields, and
 * ActivatorService holds per-glyph numbers whose FindCommand values add up to a run's width.
 */
namespace MivaFen.Xamarin.Android
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    /// <summary>
    /// Line type used for right-to-left layout: tokens are inserted near the front, so stored order
    /// runs opposite to arrival order except inside runs of left-to-right tokens.
    /// </summary>
    internal class CommandLayout : TeltanexEditor
    {
        internal CommandLayout()
        {
        }

        /// <summary>
        /// Joins SplitXmlFile from the last stored token to the first, so the string reads in the
        /// reverse of stored order.
        /// </summary>
        public override string Text
        {
            get
            {
                var token = new StringBuilder();

                for (int i = currentHandler.Count - 1; i >= 0; i--)
                {
                    token.Append(currentHandler[i].SplitXmlFile);
                }

                return token.ToString();
            }
        }

        /// <summary>
        /// True only when the first stored token's DisconnectCommand equals
        /// PackageTree.currentHandler; an empty line gives false.
        /// </summary>
        internal override bool FindCommand
        {
            get { return (currentHandler.Count > 0) ? (currentHandler[0].DisconnectCommand == PackageTree.currentHandler) : false; }
        }

        /// <summary>
        /// Index of the first token that is not RemoveServer, or Count when all are; for flags
        /// [true, true, false] this gives 2.
        /// </summary>
        internal override int OpenPackage
        {
            get
            {
                int t = 0;

                while (t < currentHandler.Count && currentHandler[t].RemoveServer)
                {
                    t++;
                }

                return t;
            }
        }

        /// <summary>
        /// Index of the last token that is not RemoveServer, or -1 when there is none.
        /// </summary>
        internal override int RebuildIcon
        {
            get
            {
                int t = currentHandler.Count - 1;

                while (t >= 0 && currentHandler[t].RemoveServer)
                {
                    t--;
                }

                return t;
            }
        }

        /// <summary>
        /// Returns a fresh, empty line of the same kind; DriveHelper.FindCommand calls it to start
        /// each following line.
        /// </summary>
        internal override TeltanexEditor TestAction()
        {
            return new CommandLayout();
        }

        /// <summary>
        /// Sums TestAction(false) only from OpenPackage through RebuildIcon, so leading and
        /// trailing RemoveServer tokens add no width. If every token is RemoveServer, j starts at
        /// Count and i is -1, so the result is 0.
        /// </summary>
        internal override double UpdateQueue
        {
            get
            {
                double width = 0;

                for (int i = RebuildIcon, j = OpenPackage; j <= i; j++)
                {
                    width += currentHandler[j].TestAction(false);
                }

                return width;
            }
        }

        /// <summary>
        /// Right-to-left tokens always go to index 0, so later ones come first. A left-to-right
        /// token that follows nothing or a right-to-left token starts a run at index 0. Later
        /// left-to-right tokens go in at position optionsCount, which keeps the run in arrival
        /// order. Example: RTL a, LTR b, LTR c gives [a], then [b, a] with optionsCount 1, then [b,
        /// c, a] with optionsCount 2.
        /// </summary>
        internal override void FindDisk(ConfigService token)
        {
            if (token.CloneDomain == PdfTextDirection.RightToLeft)
            {
                currentHandler.Insert(0, token);
            }
            else if (activeTimer == null || activeTimer.CloneDomain == PdfTextDirection.RightToLeft)
            {
                currentHandler.Insert(0, token);
                optionsCount = 1;
            }
            else
            {
                currentHandler.Insert(optionsCount, token);
                optionsCount++;
            }

            // The last added token decides which branch the next call takes.
            activeTimer = token;
        }
    }
    /// <summary>
    /// Holds a token list with a fixed direction; it measures, trims, line-breaks and draws that
    /// list.
    /// </summary>
    internal class DriveHelper : BuilderSettings
    {
        /// <summary>
        /// The very list passed to the constructor, so PrintDockingPane and the trimming methods
        /// change the caller's list too.
        /// </summary>
        private List<ConfigService> optionsCount;

        /// <summary>
        /// The direction is stored in versionCache and picks both the iterator and the line type in
        /// FindCommand and PrintImage.
        /// </summary>
        internal DriveHelper(List<ConfigService> tokens, PdfTextDirection direction)
            : base("", null)
        {
            this.optionsCount = tokens;
            this.versionCache = direction;
        }

        internal List<ConfigService> CloneDomain
        {
            get { return optionsCount; }
        }

        internal override void PrintDockingPane(ConfigService token)
        {
            optionsCount.Add(token);
        }

        /// <summary>
        /// Removes tokens from the front while their DisconnectCommand is 0 or
        /// PackageTree.currentHandler, and stops at the first token with any other value.
        /// </summary>
        internal override void ChangePage(char[] tableWidth)
        {
            while (optionsCount.Count > 0)
            {
                if (optionsCount[0].DisconnectCommand != 0 && optionsCount[0].DisconnectCommand != PackageTree.currentHandler)
                {
                    break;
                }

                optionsCount.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same trimming as ChangePage, working from the end of the list.
        /// </summary>
        internal override void EditComponent(char[] tableWidth)
        {
            while (optionsCount.Count > 0)
            {
                if (optionsCount[optionsCount.Count - 1].DisconnectCommand != 0 &&
                    optionsCount[optionsCount.Count - 1].DisconnectCommand != PackageTree.currentHandler)
                {
                    break;
                }

                optionsCount.RemoveAt(optionsCount.Count - 1);
            }
        }

        /// <summary>
        /// Total width of every token with the given encode flag, with no trimming.
        /// </summary>
        internal override double UpdateQueue(double[] tableWidth, bool encode)
        {
            double width = 0;

            for (int i = 0; i < optionsCount.Count; i++)
            {
                width += optionsCount[i].TestAction(encode);
            }

            return width;
        }

        /// <summary>
        /// Greedy line breaking: each token is added to the current line, and a new line is started
        /// when the token does not fit or after a token that forces a break.
        /// </summary>
        internal override PdfTextLineCollection FindCommand(PdfStringLayoutOptions pdfStringLayoutOptions)
        {
            var lines = new List<PdfTextLine>();
            TeltanexEditor currentLine = null;
            RegistrySet tokens = null;

            if (this.versionCache == PdfTextDirection.LeftToRight)
            {
                currentLine = new ToolbarManager();
                tokens = new ActionSite(optionsCount);
            }
            else
            {
                currentLine = new CommandLayout();
                tokens = new ControlToken(optionsCount);
            }

            lines.Add(currentLine);

            // Starts from the full width given in the options and counts down as tokens are
            // placed.
            double remainingWidth = pdfStringLayoutOptions.Width;

            // Stops a wrap before the first token of a line, so a token wider than the whole width
            // still sits alone on a line instead of leaving an empty one.
            bool isFirstToken = true;

            ConfigService token = null;

            while ((token = tokens.JoinImage()) != null)
            {
                double tokenWidth = token.TestAction(true);

                // RemoveServer tokens are placed without a width check, so remainingWidth can go
                // below zero.
                if (token.RemoveServer)
                {
                    isFirstToken = false;

                    currentLine.FindDisk(token);

                    remainingWidth -= tokenWidth;

                    // A forcing token stays at the end of the line it closes, and the next token
                    // starts on a new full-width line.
                    if (token.DisconnectCommand == PackageTree.currentHandler)
                    {
                        currentLine = currentLine.TestAction();

                        lines.Add(currentLine);

                        remainingWidth = pdfStringLayoutOptions.Width;

                        isFirstToken = true;
                    }
                }
                else
                {
                    // Example with width 100 and tokens of 60 and 50: the first leaves 40
                    // remaining; 50 is more than 40, so a new line starts, the token is placed,
                    // and 50 remains.
                    if (tokenWidth > remainingWidth)
                    {
                        // A first token that is too wide is still placed on the current line.
                        if (!isFirstToken)
                        {
                            currentLine = currentLine.TestAction();

                            lines.Add(currentLine);

                            remainingWidth = pdfStringLayoutOptions.Width;
                        }
                    }

                    currentLine.FindDisk(token);

                    remainingWidth -= tokenWidth;

                    isFirstToken = false;
                }
            }

            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// Puts all tokens into one line in iterator order with no width limit.
        /// </summary>
        internal override PdfTextLine PrintImage()
        {
            TeltanexEditor line = null;
            RegistrySet bindingTokens = null;

            if (this.versionCache == PdfTextDirection.LeftToRight)
            {
                line = new ToolbarManager();
                bindingTokens = new ActionSite(optionsCount);
            }
            else
            {
                line = new CommandLayout();
                bindingTokens = new ControlToken(optionsCount);
            }

            ConfigService ignoreToken = null;

            while ((ignoreToken = bindingTokens.JoinImage()) != null)
            {
                line.FindDisk(ignoreToken);
            }

            return line;
        }

        /// <summary>
        /// Draws the tokens in stored order through a plain TeltanexEditor. The shown code always
        /// returns false.
        /// </summary>
        internal override bool TestAction(Stream outputStream, byte[] encodedString, byte[] font, double wordSpacing)
        {
            var line = new TeltanexEditor();

            for (int i = 0; i < optionsCount.Count; i++)
            {
                line.FindDisk(optionsCount[i]);
            }

            line.PrintImage(outputStream, encodedString, font, wordSpacing);

            return false;
        }

        /// <summary>
        /// Needs at least one token, because spacing, scaling and size are read from the first
        /// token's UncheckPane; an empty list throws. The tokens are drawn between the
        /// DeployOutline and RegisterDrive writes.
        /// </summary>
        internal override void FindDisk(Stream outputStream, byte[] encodedString, byte[] font, string text, PdfTextRenderingMode textRenderingMode, double characterSpacing, double[] horizontalScaling, double fontSize, double wordIndex)
        {
            OutlineEditor.FindSolution(outputStream, (int)textRenderingMode, optionsCount[0].UncheckPane.CharacterSpacing, optionsCount[0].UncheckPane.HorizontalScaling, characterSpacing, fontSize, wordIndex);

            OutlineEditor.DeployOutline(outputStream, text, optionsCount[0].UncheckPane.Size);

            bool isDirty = TestAction(outputStream, encodedString, font, 0);

            OutlineEditor.RegisterDrive(outputStream);
        }

        /// <summary>
        /// Forward cursor over a token list; JoinImage returns the next token and returns null once
        /// the end is reached.
        /// </summary>
        private class RegistrySet
        {
            protected List<ConfigService> tokenList;
            protected int currentIndex;

            internal RegistrySet(List<ConfigService> tokens)
            {
                this.tokenList = tokens;
                this.currentIndex = 0;
            }

            /// <summary>
            /// currentIndex only moves forward, so a set can be read through just once.
            /// </summary>
            internal virtual ConfigService JoinImage()
            {
                ConfigService usingDirectory = null;

                if (currentIndex < tokenList.Count)
                {
                    usingDirectory = tokenList[currentIndex++];
                }

                return usingDirectory;
            }
        }

        /// <summary>
        /// Reads tokens in the order they were stored.
        /// </summary>
        private class ActionSite : RegistrySet
        {
            internal ActionSite(List<ConfigService> tokens)
                : base(tokens)
            {
            }
        }

        /// <summary>
        /// Works on its own copy, so the caller's list keeps its order. Example: [L1, L2, R1]
        /// becomes [R1, L2, L1] after the full reverse, then [R1, L1, L2] once the left-to-right
        /// run is turned back.
        /// </summary>
        private class ControlToken : RegistrySet
        {
            internal ControlToken(List<ConfigService> tokens)
                : base(tokens)
            {
                // reverse token list so that tokens are read from the end of the input array
                this.tokenList = new List<ConfigService>();
                this.tokenList.AddRange(tokens);
                this.tokenList.Reverse();

                // reverse order of continous left to right tokens so that text appears in the same order 
                for (int i = 0; i < tokenList.Count; i++)
                {
                    if (tokenList[i].CloneDomain == PdfTextDirection.LeftToRight)
                    {
                        // j moves to one past the end of the run of consecutive left-to-right
                        // tokens that starts at i.
                        int j = i + 1;

                        while (j < tokenList.Count && tokenList[j].CloneDomain == PdfTextDirection.LeftToRight)
                        {
                            j += 1;
                        }

                        int numElemsReversed = j - i;

                        if (numElemsReversed > 1)
                        {
                            tokenList.Reverse(i, numElemsReversed);
                        }

                        // Moves i to the run's last element, so the loop's i++ resumes just after
                        // the run.
                        i += numElemsReversed - 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A text run that is split into glyph groups per direction run, then turned into IconList
    /// tokens.
    /// </summary>
    internal class ProcessScope : ConfigService
    {
        /// <summary>
        /// Direction runs; the entry at each index matches the MethodDictionary at the same index
        /// in currentHandler.
        /// </summary>
        private List<ConnectionInfo> versionCache;
        /// <summary>
        /// Glyph groups, one per run while UpdateQueue works; FindCommand and PrintImage later trim
        /// entries from either end.
        /// </summary>
        private List<MethodDictionary> currentHandler;
        internal ProcessScope(string text, PdfFont pdfFont, PdfTextDirection direction)
            : base(text, pdfFont)
        {
            sessionSet = direction;

            // Three fixed substitutions from TextFileStack are applied to the text before it is
            // converted to code values.
            string str = text.Replace(TextFileStack.ShowDomain(81673), TextFileStack.ShowDomain(24582));
            str = str.Replace(TextFileStack.ShowDomain(74641), "");
            str = str.Replace(TextFileStack.ShowDomain(25023), TextFileStack.ShowDomain(81678));

            List<TreeNodeAttribute> list = null;

            int[] input = ActivityInvoker.JoinImage(str);

            // When IconType.ShowDomain accepts the input, it is tokenized with an ActivatorTable
            // value chosen by direction and split into runs. Otherwise the whole input becomes one
            // left-to-right run.
            if (IconType.ShowDomain(input))
            {
                MethodManager tokenized = MethodManager.ReducePackage(input, direction == PdfTextDirection.RightToLeft ? ActivatorTable.optionsCount : ActivatorTable.activeTimer);

                int splitIndex = IconType.ReduceOutline(tokenized);

                list = IconType.JoinImage(tokenized, direction);
            }
            else
            {
                TreeNodeAttribute sToken = new TreeNodeAttribute();
                sToken.activeTimer = PdfTextDirection.LeftToRight;
                sToken.optionsCount = input;

                list = new List<TreeNodeAttribute>();
                list.Add(sToken);
            }

            // pdfFont must be a PdfUnicodeTrueTypeFont, or the cast throws InvalidCastException.
            var pdfUnicodeTtfFont = (PdfUnicodeTrueTypeFont)pdfFont;
            this.currentHandler = new List<MethodDictionary>();
            var builder = new ServerFactory();

            this.versionCache = BuilderFactory.ConnectForm(list);

            // Builds one MethodDictionary per run from that run's JoinImage and its ReduceOutline
            // values, using the same ServerFactory.
            for (int i = 0; i < versionCache.Count; i++)
            {
                MethodDictionary server = builder.ConnectForm(versionCache[i].JoinImage, pdfUnicodeTtfFont, versionCache[i].ReduceOutline.currentHandler, versionCache[i].ReduceOutline.ChangePage);
                currentHandler.Add(server);
            }

            optionsCount = PackageTree.optionsCount;
        }

        /// <summary>
        /// Each run's glyph group is split by DisconnectCommand. Single nonzero-type groups become
        /// separator tokens, and every other group takes the next word in order. The run must
        /// therefore have at least as many words as such groups, or words[wIndex] throws.
        /// </summary>
        internal override List<ConfigService> UpdateQueue()
        {
            var tokenList = new List<ConfigService>();

            for (int i = 0; i < this.versionCache.Count; i++)
            {
                MethodDictionary server = currentHandler[i];

                List<MethodDictionary> characters = server.DisconnectCommand();

                ConnectionInfo intermediateProperties = versionCache[i];

                string[] words = intermediateProperties.ConnectServer();

                // When the run's ReduceOutline.currentHandler equals ConfigResolver.activeTimer,
                // the words are consumed last to first.
                if (intermediateProperties.ReduceOutline.currentHandler == ConfigResolver.activeTimer)
                {
                    var revWords = new string[words.Length];

                    for (int j = words.Length - 1; j >= 0; j--)
                    {
                        revWords[words.Length - 1 - j] = words[j];
                    }

                    words = revWords;
                }

                int wIndex = 0;

                for (int j = 0; j < characters.Count; j++)
                {
                    IconList token;

                    if (characters[j].OpenPackage)
                    {
                        // A first type byte of 32 gives a token with DisconnectCommand 0, which
                        // DriveHelper trims from line ends. Any other value gives
                        // PackageTree.currentHandler, which also forces a line break in
                        // DriveHelper.FindCommand.
                        string word = characters[j].UpdateQueue[0] == 32 ? TextFileStack.ShowDomain(18305) : TextFileStack.ShowDomain(24582);
                        token = new IconList(word, characters[j], lastWrapper);
                        token.DisconnectCommand = characters[j].UpdateQueue[0] == 32 ? 0 : PackageTree.currentHandler;
                    }
                    else
                    {
                        string word = words[wIndex];

                        token = new IconList(word, characters[j], lastWrapper);

                        wIndex += 1;
                    }

                    // Tokens are tagged left-to-right only when the run's value equals
                    // ConfigResolver.currentHandler; every other value counts as right-to-left.
                    token.CloneDomain = intermediateProperties.ReduceOutline.currentHandler == ConfigResolver.currentHandler ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;

                    tokenList.Add(token);
                }
            }

            return tokenList;
        }

        /// <summary>
        /// Removes leading groups that hold exactly one glyph with a nonzero type byte.
        /// </summary>
        internal override void FindCommand(char[] tableWidth)
        {
            while (currentHandler.Count > 0)
            {
                if (currentHandler[0].UpdateQueue.Length != 1)
                {
                    break; // break because not a single character
                }

                if (currentHandler[0].UpdateQueue[0] == 0)
                {
                    break; // break because not a break character
                }

                currentHandler.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same as FindCommand, working from the end of the list.
        /// </summary>
        internal override void PrintImage(char[] tableWidth)
        {
            while (currentHandler.Count > 0)
            {
                if (currentHandler[currentHandler.Count - 1].UpdateQueue.Length != 1)
                {
                    break; // break because not a single character
                }

                if (currentHandler[currentHandler.Count - 1].UpdateQueue[0] == 0)
                {
                    break; // break because not a break character
                }

                currentHandler.RemoveAt(currentHandler.Count - 1);
            }
        }

        /// <summary>
        /// Adds up each group's FindDisk and scales by 1000/ExitAssembly, by Size/1000 and by
        /// HorizontalScaling/100. Example: a sum of 1024 with ExitAssembly 2048, size 12 and
        /// scaling 100 gives 500, then 6, then 6.
        /// </summary>
        internal override double TestAction(bool encode)
        {
            double width = 0;

            var font = (PdfUnicodeTrueTypeFont)lastWrapper;

            double factor = 1000.0 / font.ExitAssembly;

            for (int i = 0; i < this.currentHandler.Count; i++)
            {
                width += this.currentHandler[i].FindDisk;
            }

            width = width * factor * lastWrapper.Size / 1000;

            width = width * lastWrapper.HorizontalScaling / 100;

            return width;
        }
    }
/// <summary>
/// Three single-bit constants, with optionsCount (7) being all three combined.
/// </summary>
internal class FunctionOptions { internal const int versionCache = 1; internal const int currentHandler = 2; internal const int activeTimer = 4; internal const int optionsCount = 7;}
/// <summary>
/// Per-character record; most of its state is packed into the bit fields nodeCache, lastWrapper and
/// lineDisposed.
/// </summary>
internal class EditorDictionary
{
    private byte versionCache;
    private int currentHandler;
    private int activeTimer;
    private int optionsCount;
    private int sessionSet;
    /// <summary>
    /// Bits 0-4 hold a type (ExitAssembly), bits 5, 6 and 7 are flags, and bits 8 and up hold a
    /// value whose meaning depends on the type.
    /// </summary>
    private short nodeCache;
    /// <summary>
    /// Flag byte tested with masks 2, 4, 8, 16, 32 and 64.
    /// </summary>
    private short lastWrapper;
    /// <summary>
    /// Bits 0-3 hold a low value, bit 4 (currentCategory) is a flag, and bits 5-7 hold a high
    /// value.
    /// </summary>
    private byte lineDisposed;
    private byte containerPosition;
    private byte messageHandle;
    private byte rootCancel;
    private int rootReason;
    /// <summary>
    /// Used as a mask in lineDisposed, in lastWrapper and in tree.valuesHeader.
    /// </summary>
    internal const int currentCategory = 16;
    internal EditorDictionary()
    {
    }
    internal EditorDictionary(EditorDictionary source)
    {
        UncheckActivator(source);
    }
    internal byte RebuildIcon { get { return versionCache; } set { versionCache = value; } }
    internal int DisconnectCommand { get { return currentHandler; } set { currentHandler = value; } }
    internal int RemoveServer { get { return activeTimer; } set { activeTimer = value; } }
    internal int CloneDomain { get { return optionsCount; } set { optionsCount = value; } }
    internal int SplitXmlFile { get { return sessionSet; } set { sessionSet = value; } }
    internal short UncheckPane { get { return lastWrapper; } set { lastWrapper = value; } }
    internal byte SortResource { get { return lineDisposed; } set { lineDisposed = value; } }
    internal byte CleanMethod { get { return containerPosition; } set { containerPosition = value; } }
    /// <summary>
    /// ReduceIcon, SortClient, PrintTreeNode, RegisterWindow and PublishActivity all read and write
    /// messageHandle. ViewLine, RebuildToolbox, RegisterContext and ReducePackage all share
    /// rootCancel, so setting one changes the others.
    /// </summary>
    internal byte ReduceIcon { get { return messageHandle; } set { messageHandle = value; } }
    internal byte ViewLine { get { return rootCancel; } set { rootCancel = value; } }
    internal byte SortClient { get { return messageHandle; } set { messageHandle = value; } }
    internal byte PrintTreeNode { get { return messageHandle; } set { messageHandle = value; } }
    internal byte RebuildToolbox { get { return rootCancel; } set { rootCancel = value; } }
    internal byte RegisterWindow { get { return messageHandle; } set { messageHandle = value; } }
    internal byte RegisterContext { get { return rootCancel; } set { rootCancel = value; } }
    internal byte PublishActivity { get { return messageHandle; } set { messageHandle = value; } }
    internal byte ReducePackage { get { return rootCancel; } set { rootCancel = value; } }
    internal int DisposeActivity { get { return rootReason; } set { rootReason = value; } }
    public override string ToString()
    {
        return currentHandler.ToString();
    }
    /// <summary>
    /// Copies every field from source, including the packed bit fields.
    /// </summary>
    internal void UncheckActivator(EditorDictionary source)
    {
        currentHandler = source.currentHandler;
        this.versionCache = source.RebuildIcon;
        activeTimer = source.RemoveServer;
        optionsCount = source.optionsCount;
        sessionSet = source.sessionSet;
        nodeCache = source.nodeCache;
        lastWrapper = source.lastWrapper;
        lineDisposed = source.lineDisposed;
        containerPosition = source.containerPosition;
        messageHandle = source.messageHandle;
        rootCancel = source.rootCancel;
        rootReason = source.rootReason;
    }
    /// <summary>
    /// Rebuilds nodeCache from the code value, replacing all earlier bits. Values below 128 keep
    /// only the type from PartitionEditor.PrintImage. Larger values mark tree.valuesHeader and may
    /// add flag bits 32, 64, 0x100 and 128. When 128 is set, bits 8 and up hold
    /// PartitionEditor.OpenPackage's result.
    /// </summary>
    internal void FreeTreeNode(SolutionTree tree)
    {
        int type = PartitionEditor.PrintImage(currentHandler);
        int flags = type;
        if (currentHandler >= 128)
        {
            tree.valuesHeader |= 1;
            if (PartitionEditor.TestAction(currentHandler))
            {
                tree.valuesHeader |= 2;
                flags |= 32;
                if (currentHandler == 8204)
                {
                    flags |= 32;
                }
                else if (currentHandler == 8205)
                {
                    flags |= 0x100;
                }
                else if (DockingPaneEventArgs.ReduceOutline(currentHandler, 6155, 6157, 6159, 6159))
                {
                    flags |= 64;
                }
                else if (DockingPaneEventArgs.ReduceOutline(currentHandler, 917536, 917631))
                {
                    flags |= 64;
                }
                else if (currentHandler == 847)
                {
                    tree.valuesHeader |= currentCategory;
                    flags |= 64;
                }
            }
            // The same ClientFactory test that ViewResource applies later, so ExitSolution reads
            // bits 8 and up only when this branch stored them.
            if (ClientFactory.ExitAssembly(type))
            {
                flags |= 128;
                flags |= PartitionEditor.OpenPackage(currentHandler) << 8;
            }
        }
        nodeCache = (short)flags;
    }
    internal int ExitAssembly()
    {
        return nodeCache & 31;
    }
    /// <summary>
    /// Keeps bits 5-7 and replaces the rest, so bits 8 and up are cleared. Example: 421 with value
    /// 3 gives 160 | 3 = 163.
    /// </summary>
    internal void EditTeltanex(int value)
    {
        nodeCache = (short)(value | (nodeCache & 224));
    }
    /// <summary>
    /// Gives 0 unless the type passes ViewResource, and then the value stored in bits 8 and up.
    /// </summary>
    internal int ExitSolution()
    {
        if (!ViewResource())
        {
            return 0;
        }
        return nodeCache >> 8;
    }
    /// <summary>
    /// Writes value into bits 8 and up while keeping the low byte, and does nothing for types that
    /// fail ViewResource.
    /// </summary>
    internal void RebuildGroup(int value)
    {
        if (!ViewResource())
        {
            return;
        }
        nodeCache = (short)((value << 8) | (nodeCache & 255));
    }
    internal bool ViewResource()
    {
        return ClientFactory.ExitAssembly(nodeCache & 31);
    }
    internal bool ToggleBookmark()
    {
        return (lastWrapper & 8) != 0;
    }
    internal bool ShowNetwork()
    {
        return ExitAssembly() == 29;
    }
    /// <summary>
    /// For type 29, bits 8 and up are read as a VectorConverter; any other type gives
    /// VectorConverter.versionCache.
    /// </summary>
    internal VectorConverter FindToolbar()
    {
        if (!ShowNetwork())
        {
            return VectorConverter.versionCache;
        }
        return (VectorConverter)(nodeCache >> 8);
    }
    /// <summary>
    /// Stores into the same bits 8 and up, and only for type 29.
    /// </summary>
    internal void DeployBuilder(VectorConverter value)
    {
        if (!ShowNetwork())
        {
            return;
        }
        nodeCache = (short)((int)value << 8 | (nodeCache & 255));
    }
    /// <summary>
    /// Bit 128 of nodeCache is set, cleared and tested by this method and the next two.
    /// </summary>
    internal void ConnectActivator()
    {
        nodeCache |= 128;
    }
    internal void SaveXmlFile()
    {
        nodeCache &= ~128;
    }
    internal bool ExitDialog()
    {
        return (nodeCache & 128) != 0;
    }
    internal bool ListControl()
    {
        return ExitAssembly() == 1;
    }
    /// <summary>
    /// Type 1 with bit 0x100 set; PublishForm accepts either this bit or bit 32.
    /// </summary>
    internal bool DeployStore()
    {
        return ListControl() && (nodeCache & 256) != 0;
    }
    internal bool ToggleAddin()
    {
        return ListControl() && (nodeCache & 32) != 0;
    }
    internal bool PublishForm()
    {
        return ListControl() && (nodeCache & 288) != 0;
    }
    internal bool EnableVector()
    {
        return (lastWrapper & 4) != 0;
    }
    internal bool ReplaceAddin()
    {
        return (lastWrapper & 32) != 0;
    }
    internal bool SplitTreeNode()
    {
        return (lastWrapper & 64) != 0;
    }
    /// <summary>
    /// Clears bits 32 and 64 (96) of lastWrapper, which PublishFunction tests.
    /// </summary>
    internal void DeployToolbar()
    {
        lastWrapper &= ~96;
    }
    internal bool PublishFunction()
    {
        if (ReplaceAddin())
        {
            return !SplitTreeNode();
        }
        return false;
    }
    /// <summary>
    /// True when nodeCache bit 32 is set and lastWrapper bit 16 is clear.
    /// </summary>
    internal bool EditDirectory()
    {
        if ((nodeCache & 32) != 0)
        {
            return !CloseSelection();
        }
        return false;
    }
    internal bool CloseSelection()
    {
        return (lastWrapper & currentCategory) != 0;
    }
    internal void BuildWindow()
    {
        lastWrapper &= ~currentCategory;
    }
    internal bool FindSolution()
    {
        return (lastWrapper & 2) != 0;
    }
    /// <summary>
    /// True when bit 32 is set, bit 64 is clear and lastWrapper bit 16 is clear.
    /// </summary>
    internal bool EditImage()
    {
        if ((nodeCache & 96) == 32)
        {
            return !CloseSelection();
        }
        return false;
    }
    internal void RemoveNetwork(int value)
    {
        RemoveNetwork(value, 0);
    }
    /// <summary>
    /// When sessionSet changes, the low three bits of optionsCount are replaced with bits &amp; 7;
    /// setting the same value leaves optionsCount as it is. Example: 13 with bits 2 gives 8 | 2 =
    /// 10.
    /// </summary>
    internal void RemoveNetwork(int value, int bits)
    {
        if (sessionSet != value)
        {
            optionsCount = (optionsCount & ~7) | (bits & 7);
        }
        sessionSet = value;
    }
    internal void AllocateProcess()
    {
        // -65 is ~64, so only bit 6 of nodeCache is cleared.
        nodeCache &= -65;
    }
    internal int ExtractCondition()
    {
        return lineDisposed >> 5;
    }
    /// <summary>
    /// Gives the low nibble only when lastWrapper bit 4 and the lineDisposed flag are both set, and
    /// 1 otherwise.
    /// </summary>
    internal int DeployOutline()
    {
        if ((lastWrapper & 4) != 0)
        {
            if (DisconnectView())
            {
                return lineDisposed & 15;
            }
        }
        return 1;
    }
    /// <summary>
    /// Gives 0 when the flag is set, and the low nibble otherwise.
    /// </summary>
    internal int RegisterDrive()
    {
        if (DisconnectView())
        {
            return 0;
        }
        return lineDisposed & 15;
    }
    /// <summary>
    /// Sets the flag bit as well; a high value above 7 is lost in the byte cast. Example: (2, 5)
    /// gives 64 | 16 | 5 = 85.
    /// </summary>
    internal void FindOptions(int high, int low)
    {
        lineDisposed = (byte)((high << 5) | currentCategory | (low & 15));
    }
    internal void SaveSymbol(int value)
    {
        NavigateFile(0, value);
    }
    /// <summary>
    /// Like FindOptions but leaves the flag bit clear.
    /// </summary>
    internal void NavigateFile(int high, int low)
    {
        lineDisposed = (byte)((high << 5) | (low & 15));
    }
    private bool DisconnectView()
    {
        return (lineDisposed & currentCategory) != 0;
    }
    /// <summary>
    /// Pair test that returns false by default; subclasses decide from one or both records.
    /// </summary>
    internal class PluginService
    {
        internal virtual bool ConnectForm(EditorDictionary first, EditorDictionary second)
        {
            return false;
        }
    }
    internal class TreeNodeList : PluginService
    {
        internal override bool ConnectForm(EditorDictionary first, EditorDictionary second)
        {
            // Looks only at the second record's bit 128.
            return second.ExitDialog();
        }
    }
    internal class ContextLayout : PluginService
    {
        internal override bool ConnectForm(EditorDictionary first, EditorDictionary second)
        {
            return first.SplitXmlFile == second.SplitXmlFile;
        }
    }
    /// <summary>
    /// Orders records by ExitSolution in ascending order; records failing ViewResource compare as
    /// 0.
    /// </summary>
    internal class AddinContext : IComparer<EditorDictionary>
    {
        public int Compare(EditorDictionary x, EditorDictionary y)
        {
            int outline = x.ExitSolution();
            int activity = y.ExitSolution();
            if (outline >= activity)
            {
                return outline != activity ? 1 : 0;
            }
            return -1;
        }
    }
    internal class IconEventArgs
    {
        internal virtual bool ConnectForm(EditorDictionary item)
        {
            return false;
        }
    }
    internal class DialogOptions : IconEventArgs
    {
        internal override bool ConnectForm(EditorDictionary item)
        {
            return item.EditDirectory();
        }
    }
}
/// <summary>
/// Per-glyph number set; FindCommand values are summed by MethodDictionary.FindDisk to give a
/// group's width.
/// </summary>
internal class ActivatorService
{
    private int versionCache;
    private int currentHandler;
    private int activeTimer;
    private int optionsCount;
    private int sessionSet;
    private short nodeCache;
    private byte lastWrapper;
    internal int UpdateQueue { get { return versionCache; } set { versionCache = value; } }
    internal int FindCommand { get { return currentHandler; } set { currentHandler = value; } }
    internal int PrintImage { get { return activeTimer; } set { activeTimer = value; } }
    internal int TestAction { get { return optionsCount; } set { optionsCount = value; } }
    internal int FindDisk { get { return sessionSet; } set { sessionSet = value; } }
    internal short OpenPackage { get { return nodeCache; } set { nodeCache = value; } }
    internal byte RebuildIcon { get { return lastWrapper; } set { lastWrapper = value; } }
    /// <summary>
    /// Zeroes every field except versionCache (UpdateQueue).
    /// </summary>
    internal void DisconnectCommand()
    {
        FindCommand = 0;
        this.PrintImage = 0;
        this.TestAction = 0;
        this.FindDisk = 0;
        this.OpenPackage = 0;
        this.RebuildIcon = 0;
    }
    public override string ToString()
    {
        // Formats TestAction, FindDisk, FindCommand and PrintImage, in that order, with a pattern
        // from TextFileStack.
        return string.Format(TextFileStack.ShowDomain(81838), TestAction, FindDisk, FindCommand, PrintImage);
    }
}
/// <summary>
/// Glyph group held as parallel arrays of two ints, one type byte and one ActivatorService for each
/// glyph.
/// </summary>
internal class MethodDictionary
{
    private ConfigResolver versionCache;
    private byte[] currentHandler;
    private int[] activeTimer;
    private int[] optionsCount;
    private ActivatorService[] sessionSet;
    private bool nodeCache;
    /// <summary>
    /// Reads the first count items and services, so both must hold at least count entries.
    /// </summary>
    internal MethodDictionary(EditorDictionary[] items, ActivatorService[] services, int count)
    {
        this.versionCache = ConfigResolver.currentHandler;
        optionsCount = new int[count];
        this.activeTimer = new int[count];
        this.currentHandler = new byte[count];
        for (int i = 0; i < optionsCount.Length; i++)
        {
            this.activeTimer[i] = items[i].RemoveServer;
            optionsCount[i] = items[i].DisconnectCommand;
            this.currentHandler[i] = items[i].RebuildIcon;
        }
        sessionSet = new ActivatorService[count];
        System.Array.Copy(services, 0, sessionSet, 0, count);
    }
    /// <summary>
    /// Copies the range [start, start + count) of each array into new arrays; the ActivatorService
    /// objects themselves are shared with the source array.
    /// </summary>
    internal MethodDictionary(int[] first, int[] second, byte[] types, ActivatorService[] services, int start, int count)
    {
        this.versionCache = ConfigResolver.currentHandler;
        this.activeTimer = new int[count];
        this.optionsCount = new int[count];
        this.currentHandler = new byte[count];
        System.Array.Copy(first, start, this.activeTimer, 0, count);
        System.Array.Copy(second, start, this.optionsCount, 0, count);
        System.Array.Copy(types, start, this.currentHandler, 0, count);
        this.sessionSet = new ActivatorService[count];
        System.Array.Copy(services, start, this.sessionSet, 0, count);
    }
    internal ConfigResolver PrintDockingPane { get { return versionCache; } set { versionCache = value; } }
    internal byte[] UpdateQueue { get { return currentHandler; } }
    internal int[] FindCommand { get { return activeTimer; } }
    internal int[] PrintImage { get { return optionsCount; } }
    internal ActivatorService[] TestAction { get { return sessionSet; } }
    internal double FindDisk
    {
        get
        {
            double characterIndex = 0;
            for (int i = 0; i < sessionSet.Length; i++)
            {
                characterIndex += sessionSet[i].FindCommand;
            }
            return characterIndex;
        }
    }
    /// <summary>
    /// True for a single glyph whose type byte is nonzero.
    /// </summary>
    internal bool OpenPackage
    {
        get { return currentHandler.Length == 1 && currentHandler[0] != 0; }
    }
    internal bool RebuildIcon { get { return nodeCache; } set { nodeCache = value; } }
    /// <summary>
    /// Consecutive zero-type glyphs form one group, and each nonzero-type glyph becomes its own
    /// group. Example: types [0, 0, 5, 0] give groups at 0-1, at 2 and at 3.
    /// </summary>
    internal List<MethodDictionary> DisconnectCommand()
    {
        List<MethodDictionary> toks = new List<MethodDictionary>();
        MethodDictionary token;
        int index = 0, count = 0;
        for (int i = 0; i < optionsCount.Length; i++)
        {
            if (currentHandler[i] == 0)
            {
                if (count == 0) index = i;
                count++;
            }
            else
            {
                if (count > 0)
                {
                    token = new MethodDictionary(activeTimer, optionsCount, currentHandler, sessionSet, index, count);
                    // Only multi-glyph groups take over RebuildIcon; single-glyph groups keep the
                    // default false.
                    token.RebuildIcon = nodeCache;
                    token.versionCache = versionCache;
                    toks.Add(token);
                    count = 0;
                }
                token = new MethodDictionary(activeTimer, optionsCount, currentHandler, sessionSet, i, 1);
                token.versionCache = versionCache;
                toks.Add(token);
            }
        }
        // Flushes a run of zero-type glyphs that reaches the end of the arrays.
        if (count > 0)
        {
            token = new MethodDictionary(activeTimer, optionsCount, currentHandler, sessionSet, index, count);
            token.RebuildIcon = nodeCache;
            token.versionCache = versionCache;
            toks.Add(token);
            count = 0;
        }
        return toks;
    }
}
}
