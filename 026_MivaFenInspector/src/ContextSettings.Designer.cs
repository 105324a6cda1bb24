namespace MivaFen.Inspector
{
    public class ContextSettings : DeviceConverter
    {
        public ContextSettings(double lineAvailable, double managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        internal ContextSettings(WindowType lineAvailable) : base(lineAvailable)
        {
        }

        internal virtual int CleanComponent
        {
            get { return PaneManagerContextEditor.SaveLine(2642987); }
            set
            {
                var pdfPageMatrix = (ClearResource[SelectionLoader.namesCache] as SolutionList).SavePage();
                double[] matrix = null;

                switch (value)
                {
                    case 0:
                        matrix = new double[] { 1, 0, 0, 1, -pdfPageMatrix[4], -pdfPageMatrix[5] };
                        break;
                    case -270:
                    case 90:
                        matrix = new double[] { 0, 1, -1, 0, pdfPageMatrix[5], -pdfPageMatrix[4] };
                        break;
                    case -180:
                    case 180:
                        matrix = new double[] { -1, 0, 0, -1, pdfPageMatrix[4], pdfPageMatrix[5] };
                        break;
                    case -90:
                    case 270:
                        matrix = new double[] { 0, -1, 1, 0, -pdfPageMatrix[5], pdfPageMatrix[4] };
                        break;
                }

                ClearResource[SelectionLoader.cancelEnabled] = new SolutionList(matrix);
            }
        }
    }
}
