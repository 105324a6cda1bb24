/*
 * Builds a fixed rectangular graphic path from a four-number position and adds no further
 * processing of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Schema;
using System.Xml.Serialization;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class StubSet : ExtensibleGraphicPath
    {
        internal StubSet(double[] logPosition) : base(8)
        {
            // Corners are taken as entries (0,1), (2,1), (2,3), (0,3) of logPosition; for {1, 2,
            // 5, 8} that gives (1,2), (5,2), (5,8), (1,8), and logPosition needs at least four
            // entries.
            points[0] = logPosition[0];
            points[1] = logPosition[1];
            points[2] = logPosition[2];
            points[3] = logPosition[1];
            points[4] = logPosition[2];
            points[5] = logPosition[3];
            points[6] = logPosition[0];
            points[7] = logPosition[3];
            pointsCount = points.Length;
            pointsStart = 0;
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void ProcessAssistant() { }
    }
}
