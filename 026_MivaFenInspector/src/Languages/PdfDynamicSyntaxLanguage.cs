/*
 * Defines a dynamic syntax language for the editor that turns PDF text operators into outlining
 * nodes and gives some of them labels when collapsed. GetTokenOutliningAction marks a node start
 * at each recognised text-operator token. SetOutliningNodeCollapsedText later reads the token at a
 * node's start offset to pick its collapsed label. Formatting is turned off.
 */
using System;

namespace MivaFen.Inspector.Languages
{
    public class PdfDynamicSyntaxLanguage : ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicOutliningSyntaxLanguage
    {
        public PdfDynamicSyntaxLanguage() : base()
        {

        }

        public PdfDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {

        }

        /// <summary>
        /// Returning false tells the editor that no formatting is offered, which matches the empty
        /// FormatTextRange below.
        /// </summary>
        public override bool FormattingSupported => false;

        public override void FormatTextRange(ActiproSoftware.SyntaxEditor.Document document, ActiproSoftware.SyntaxEditor.TextRange textRange)
        {

        }

        /// <summary>
        /// Only tokens keyed textStart are considered, and only the eight listed operators set an
        /// action, always Start. outliningKey is never assigned, and for every other token
        /// tokenAction stays as the caller passed it.
        /// </summary>
        public override void GetTokenOutliningAction(ActiproSoftware.SyntaxEditor.TokenStream tokenStream, ref string outliningKey, ref ActiproSoftware.SyntaxEditor.OutliningNodeAction tokenAction)
        {
            var token = tokenStream.Peek();
            var tKey = token.Key;
            if (tKey != "textStart")
            {
                return;
            }
            // The key only says the token is a text operator; the document text is read to tell
            // operators apart, so matching is case-sensitive and TJ and Tj are separate cases.
            string tokenText = tokenStream.Document.GetTokenText(token);
            string value = tokenText;
            switch (value)
            {
                case "TJ":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "Tj":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "Tm":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "ET":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "Td":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "BT":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "TD":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }

                case "T*":
                    {
                        tokenAction = ActiproSoftware.SyntaxEditor.OutliningNodeAction.Start;
                        break;
                    }
            }
        }

        public override void SetOutliningNodeCollapsedText(ActiproSoftware.SyntaxEditor.OutliningNode node)
        {
            var tColl = node.Document.Tokens;
            // The token at the node's start offset decides the label, which is the token
            // GetTokenOutliningAction marked as a start.
            var nIdx = tColl.IndexOf(node.StartOffset);
            var tKey = tColl[nIdx].Key;
            switch (tKey)
            {
                // Nodes starting on a string token get a fixed label, whatever the string's
                // content.
                case "string":
                    {
                        node.CollapsedText = "(text)";
                        return;
                    }

                case "textStart":
                    {
                        string tText = node.Document.GetTokenText(tColl[nIdx]);
                        // BT, ET and T* also start nodes but have no case here, so for those nodes
                        // CollapsedText is left as it was.
                        switch (tText)
                        {
                            case "TJ":
                                {
                                    node.CollapsedText = " [text]";
                                    break;
                                }
                            case "Tj":
                                {
                                    node.CollapsedText = " text";
                                    break;
                                }
                            case "Tm":
                                {
                                    node.CollapsedText = " [transform]";
                                    break;
                                }
                            case "Td":
                                {
                                    node.CollapsedText = " [move]";
                                    break;
                                }
                            case "TD":
                                {
                                    node.CollapsedText = " [move set leading]";
                                    break;
                                }
                        }

                        break;
                    }
            }
        }
    }

}
