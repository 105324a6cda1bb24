/*
 * Base for subtables read from a stream whose leading ushort picks the concrete type.
 * DeployTreeNode reads that value and steps back to it. It then hands the stream to one of three
 * parsers and attaches the given PackageQueue to whatever they return.
 */
namespace MivaFen.Win
{
    internal class ProjectList : EmulatorService
    {
        protected ushort syncObject;
        private PackageQueue nextCancel;


        public ProjectList()
        {
        }

        internal ushort OpenPane
        {
            get => this.syncObject;

            set => this.syncObject = value;
        }

        internal PackageQueue CloseForm
        {
            get => this.nextCancel;

            set => this.nextCancel = value;
        }

        internal static ProjectList DeployTreeNode(System.IO.Stream userDataCount, PackageQueue previousUserData)
        {
            long position = userDataCount.Position;
            var flag = true;
            ProjectList ProjectList = null;
            ushort hmac = Pdf.Graphics.Fonts.Otf.OtfTable.CopyToolbox(userDataCount, ref flag);
            if (flag)
            {
                // Steps back over the two-byte value so the chosen parser reads the stream from
                // that value onward.
                userDataCount.Seek(-2L, System.IO.SeekOrigin.Current);
                switch (hmac)
                {
                    case 1:
                        ProjectList = ImageProvider.DeployReference(userDataCount);
                        break;
                    case 2:
                        ProjectList = MenuLayout.RemoveNode(userDataCount);
                        break;
                    case 3:
                        ProjectList = XmlFileEditor.UncheckStub(userDataCount);
                        break;
                }
            }
            // An unknown value or a failed read leaves the result null, and then no queue is
            // attached.
            if (ProjectList != null)
                ProjectList.nextCancel = previousUserData;
            return ProjectList;
        }

        internal override ushort[] BatchBuildIcon(params ushort[] userDataCount)
        {
            // The base returns null for any input.
            return null;
        }
        public override string ToString()
        {
            return StubSettings.ConnectConfig(163938);
        }
    }
}
