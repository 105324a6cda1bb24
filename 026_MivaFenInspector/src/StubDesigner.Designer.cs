using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class StubDesigner : ImageResolver
    {
        #region Constructors (1) 

        public StubDesigner()
        {
        }
        public StubDesigner(string firstContainer)
            : base(firstContainer)
        {
        }

        #endregion Constructors 

        #region Methods (4) 

        // Protected Methods (4) 

        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            int[] caption = new int[PaneScopeAspectDesigner.HideSolution(1291111)];
            caption[PaneScopeAspectDesigner.HideSolution(1291115)] = PaneScopeAspectDesigner.HideSolution(1291119);
            firstCaption = caption;
            previousReason = PaneScopeAspectDesigner.HideSolution(1291123) != 0;
            fontMap = PaneScopeAspectDesigner.HideSolution(1291127) != 0;
        }

        protected override string HideDatabase()
        {
            string partition = ChangePartition();
            string[] parts = new string[PaneScopeAspectDesigner.HideSolution(1291131)];
            parts[PaneScopeAspectDesigner.HideSolution(1291135)] = ImageOptionsAspectDesigner.BuildDomain(54428);
            parts[PaneScopeAspectDesigner.HideSolution(1291139)] = partition.Substring(PaneScopeAspectDesigner.HideSolution(1291143), PaneScopeAspectDesigner.HideSolution(1291147));
            parts[PaneScopeAspectDesigner.HideSolution(1291151)] = ImageOptionsAspectDesigner.BuildDomain(54762);
            parts[PaneScopeAspectDesigner.HideSolution(1291155)] = partition.Substring(PaneScopeAspectDesigner.HideSolution(1291159), PaneScopeAspectDesigner.HideSolution(1291163));
            parts[PaneScopeAspectDesigner.HideSolution(1291167)] = ImageOptionsAspectDesigner.BuildDomain(1317);
            parts[PaneScopeAspectDesigner.HideSolution(1291171)] = partition.Substring(PaneScopeAspectDesigner.HideSolution(1291175));
            return string.Concat(parts);
        }

        protected internal override string ChangePartition()
        {
            string segment = versionMap.Substring(PaneScopeAspectDesigner.HideSolution(1291179), PaneScopeAspectDesigner.HideSolution(1291183));
            int firstSum = PaneScopeAspectDesigner.HideSolution(1291187);
            int secondSum = PaneScopeAspectDesigner.HideSolution(1291191);
            for (int i = PaneScopeAspectDesigner.HideSolution(1291195); i < segment.Length; i += PaneScopeAspectDesigner.HideSolution(1291219))
            {
                if (i % PaneScopeAspectDesigner.HideSolution(1291199) == PaneScopeAspectDesigner.HideSolution(1291203))
                    firstSum += segment[i] - PaneScopeAspectDesigner.HideSolution(1291207);
                else
                    secondSum += PaneScopeAspectDesigner.HideSolution(1291211) * (segment[i] - PaneScopeAspectDesigner.HideSolution(1291215));
            }
            int check = (firstSum + secondSum) % PaneScopeAspectDesigner.HideSolution(1291223);
            check = PaneScopeAspectDesigner.HideSolution(1291227) - check;
            return versionMap + ((char)(check + PaneScopeAspectDesigner.HideSolution(1291231))).ToString();
        }

        protected override string ExitFunction()
        {
            string prefix = (activeReason == 0 || !nodeToken) ? "" : new string((char)activeReason, PaneScopeAspectDesigner.HideSolution(1291235));
            string suffix = (syncObject == 0 || !nodeToken) ? "" : new string((char)syncObject, PaneScopeAspectDesigner.HideSolution(1291239));
            string separator = new string((char)PaneScopeAspectDesigner.HideSolution(1291243), PaneScopeAspectDesigner.HideSolution(1291247));
            char[] checkChars = SplitTeltanex();
            string result = ChangePartition();
            string[] parts = new string[PaneScopeAspectDesigner.HideSolution(1291251)];
            parts[PaneScopeAspectDesigner.HideSolution(1291255)] = prefix;
            parts[PaneScopeAspectDesigner.HideSolution(1291259)] = separator;
            parts[PaneScopeAspectDesigner.HideSolution(1291263)] = DeleteResource(result);
            parts[PaneScopeAspectDesigner.HideSolution(1291267)] = checkChars[PaneScopeAspectDesigner.HideSolution(1291271)].ToString();
            parts[PaneScopeAspectDesigner.HideSolution(1291275)] = suffix;
            result = string.Concat(parts);
            return result;
        }

        #endregion Methods 
    }
}
