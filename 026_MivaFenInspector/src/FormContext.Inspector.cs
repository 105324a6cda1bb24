using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public partial class FormContext
    {
        /// <summary>
        /// Draws one element and, below it, its children: the element's state is set up (ChangeNetwork),
        /// the element is drawn (CloseAssistant, which gives the size its children are laid out in),
        /// the children follow, and the state is closed (ReplaceMenu). Text nodes draw nothing.
        /// </summary>
        private void ResolveDialog(NetworkSet collection, XmlNode node, ActionList pdfContext)
        {
            if (node.Type == XmlNodeType.Text)
            {
                return;
            }

            ChangeNetwork(collection, node);
            pdfContext = CloseAssistant(collection, node, pdfContext);
            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                ResolveDialog(collection, node.ChildNodes[i], pdfContext);
            }
            ReplaceMenu(collection, node);
        }

        /// <summary>
        /// The viewport of a nested drawing element: it clips to its width and height and maps its
        /// viewBox onto them as preserveAspectRatio says (align "none" or none given stretches both
        /// ways; otherwise one scale, the smaller for "meet" and the larger for "slice", with the
        /// spare room on the free axis put before the drawing for Mid (half) and Max (all)). The
        /// viewport size is what the children measure percentages against.
        /// </summary>
        private ActionList ViewProject(NetworkSet collection, XmlNode node)
        {
            double width = StreamInvoker.CopyLine(node, pathCount.GetName("width"), 0.0);
            double height = StreamInvoker.CopyLine(node, pathCount.GetName("height"), 0.0);

            ClientInvoker clipPath = new ClientInvoker();
            clipPath.SelectMenuItem(0, 0, width, height);
            collection.QuoteComponent(clipPath);

            string viewBox;
            if (node.Attributes.TryGetValue(pathCount.GetName("viewBox"), out viewBox) && viewBox != null)
            {
                string[] mins = viewBox.Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                double xDiff = StreamInvoker.JoinEmulator(mins[2], 0.0) - StreamInvoker.JoinEmulator(mins[0], 0.0);
                double yDiff = StreamInvoker.JoinEmulator(mins[3], 0.0) - StreamInvoker.JoinEmulator(mins[1], 0.0);
                if (xDiff > 0 && yDiff > 0)
                {
                    bool meet;
                    string align = AspectRatioAlign(node, out meet);
                    if (align == "none" || align == "")
                    {
                        collection.SaveDevice(width / xDiff, height / yDiff);
                    }
                    else
                    {
                        double scale = meet ? System.Math.Min(width / xDiff, height / yDiff) : System.Math.Max(width / xDiff, height / yDiff);
                        bool shiftY = (xDiff / yDiff > width / height) == meet;
                        string part = align.Length == 8 ? (shiftY ? align.Substring(4) : align.Substring(0, 4)) : "";
                        double room = shiftY ? height - scale * yDiff : width - scale * xDiff;
                        double shift = part.EndsWith("Mid") ? room / 2 : part.EndsWith("Max") ? room : 0.0;
                        if (shift != 0.0)
                        {
                            collection.SelectIcon(shiftY ? 0.0 : shift, shiftY ? shift : 0.0);
                        }
                        collection.SaveDevice(scale, scale);
                    }
                }
            }

            return new ActionList(width, height);
        }

        /// <summary>
        /// The element's preserveAspectRatio (shared by the nested drawing and the image element): its
        /// align part, "none" when the attribute is not given, a leading "defer" skipped; meet tells
        /// "meet" (also when not given) from "slice".
        /// </summary>
        private string AspectRatioAlign(XmlNode node, out bool meet)
        {
            string align = "none";
            meet = true;
            string preserveAspectRatio;
            if (node.Attributes.TryGetValue(pathCount.GetName("preserveAspectRatio"), out preserveAspectRatio) && preserveAspectRatio != null)
            {
                string[] parts = preserveAspectRatio.Split(new char[] { ' ' });
                if (parts.Length >= 3)
                {
                    align = parts[1].Trim();
                    meet = parts[2].Trim() == "meet";
                }
                else if (parts.Length == 2)
                {
                    align = parts[0].Trim() == "defer" ? parts[1].Trim() : parts[0].Trim();
                    meet = parts[0].Trim() == "defer" || parts[1].Trim() == "meet";
                }
                else
                {
                    align = parts[0].Trim();
                }
            }
            return align;
        }

        /// <summary>
        /// The font for the element's text, one of the four set on this drawing, by style and weight:
        /// bold is "bold", "bolder" or a weight from 600 to 900; italic is "italic" or "oblique".
        /// </summary>
        private ResourceSite RemoveDockingPane(XmlNode node)
        {
            string fontStyle = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("font-style"));
            bool italic = fontStyle == "italic" || fontStyle == "oblique";

            string fontWeight = MivaFen.NetCore.SvgHelper.GetStyleProperty(node, pathCount.GetName("font-weight"));
            bool bold = fontWeight == "bold" || fontWeight == "bolder" || fontWeight == "600" || fontWeight == "700" || fontWeight == "800" || fontWeight == "900";

            if (bold && italic)
            {
                return nextVariable;
            }
            if (bold)
            {
                return keywordsLength;
            }
            if (italic)
            {
                return generatorSet;
            }
            return childContainer;
        }
    }
}
