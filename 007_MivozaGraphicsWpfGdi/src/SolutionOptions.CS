namespace Mivoza.Graphics.Wpf.Gdi
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;

    internal class SolutionOptions
    {
        public SolutionOptions() { }

        internal static GraphicsPath DisableSolution(GraphicPath activeName)
        {
            GraphicsPath path = new GraphicsPath();

            double currentX = 0d;
            double currentY = 0d;

            double x1, y1, x2, y2, x3, y3;

            int pointIndex = activeName.PointsStart;
            int operatorIndex = activeName.OperatorsStart;
            while (operatorIndex < activeName.OperatorsStart + activeName.OperatorsCount)
            {
                switch ((activeName.Operators[operatorIndex]))
                {
                    case 0:
                        currentX = activeName.Points[pointIndex++];
                        currentY = activeName.Points[pointIndex++];
                        path.StartFigure();

                        break;
                    case 1:
                        x1 = activeName.Points[pointIndex++];
                        y1 = activeName.Points[pointIndex++];

                        path.AddLine((float)currentX, (float)currentY, (float)x1, (float)y1);

                        currentX = x1; currentY = y1;

                        break;
                    case 2:
                        x1 = activeName.Points[pointIndex++];
                        y1 = activeName.Points[pointIndex++];

                        x2 = activeName.Points[pointIndex++];
                        y2 = activeName.Points[pointIndex++];

                        x3 = activeName.Points[pointIndex++];
                        y3 = activeName.Points[pointIndex++];

                        path.AddBezier((float)currentX, (float)currentY, (float)x1, (float)y1, (float)x2, (float)y2, (float)x3, (float)y3);

                        currentX = x3; currentY = y3;

                        break;
                    case 3:
                        x2 = activeName.Points[pointIndex++];
                        y2 = activeName.Points[pointIndex++];

                        x3 = activeName.Points[pointIndex++];
                        y3 = activeName.Points[pointIndex++];

                        path.AddBezier((float)currentX, (float)currentY, (float)currentX, (float)currentY, (float)x2, (float)y2, (float)x3, (float)y3);

                        currentX = x3; currentY = y3;

                        break;
                    case 4:
                        x1 = activeName.Points[pointIndex++];
                        y1 = activeName.Points[pointIndex++];

                        x3 = activeName.Points[pointIndex++];
                        y3 = activeName.Points[pointIndex++];

                        path.AddBezier((float)currentX, (float)currentY, (float)x1, (float)y1, (float)x3, (float)y3, (float)x3, (float)y3);

                        currentX = x3; currentY = y3;

                        break;
                    case 5:
                        path.CloseFigure();
                        break;
                }

                operatorIndex++;
            }

            return path;
        }

        internal static Matrix EnableMenuItem(PdfMatrix activeName)
        {
            if (activeName.M11 == 0d && activeName.M12 == 0d)
                if (activeName.M21 == 0d)
                    if (activeName.M22 == 0d)
                    {
                        activeName.M11 = 1;
                        activeName.M22 = 1;
                    }


            return new Matrix((float)activeName.M11, (float)activeName.M12, (float)activeName.M21, (float)activeName.M22, (float)activeName.TX, (float)activeName.TY);
        }

        internal static float[] CloseAssistant(double[] activeName)
        {
            float[] result = new float[activeName.Length];

            for (int index = 0; index < activeName.Length; index++)
            {
                result[index] = (float)activeName[index];
            }

            return result;
        }
    }
}
