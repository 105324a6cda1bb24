/*
 * Applies a per-font set of TeltanexQueue lookups to a FormContext. GenerateIcon returns false
 * when the PageToken from textItem.ResolveSolution has ConnectPath off, or when that token holds
 * no queue and TeltanexQueue.SelectAssistant cannot build one; otherwise it runs OpenDevice and
 * returns true.
 */
using System.Xml.Serialization;

namespace MivaFen.Wpf
{
    internal class DiskService : MethodLoader
    {
        public DiskService()
        {
        }

        public bool GenerateIcon(DialogList textItem, MivaFen.Graphics.Fonts.Otf.OtfFont eventNode, FormContext reasonAttribute)
        {
            PageToken bufferQueue = (PageToken)textItem.ResolveSolution;
            if (!bufferQueue.ConnectPath)
            {
                return false;
            }

            TeltanexQueue messageBuilder = bufferQueue.SelectActivator;
            if (messageBuilder == null)
            {
                messageBuilder = TeltanexQueue.SelectAssistant(textItem, eventNode);
                if (messageBuilder == null)
                {
                    return false;
                }
            }

            messageBuilder.OpenDevice(eventNode, reasonAttribute);
            return true;
        }
    }
}
