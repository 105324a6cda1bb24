/*
 * ClientScope subtype carrying an integer object ID; its text output appends a TreeNodeHelper
 * label and an id line after whatever the base class writes. The parameterless constructor leaves
 * the ID at 0 until ObjectID is set.
 */
using System;
using System.IO;
namespace MivaFen.View.Win
{
    internal class TreeNodeHelper : ClientScope
    {
        int _objectID;
        internal TreeNodeHelper() : base() { }
        internal TreeNodeHelper(int objectID, DialogEditor integrityNetwork, String fontCollection)
            : base(integrityNetwork, fontCollection)
        {
            this._objectID = objectID;
        }
        internal int ObjectID
        {
            get { return this._objectID; }
            set { this._objectID = value; }
        }
        internal override void QuoteRegistry(StreamWriter writer)
        {
            base.QuoteRegistry(writer);
            writer.WriteLine("\t\tTreeNodeHelper");
            writer.Write("\t\t{ id: " + this.ObjectID.ToString());
        }
    }
}
