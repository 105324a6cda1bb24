/*
 * Holds a single non-empty text value and tags itself with the String object type. When saved, it
 * writes its text to context.RemoveProject through ControlFactory.UnregisterClient. It matches
 * only another instance of the same class whose text is equal.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	internal class DockingPaneDictionary : PdfCosObject
    {
        private string nameValue;
        internal DockingPaneDictionary() { this.uriList = PdfCosObjectType.String; }
		internal DockingPaneDictionary(string value): this() { this.FindBuilder = value; }
        internal string FindBuilder { get { return this.nameValue; }
            set {
                // Both null and "" are rejected. The message text is passed where
                // ArgumentNullException expects a parameter name.
                if (value == null || value.Length == 0) { throw new ArgumentNullException("Value property cannot be null or empty."); }
                this.nameValue = value; } }

        public override string ToString() { return this.nameValue; }
        internal override void SelectView(GroupSet context, long objectNumber) { ControlFactory.UnregisterClient(context.RemoveProject, this.ToString()); }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            DockingPaneDictionary other =objectToMatch as DockingPaneDictionary;
            if (other == null) { return false; }
            return other.FindBuilder == this.FindBuilder;
        }
    }
}
