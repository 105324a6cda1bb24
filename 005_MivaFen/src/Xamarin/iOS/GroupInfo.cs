/*
 * Holds a string tagged as the String type and writes it to NodeEditor.NavigateProcess exactly as
 * ToString returns it, without the ImageSettings.DeleteAddin step that PdfCosName applies.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class GroupInfo : PdfCosObject
    {
        private string rootNames;

        internal GroupInfo()
        {
            queryPosition = PdfCosObjectType.String;
        }

        internal GroupInfo(string nodeInitialized)
            : this()
        {
            PublishQueue = nodeInitialized;
        }

        internal string PublishQueue
        {
            get
            {
                return rootNames;
            }
            set
            {
                // Null or empty raises ArgumentNullException and keeps the old text; the
                // parameterless constructor leaves the text null, and no prefix is required here.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(622411));
                }
                rootNames = value;
            }
        }

        public override string ToString()
        {
            return rootNames;
        }

        internal override void ExtractDockingPane(NodeInvoker nodeInitialized, long nextData)
        {
            NodeEditor.NavigateProcess(nodeInitialized.BatchBuildTreeNode, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            GroupInfo stringToMatch = objectToMatch as GroupInfo;
            if (stringToMatch == null)
                return false;
            // String == is ordinal and case-sensitive, so "ab" does not match "AB".
            return stringToMatch.PublishQueue == PublishQueue;
        }
    }
}
