// Stand-in for ActiproSoftware SyntaxEditor, the code editor control the Inspector (part 026) shows object
// source text in (QueueType.cs) and whose dynamic outlining languages it extends (Languages/*.cs). Built on a
// Windows Forms RichTextBox: a document lexed by the patterns of a language loaded from XML, its tokens
// coloured by their styles, and outlining nodes found through the language's outlining actions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ActiproSoftware.SyntaxEditor
{
    public enum OutliningMode { None, Automatic }

    public enum OutliningNodeAction { None, Start, StartNode, EndNode }

    public interface IToken
    {
        string Key { get; }
    }

    class Token : IToken
    {
        public Token(string key, int startOffset, int length) { Key = key; StartOffset = startOffset; Length = length; }

        public string Key { get; }
        internal int StartOffset { get; }
        internal int Length { get; }
    }

    public class TokenCollection : List<IToken>
    {
        /// <summary>The index of the token that holds an offset of the text.</summary>
        public int IndexOf(int offset)
        {
            for (int i = 0; i < Count; i++)
            {
                var token = (Token)this[i];
                if (offset >= token.StartOffset && offset < token.StartOffset + token.Length) return i;
            }
            return Count - 1;
        }
    }

    /// <summary>Reads a document's tokens in order.</summary>
    public class TokenStream
    {
        int position;

        internal TokenStream(Document document) { Document = document; }

        public Document Document { get; }
        internal bool AtEnd { get { return position >= Document.Tokens.Count; } }

        public IToken Peek() { return AtEnd ? null : Document.Tokens[position]; }
        internal IToken Read() { return AtEnd ? null : Document.Tokens[position++]; }
    }

    /// <summary>A span of a document's text, as given to a language's formatter.</summary>
    public struct TextRange { }

    public class OutliningNode
    {
        internal OutliningNode(Document document, int startOffset) { Document = document; StartOffset = startOffset; EndOffset = -1; }

        public Document Document { get; }
        public int StartOffset { get; }
        internal int EndOffset { get; set; }
        public string CollapsedText { get; set; } = "...";
    }

    public class OutliningManager
    {
        public OutliningMode Mode { get; set; }
        internal List<OutliningNode> Nodes { get; } = new List<OutliningNode>();
    }

    /// <summary>A language whose tokens are matched by patterns, each with a colour.</summary>
    public class SyntaxLanguage
    {
        internal readonly List<(string Key, Regex Pattern, Color Color)> Patterns = new List<(string, Regex, Color)>();

        internal SyntaxLanguage() { }

        internal SyntaxLanguage(string key, bool secure) { Key = key; }

        internal string Key { get; set; }

        internal TokenCollection Lex(string text)
        {
            var tokens = new TokenCollection();
            int offset = 0;
            while (offset < text.Length)
            {
                Match best = null;
                string key = null;
                foreach (var pattern in Patterns)
                {
                    var match = pattern.Pattern.Match(text, offset);
                    if (match.Success && match.Length > 0 && (best == null || match.Index < best.Index)) { best = match; key = pattern.Key; }
                }
                int end = best?.Index ?? text.Length;
                if (end > offset) tokens.Add(new Token("default", offset, end - offset));
                if (best == null) break;
                tokens.Add(new Token(key, best.Index, best.Length));
                offset = best.Index + best.Length;
            }
            return tokens;
        }

        /// <summary>Reads a language definition: the root's SyntaxLanguageTypeName names the language class
        /// (a SyntaxLanguage by default), Style elements (Key, ForeColor) the colours, and elements with a
        /// TokenKey the patterns (PatternValue or child Value attributes; explicit words unless the element's
        /// name says Regex, coloured by its Style).</summary>
        internal static SyntaxLanguage LoadFromXml(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            var typeName = (string)root.Attribute("SyntaxLanguageTypeName");
            var language = typeName != null ? (SyntaxLanguage)Activator.CreateInstance(Type.GetType(typeName, true)) : new SyntaxLanguage();
            language.Key = (string)root.Attribute("Key");
            var colors = root.Descendants().Where(e => e.Name.LocalName == "Style" && e.Attribute("Key") != null)
                .ToDictionary(e => (string)e.Attribute("Key"), e => ColorTranslator.FromHtml((string)e.Attribute("ForeColor") ?? "Black"));
            foreach (var group in root.Descendants().Where(e => e.Attribute("TokenKey") != null))
            {
                var values = new List<string>();
                if (group.Attribute("PatternValue") != null) values.Add((string)group.Attribute("PatternValue"));
                values.AddRange(group.Descendants().Where(e => e.Attribute("Value") != null).Select(e => (string)e.Attribute("Value")));
                bool regex = group.Name.LocalName.Contains("Regex");
                var style = (string)group.Attribute("Style");
                foreach (var value in values)
                {
                    var pattern = regex ? value : @"(?<![\w])" + Regex.Escape(value) + @"(?![\w])";
                    language.Patterns.Add(((string)group.Attribute("TokenKey"), new Regex(pattern, RegexOptions.Multiline), style != null && colors.TryGetValue(style, out Color c) ? c : Color.Black));
                }
            }
            return language;
        }
    }

    public class Document
    {
        string text = "";
        TokenCollection tokens;

        internal string Text
        {
            get { return text; }
            set { text = value ?? ""; tokens = null; Modified = true; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool Modified { get; set; }
        internal SyntaxLanguage Language { get; set; } = new SyntaxLanguage();
        public OutliningManager Outlining { get; } = new OutliningManager();

        public TokenCollection Tokens { get { return tokens ?? (tokens = Language.Lex(text)); } }

        internal event EventHandler Changed;

        public string GetTokenText(IToken token) { return text.Substring(((Token)token).StartOffset, ((Token)token).Length); }

        /// <summary>Loads the document's language from an XML definition.</summary>
        public void LoadLanguageFromXml(Stream stream, int encryptionKey)
        {
            Language = SyntaxLanguage.LoadFromXml(stream);
            tokens = null;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Finds the outlining nodes through the language's outlining actions.</summary>
        internal void UpdateOutlining()
        {
            Outlining.Nodes.Clear();
            if (Outlining.Mode != OutliningMode.Automatic || !(Language is Addons.Dynamic.DynamicOutliningSyntaxLanguage language)) return;
            // StartNode and EndNode make a nested pair; a Start region runs on to the next Start.
            var open = new Stack<OutliningNode>();
            OutliningNode run = null;
            var stream = new TokenStream(this);
            while (!stream.AtEnd)
            {
                var token = (Token)stream.Peek();
                string key = null;
                var action = OutliningNodeAction.None;
                language.GetTokenOutliningAction(stream, ref key, ref action);
                stream.Read();
                if (action == OutliningNodeAction.EndNode && open.Count > 0) open.Pop().EndOffset = token.StartOffset + token.Length;
                else if (action == OutliningNodeAction.StartNode) { var node = new OutliningNode(this, token.StartOffset); open.Push(node); Outlining.Nodes.Add(node); }
                else if (action == OutliningNodeAction.Start)
                {
                    if (run != null) run.EndOffset = token.StartOffset;
                    Outlining.Nodes.Add(run = new OutliningNode(this, token.StartOffset));
                }
            }
            foreach (var node in Outlining.Nodes.Where(n => n.EndOffset < 0)) node.EndOffset = text.Length;
            foreach (var node in Outlining.Nodes) language.SetOutliningNodeCollapsedText(node);
        }
    }

    public class EditorViewMouseEventArgs : MouseEventArgs
    {
        internal EditorViewMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
    }

    public delegate void EditorViewMouseEventHandler(object sender, EditorViewMouseEventArgs e);

    /// <summary>A text editor that colours its document's tokens; hovering raises ViewMouseHover.</summary>
    public class SyntaxEditor : RichTextBox
    {
        Document document;
        bool syncing;

        public SyntaxEditor()
        {
            WordWrap = false;
            Font = new Font(FontFamily.GenericMonospace, 9f);
            Document = new Document();
        }

        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null) document.Changed -= OnDocumentChanged;
                document = value;
                document.Changed += OnDocumentChanged;
                OnDocumentChanged(document, EventArgs.Empty);
            }
        }

        public bool LineNumberMarginVisible { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set { if (document != null) document.Text = value; else base.Text = value; }
        }

        public event EditorViewMouseEventHandler ViewMouseHover;

        void OnDocumentChanged(object sender, EventArgs e)
        {
            if (syncing) return;
            syncing = true;
            try
            {
                base.Text = document.Text;
                Colour();
                document.UpdateOutlining();
            }
            finally { syncing = false; }
        }

        /// <summary>Gives each token the colour of its pattern's style.</summary>
        void Colour()
        {
            var colors = document.Language.Patterns.GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.First().Color);
            foreach (Token token in document.Tokens)
            {
                if (!colors.TryGetValue(token.Key, out Color color)) continue;
                Select(token.StartOffset, token.Length);
                SelectionColor = color;
            }
            Select(0, 0);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            syncing = true;
            try { Colour(); }
            finally { syncing = false; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!syncing && document != null)
            {
                syncing = true;
                try { document.Text = base.Text; }
                finally { syncing = false; }
            }
            base.OnTextChanged(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            var point = PointToClient(MousePosition);
            ViewMouseHover?.Invoke(this, new EditorViewMouseEventArgs(new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0)));
            base.OnMouseHover(e);
        }
    }
}

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
    /// <summary>A pattern language that also marks outlining regions token by token.</summary>
    public class DynamicOutliningSyntaxLanguage : SyntaxLanguage
    {
        public DynamicOutliningSyntaxLanguage() { }

        public DynamicOutliningSyntaxLanguage(string key, bool secure) : base(key, secure) { }

        public virtual bool FormattingSupported { get { return false; } }

        public virtual void FormatTextRange(Document document, TextRange textRange) { }

        public virtual void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction) { }

        public virtual void SetOutliningNodeCollapsedText(OutliningNode node) { }
    }
}
