using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class ComponentConverter : MenuEditor
    {
        #region Constructors (1) 

        public ComponentConverter()
        {
        }
        public ComponentConverter(string firstContainer)
            : base(firstContainer)
        {
        }

        #endregion Constructors 

        #region Methods (2) 

        // Protected Methods (1) 

        protected override void CopyAssembly()
        {
            activeReason = (char)PaneScopeAspectDesigner.HideSolution(1286131);
            syncObject = (char)PaneScopeAspectDesigner.HideSolution(1286135);
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            urlHandle = PaneScopeAspectDesigner.ReduceAspect(1286139);
            AddAttribute(1286147, 1286151, 1286155, 1286159, 1286163);
            AddAttribute(1286169, 1286173, 1286177, 1286181, 1286185);
            AddAttribute(1286191, 1286195, 1286199, 1286203, 1286207);
            AddAttribute(1286213, 1286217, 1286221, 1286225, 1286229);
            AddAttribute(1286235, 1286239, 1286243, 1286247, 1286251);
            AddAttribute(1286257, 1286261, 1286265, 1286269, 1286273);
            AddAttribute(1286279, 1286283, 1286287, 1286291, 1286295);
            AddAttribute(1286301, 1286305, 1286309, 1286313, 1286317);
            AddAttribute(1286323, 1286327, 1286331, 1286335, 1286339);
            AddAttribute(1286345, 1286349, 1286353, 1286357, 1286361);
            AddAttribute(1286367, 1286371, 1286375, 1286379, 1286383);
            AddAttribute(1286387, 1286391, 1286395, 1286399, 1286403);
        }

        // Private Methods (1) 

        private void AddAttribute(int keyId, int symbolId, int widthId, int lengthId, int patternId)
        {
            char key = (char)PaneScopeAspectDesigner.HideSolution(keyId);
            char symbol = (char)PaneScopeAspectDesigner.HideSolution(symbolId);
            int width = PaneScopeAspectDesigner.HideSolution(widthId);
            byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(lengthId)];
            PaneScopeAspectDesigner.SplitBookmark(pattern, patternId);
            previousVariable[key] = new ComponentAttribute(symbol, width, pattern);
        }

        #endregion Methods 
    }
}
