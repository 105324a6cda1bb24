using System;
using MivaFen.Primitives;
using MivaFen.Actions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Text.Tables;
using MivaFen.Graphics.Text.Shaping;
using MivaFen.Graphics.Text.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class VectorService
    {
        internal String captionPosition;
        internal DatabaseDesigner syncObject;
        internal PdfBlendMode nextTimer;
        internal VectorService()
        {
            nextTimer = PdfBlendMode.Normal;
        }

        internal VectorService(VectorService captionPosition)
        {
            syncObject = new DatabaseDesigner(captionPosition.syncObject);
            nextTimer = captionPosition.nextTimer;
        }
    }
}
