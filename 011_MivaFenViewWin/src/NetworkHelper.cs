/*
 * Draws a diamond marker: each TestBitmap overload gets a closed path from OrderComponent, fills
 * it with DisconnectComponent, and strokes it with Outline only when Outline is set.
 */
namespace MivaFen.View.Win {
    class NetworkHelper : PluginLoader {
        internal NetworkHelper(int dataSet, int keywordsList) : base(dataSet, keywordsList) {
        }

        internal override void TestBitmap(System.Drawing.Graphics dataSet, int keywordsList, int lineList, PathVisualAppearance valuesHandle) {
            // The path is built anew on each call and disposed after drawing.
            using (System.Drawing.Drawing2D.GraphicsPath hostInfoHandle = OrderComponent(keywordsList, lineList)) {
                dataSet.FillPath(valuesHandle.DisconnectComponent, hostInfoHandle);
                if (valuesHandle.Outline != null) { dataSet.DrawPath(valuesHandle.Outline, hostInfoHandle); }
            }
        }

        internal override void TestBitmap(System.Drawing.Graphics dataSet, System.Drawing.Rectangle[] keywordsList, PathVisualAppearance lineList) {
            // Only the first rectangle's centre is used, and an empty array throws
            // IndexOutOfRangeException; X=3, Width=5 gives 3+2=5.
            using (System.Drawing.Drawing2D.GraphicsPath hostInfoHandle = OrderComponent(keywordsList[0].X + keywordsList[0].Width / 2, keywordsList[0].Y + keywordsList[0].Height / 2)) {
                dataSet.FillPath(lineList.DisconnectComponent, hostInfoHandle);
                if (lineList.Outline != null) { dataSet.DrawPath(lineList.Outline, hostInfoHandle); }
            }
        }

        private System.Drawing.Drawing2D.GraphicsPath OrderComponent(int dataSet, int keywordsList) {
            System.Drawing.Drawing2D.GraphicsPath valueHandle = new System.Drawing.Drawing2D.GraphicsPath();
            valueHandle.StartFigure();
            // Points run top, right, bottom, left, each addressHandle/2 from the centre; centre
            // (10,20) with addressHandle 8 gives (10,16),(14,20),(10,24),(6,20), and an odd size
            // such as 7 acts as 6.
            valueHandle.AddLines(new System.Drawing.Point[] { new System.Drawing.Point(dataSet, keywordsList - addressHandle / 2), new System.Drawing.Point(dataSet + addressHandle / 2, keywordsList),
                new System.Drawing.Point (dataSet, keywordsList + addressHandle / 2), new System.Drawing.Point (dataSet - addressHandle / 2, keywordsList) });
            valueHandle.CloseFigure();
            return valueHandle;
        }
    }
}
