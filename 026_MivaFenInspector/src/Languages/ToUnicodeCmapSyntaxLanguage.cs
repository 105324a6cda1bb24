using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using System;

namespace MivaFen.Inspector.Languages
{
    /// <summary>
    /// The language definition for syntax editors.
    /// </summary>
    public class ToUnicodeCmapSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToUnicodeCmapSyntaxLanguage"/> class.
        /// </summary>
        public ToUnicodeCmapSyntaxLanguage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToUnicodeCmapSyntaxLanguage"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="secure">If secure, set to <see langword="true" />; otherwise, <see langword="false" />.</param>
        public ToUnicodeCmapSyntaxLanguage(String key, Boolean secure)
            : base(key, secure)
        {
        }

        /// <summary>
        /// Gets a value indicating whether formatting is supported.
        /// </summary>
        /// <value><see langword="true"/> if formatting is supported; otherwise, <see langword="false"/>.</value>
        public override Boolean FormattingSupported
        {
            get
            {
                // Formatting is reported as unsupported, which matches FormatTextRange below doing
                // nothing.
                return false;
            }
        }

        /// <summary>
        /// Formats the specified text range.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="textRange">The text range.</param>
        public override void FormatTextRange(Document document, TextRange textRange)
        {
        }

        /// <summary>
        /// Returns the outlining action for a specific token in a given document stream.
        /// </summary>
        /// <param name="tokenStream">The document that contains the token.</param>
        /// <param name="outliningKey">The current outlining key, if any.</param>
        /// <param name="tokenAction">The action that should be taken when the next token is found in the document.</param>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref String outliningKey, ref OutliningNodeAction tokenAction)
        {
            // Only the upcoming token is examined. tokenAction keeps the value passed in unless a
            // listed keyword matches, so every other token gets the caller's default action.
            IToken token = tokenStream.Peek();
            switch (token.Key)
            {
                case "CMAP_Keyword":
                    {
                        // The key alone doesn't say which begin or end keyword this is, so the
                        // text is read, and only for keyword tokens.
                        String keyword = tokenStream.Document.GetTokenText(token);
                        switch (keyword)
                        {
                            // Each begin keyword starts a node that only its matching end keyword
                            // closes. Adding one side of a pair without the other leaves a node
                            // open or ends the wrong one.
                            case "beginbfchar":
                                tokenAction = OutliningNodeAction.StartNode;
                                break;

                            case "endbfchar":
                                tokenAction = OutliningNodeAction.EndNode;
                                break;

                            case "begincidchar":
                                tokenAction = OutliningNodeAction.StartNode;
                                break;

                            case "endcidchar":
                                tokenAction = OutliningNodeAction.EndNode;
                                break;

                            case "begincodespacerange":
                                tokenAction = OutliningNodeAction.StartNode;
                                break;

                            case "endcodespacerange":
                                tokenAction = OutliningNodeAction.EndNode;
                                break;

                            case "beginbfrange":
                                tokenAction = OutliningNodeAction.StartNode;
                                break;

                            case "endbfrange":
                                tokenAction = OutliningNodeAction.EndNode;
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the collapsed text for a specific outlining node based on the environment.
        /// </summary>
        /// <param name="node">The node whose collapsed text is being set.</param>
        public override void SetOutliningNodeCollapsedText(OutliningNode node)
        {
            TokenCollection tokens = node.Document.Tokens;
            // The token at the node's start offset picks the collapsed text. Nodes starting on any
            // other token key keep their current collapsed text.
            Int32 startTokenIndex = tokens.IndexOf(node.StartOffset);
            switch (tokens[startTokenIndex].Key)
            {
                case "CMAP_ArrayStart":
                    // A node starting on an array token collapses to a bracket placeholder.
                    node.CollapsedText = "[...]";
                    break;

                case "CMAP_Keyword":
                    // Only the closing keyword is shown, so a folded section reads as
                    // "beginbfchar...endbfchar". Unlisted keywords leave the collapsed text
                    // unchanged.
                    String keyword = node.Document.GetTokenText(tokens[startTokenIndex]);
                    switch (keyword)
                    {
                        case "beginbfchar":
                            node.CollapsedText = "...endbfchar";
                            break;

                        case "begincidchar":
                            node.CollapsedText = "...endcidchar";
                            break;

                        case "begincodespacerange":
                            node.CollapsedText = "...endcodespacerange";
                            break;

                        case "beginbfrange":
                            node.CollapsedText = "...endbfrange";
                            break;
                    }
                    break;
            }
        }
    }
}
