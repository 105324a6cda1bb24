using System;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public partial class FormContext
    {
        /// <summary>
        /// Draws an image element (033's PdfSvgDrawing.RenderImage): clipped to its width and height
        /// (1 when missing, so the clip is never empty), the image placed as preserveAspectRatio
        /// says ("none" or none given stretches; otherwise "meet" fits the whole image and "slice"
        /// fills the box, the spare room put before the image for Mid and Max). Without an image
        /// only the state is saved and restored.
        /// </summary>
        private void InsertReference(NetworkSet collection, XmlNode node)
        {
            double width = StreamInvoker.CopyLine(node, pathCount.GetName("width"), 1);
            double height = StreamInvoker.CopyLine(node, pathCount.GetName("height"), 1);

            double graphWidth = width, graphHeight = height;

            collection.ChangeDomain();

            ClientInvoker clipPath = new ClientInvoker();
            clipPath.SelectMenuItem(0, 0, width, height);
            collection.QuoteComponent(clipPath);

            PluginToken bmp = ReadImage(node, pathCount.GetName("xlink:href"));
            if (bmp != null)
            {
                double bmpWidth = bmp.AttachNetwork, bmpHeight = bmp.ReduceDialog;

                bool meet;
                string align = AspectRatioAlign(node, out meet);
                if (align != "none" && align != "")
                {
                    double imageRatio = bmpWidth / bmpHeight;
                    double viewPortRatio = width / height;

                    // The image is fitted on the axis where it is relatively larger ("meet")
                    // or smaller ("slice"); the other axis gets the spare room.
                    if (meet == (viewPortRatio > imageRatio))
                    {
                        graphHeight = height;
                        graphWidth = graphHeight * imageRatio;
                        if (align.StartsWith("xMid"))
                        {
                            collection.SelectIcon((width - graphWidth) / 2, 0);
                        }
                        else if (align.StartsWith("xMax"))
                        {
                            collection.SelectIcon(width - graphWidth, 0);
                        }
                    }
                    else
                    {
                        graphWidth = width;
                        graphHeight = graphWidth / imageRatio;
                        if (align.EndsWith("YMid"))
                        {
                            collection.SelectIcon(0, (height - graphHeight) / 2);
                        }
                        else if (align.EndsWith("YMax"))
                        {
                            collection.SelectIcon(0, height - graphHeight);
                        }
                    }
                }

                collection.ExitToolbar(bmp, 0, 0, graphWidth, graphHeight);
            }

            collection.CleanComponent();
        }

        /// <summary>
        /// The image of a base64 data URI in the attribute: PNG or JPEG (JPEG wins when the media
        /// type names both, as in 033); null for anything else, including file references.
        /// </summary>
        private static PluginToken ReadImage(XmlNode node, XmlName name)
        {
            PluginToken result = null;
            string uri;
            if (node.Attributes.TryGetValue(name, out uri) && uri != null && uri.StartsWith("data"))
            {
                int index = uri.IndexOf(',');
                if (index != -1)
                {
                    string metadata = uri.Substring(0, index);
                    if (metadata.IndexOf("base64") != -1)
                    {
                        MemoryStream data = new MemoryStream(Convert.FromBase64String(uri.Substring(index + 1)));
                        if (metadata.IndexOf("image/png") != -1)
                        {
                            result = new ConnectionTable(data);
                        }

                        if (metadata.IndexOf("image/jpg") != -1 || metadata.IndexOf("image/jpeg") != -1)
                        {
                            result = new DockingPaneSerializer(data);
                        }
                    }
                }
            }

            return result;
        }
    }
}
