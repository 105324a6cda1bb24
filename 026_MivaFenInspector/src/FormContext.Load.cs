using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public partial class FormContext
    {
        /// <summary>
        /// Reads the drawing (033's PdfSvgDrawing.LoadDocument): the four default fonts (Helvetica
        /// regular, bold, italic, bold italic at 10 points) are set before the XML is read, so a
        /// caller may replace any of them afterwards; the root element must be the drawing element.
        /// </summary>
        private void AttachStream(Stream stream)
        {
            childContainer = new TeltanexConverter(ConfigDesigner.lineAvailable, 10);
            keywordsLength = new TeltanexConverter(ConfigDesigner.managerInitialized, 10);
            generatorSet = new TeltanexConverter(ConfigDesigner.activeMessage, 10);
            nextVariable = new TeltanexConverter(ConfigDesigner.lastPropStore, 10);

            windowSet = false;
            currentSyncObject = new XmlDocument();
            currentSyncObject.Load(stream);
            pathCount = new XmlNameCache();
            captionCache = new Dictionary<XmlNode, bool>();

            if ((currentSyncObject.Root == null) || (currentSyncObject.Root.Name.LocalName != "AnnotArrow"))
                throw new ArgumentException(null, nameof(stream));
        }
    }
}
