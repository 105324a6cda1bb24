using System.IO;


namespace MivaFen.View.Win
{
    internal class AssemblyInfo : DeploymentHelper
    {
        private int objectId;

        internal AssemblyInfo()
        {
        }

        internal AssemblyInfo(int objectId, ConnectionSet entryType, string message)
            : base(entryType, message)
        {
            this.ObjectID = objectId;
        }

        internal int ObjectID
        {
            get { return objectId; }
            set { objectId = value; }
        }

        internal override void SaveNode(StreamWriter writer)
        {
            base.SaveNode(writer);
            writer.WriteLine();
            writer.Write("    <ObjectID>" + this.ObjectID.ToString());
        }
    }
}
