/*
 * Parses form data from an XML document. ConnectEditor must run before the three properties return
 * anything; until then they are null. It takes the trimmed href of the root's "f" child and builds
 * field entries from "fields". The child nodes of "annots" are kept as they are. Field parsing has
 * two passes: ProcessXmlFile builds a nested EditorLayout tree, and CleanStub flattens it into
 * leaf entries named by dot-joined paths.
 */
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Class to parse XFDF form data
    /// </summary>
    class DomainSerializer
    {
        /// <summary>
        /// The source document. ConnectEditor reads its root to fill the other three fields.
        /// </summary>
        private MivaFen.Core.Xml.XmlDocument captionPosition;
        private MivaFen.Uwp.DeviceQueue syncObject;
        private System.Collections.Generic.List<MivaFen.Core.Xml.XmlNode> nextTimer;
        private string wrapperCache;

        internal DomainSerializer(MivaFen.Core.Xml.XmlDocument captionPosition)
        {
            this.captionPosition = captionPosition;
        }

        internal MivaFen.Uwp.DeviceQueue ChangeConfig
        {
            get { return this.syncObject; }
        }

        internal System.Collections.Generic.List<MivaFen.Core.Xml.XmlNode> ListAspect
        {
            get { return this.nextTimer; }
        }

        internal string ToggleControl
        {
            get { return this.wrapperCache; }
        }

        /// <summary>
        /// Each of the three sections is optional. A missing "f", "fields" or "annots" node, or a
        /// missing href, leaves the matching property null.
        /// </summary>
        internal void ConnectEditor()
        {
            XmlNode mirrorClient = this.captionPosition.Root;

            XmlNode bitmapToken = mirrorClient.SelectSingleNode(new string[] { "f" });
            XmlName commandToken = new XmlName("href");

            if (bitmapToken != null)
            {
                if (bitmapToken.Attributes[commandToken] != null)
                {
                    this.wrapperCache = bitmapToken.Attributes[commandToken].Trim();
                }
            }            

            XmlNode groupToken = mirrorClient.SelectSingleNode(new string[] { "fields" });
            if (groupToken != null)
            {
                this.syncObject = this.PublishFunction(groupToken.ChildNodes);
            }            

            XmlNode lockerToken = mirrorClient.SelectSingleNode(new string[] { "annots" });
            if (lockerToken != null)
            {
                this.nextTimer = lockerToken.ChildNodes;
            }            
        }

        /// <summary>
        /// First builds the nested tree, then flattens it so callers see only leaves with full
        /// dotted names.
        /// </summary>
        private MivaFen.Uwp.DeviceQueue PublishFunction(List<XmlNode> captionPosition)
        {
            MivaFen.Uwp.DeviceQueue result = this.ProcessXmlFile(captionPosition);

            result = this.CleanStub(result);

            return result;
        }

        /// <summary>
        /// A node with a missing or blank name is skipped together with everything under it. A node
        /// with "field" children gets a recursive child list and its "value" nodes are ignored.
        /// Otherwise one value goes to ListAspect and several go to ToggleControl. viewToken stays
        /// empty, so an entry with no values keeps "" as its value.
        /// </summary>
        private MivaFen.Uwp.DeviceQueue ProcessXmlFile(List<XmlNode> captionPosition)
        {
            MivaFen.Uwp.DeviceQueue result = new MivaFen.Uwp.DeviceQueue(null);

            XmlName diskToken = new XmlName("name");
            for (int i = 0; i < captionPosition.Count; i++)
            {
                string titleToken = "";
                string viewToken = "";
                XmlNode fileToken = captionPosition[i];
                if (fileToken.Attributes[diskToken] != null)
                {
                    titleToken = fileToken.Attributes[diskToken].Trim();
                }

                if (titleToken.Length > 0)
                {
                    var screenEditor = new MivaFen.Uwp.EditorLayout(titleToken, viewToken, null);

                    result.Add(screenEditor);

                    List<XmlNode> manifestToken = fileToken.SelectNodes(new string[] { "field" });
                    if (manifestToken.Count > 0)
                    {
                        screenEditor.ConnectEditor = this.ProcessXmlFile(manifestToken);
                    }
                    else
                    {
                        List<XmlNode> resourceToken = fileToken.SelectNodes(new string[] { "value" });
                        if (resourceToken.Count > 0)
                        {
                            // For example, two value nodes "a" and "b" give ToggleControl ["a",
                            // "b"], while ListAspect stays "".
                            if (resourceToken.Count > 1)
                            {
                                string[] tileToken = new string[resourceToken.Count];
                                for (int j = 0; j < resourceToken.Count; j++)
                                {
                                    tileToken[j] = resourceToken[j].Content;
                                }

                                screenEditor.ToggleControl = tileToken;
                            }
                            else
                            {
                                screenEditor.ListAspect = resourceToken[0].Content;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each top-level entry starts the flattening with its own name as the path prefix.
        /// </summary>
        private MivaFen.Uwp.DeviceQueue CleanStub(MivaFen.Uwp.DeviceQueue captionPosition)
        {
            MivaFen.Uwp.DeviceQueue result = new MivaFen.Uwp.DeviceQueue(null);

            for (int i = 0; i < captionPosition.Count; i++)
            {
                QuoteStream(result, captionPosition[i].ChangeConfig, captionPosition[i]);
            }

            return result;
        }

        /// <summary>
        /// An entry with a non-empty child list adds nothing itself. Instead it recurses with
        /// prefix + "." + child name, so "addr" holding "city" and "zip" yields "addr.city" and
        /// "addr.zip". A child list that came back empty, because every child lacked a name, makes
        /// the entry a leaf carrying its own values.
        /// </summary>
        private void QuoteStream(MivaFen.Uwp.DeviceQueue captionPosition, string syncObject, EditorLayout nextTimer)
        {
            if (nextTimer.ConnectEditor != null)
            {
                if (nextTimer.ConnectEditor.Count > 0)
                {
                    for (int i = 0; i < nextTimer.ConnectEditor.Count; i++)
                            {
                        QuoteStream(captionPosition, syncObject + "." + nextTimer.ConnectEditor[i].ChangeConfig, nextTimer.ConnectEditor[i]);
                    }
                            return;
                }
            }
            var hideEditor = new MivaFen.Uwp.EditorLayout(syncObject, nextTimer.ListAspect, nextTimer.ToggleControl);
            captionPosition.Add(hideEditor);
        }
    }
}
