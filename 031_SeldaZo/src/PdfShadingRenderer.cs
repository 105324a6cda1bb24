namespace SeldaZo
{
    using System.Windows;
    using ColorConvert;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Decoding;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
}
