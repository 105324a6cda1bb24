/*
 * Holds PNG chunk type codes. Each packs its four ASCII letters big-endian into an int, so the
 * decoder can compare the 32-bit type it reads from a chunk directly against them.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Gif;
using MivaFen.Imaging.Png;
using AppKit;
using Foundation;
using System.ComponentModel.Design.Serialization;

namespace MivaFen.Xamarin.Mac
{
    internal class OutlineLoader
    {
		internal const int IHDRTag = 'I' << 24 | 'H' << 16 | 'D' << 8 | 'R';        
        internal const int PLTETag = 'P' << 24 | 'L' << 16 | 'T' << 8 | 'E';
		internal const int IENDTag = 'I' << 24 | 'E' << 16 | 'N' << 8 | 'D';
		internal const int IDATTag = 'I' << 24 | 'D' << 16 | 'A' << 8 | 'T';
		internal const int tRNSTag = 't' << 24 | 'R' << 16 | 'N' << 8 | 'S';
    }
}
