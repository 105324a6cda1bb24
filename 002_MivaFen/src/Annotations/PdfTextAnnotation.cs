/*
 * Models a PDF text annotation on top of its COS dictionary and draws its own 20 by 20 appearance
 * stream. The public constructor writes default entries and then builds the appearance, while the
 * internal constructor wraps a dictionary that already exists and fills in a missing size or
 * colours. GenerateAppearance writes an optional opacity state, the outline and interior colours,
 * and then one fixed icon string chosen by IconName. It compresses the result and stores it as the
 * normal appearance in /AP and in the appearance field. The setters for InteriorColor,
 * OutlineColor and a standard IconName change the dictionary first and then call
 * GenerateAppearance, so they replace any custom NormalAppearance.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    /// <summary>Represents a text annotation.</summary>
    public class PdfTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>Creates a new instance of the PdfTextAnnotation class.</summary>
        public PdfTextAnnotation()
        {
            // The entries are written before GenerateAppearance runs at the end, because that
            // method reads IconName, InteriorColor, OutlineColor and Opacity from the dictionary.
            // The three-component /C array reads back through InteriorColor as RGB white: 255 * 1
            // + .5 = 255.5, which truncates to byte 255. No outline key is written here, so
            // OutlineColor returns its default black.
            CosAnnotation[PdfNames.Subtype] = PdfNames.Text;
            CosAnnotation[PdfNames.Name] = PdfNames.Note;
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            CosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });
            annotationType = PdfAnnotationType.Text;
            NoZoom = true;
            NoRotate = true;
            Print = true;
            GenerateAppearance();
        }

        /// <summary>
        /// Used for a dictionary that already exists, so GenerateAppearance is not called directly
        /// here. Assigning InteriorColor or OutlineColor below does regenerate, though, and that
        /// replaces the stored /AP.
        /// </summary>
        internal PdfTextAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Text;

            PdfStandardRectangle rectangle = StandardRectangle;

            // If either side is under 20, both sides become 20. The top edge URY stays fixed and
            // LLY moves down. Example: LLY 690, URY 700 and width 30 gives LLY 680 and width 20,
            // so a wider box is narrowed as well.
            if (rectangle.Width < 20 || rectangle.Height < 20)
            {
                rectangle.Width = 20;
                rectangle.LLY = rectangle.URY - 20;
            }

            // The getter returns null when /C is missing or has a component count other than 1, 3
            // or 4. The setter then writes white and rebuilds the appearance.
            if (InteriorColor == null)
            {
                InteriorColor = PdfRgbColor.White;
            }

            if (OutlineColor == null)
            {
                OutlineColor = PdfRgbColor.Black;
            }
        }

        /// <summary>
        /// Each icon string is a content stream for a 20 by 20 box matching the BBox in GenerateAppearance.
        /// It draws only shapes and leaves the colours set beforehand in place, so changing the box
        /// size means changing every string.
        /// </summary>
        static String commentIconContent = " 0 i 0.60 w 4 M 1 j 0 J []0 d 19.62 7.52 m 19.62 5.72 18.12 4.26 16.28 4.26 c 9.07 4.25 l 4.93 0.32 l 6.03 4.26 l 3.70 4.26 l 1.86 4.26 0.36 5.72 0.36 7.52 c 0.36 14.37 l 0.36 16.17 1.86 17.63 3.70 17.63 c 16.28 17.63 l 18.12 17.63 19.62 16.17 19.62 14.37 c 19.62 7.52 l h B 0 g 3.87 14.41 m 3.70 14.41 3.57 14.28 3.57 14.11 c 3.57 13.95 3.70 13.81 3.87 13.81 c 16.10 13.81 l 16.27 13.81 16.41 13.95 16.41 14.11 c 16.41 14.28 16.27 14.41 16.10 14.41 c 3.87 14.41 l h f 3.87 11.23 m 3.70 11.23 3.57 11.10 3.57 10.93 c 3.57 10.76 3.70 10.63 3.87 10.63 c 16.10 10.63 l 16.27 10.63 16.41 10.76 16.41 10.93 c 16.41 11.10 16.27 11.23 16.10 11.23 c 3.87 11.23 l h f 3.87 8.05 m 3.70 8.05 3.57 7.91 3.57 7.75 c 3.57 7.58 3.70 7.45 3.87 7.45 c 12.84 7.45 l 13.01 7.45 13.15 7.58 13.15 7.75 c 13.15 7.91 13.01 8.05 12.84 8.05 c 3.87 8.05 l h f ";
        /// <summary>
        /// Every icon string starts with a space, which keeps its first operator apart from
        /// whatever colour or state text was written before it in the same stream.
        /// GenerateAppearance picks exactly one of these strings by IconName.
        /// </summary>
        static String checkIconContent = " 0 i  15.30 16.62 m 9.51 12.17 6.22 5.87 5.96 5.56 c 5.77 6.06 4.79 8.89 4.73 9.92 c 2.99 9.02 0.31 8.84 y 3.28 5.03 5.87 0.30 v 6.02 0.32 7.64 7.10 18.65 13.45 c 16.32 15.02 15.26 16.59 15.30 16.62 c h f 0 G 0.61 w 4 M 1 j 0 J []0 d  15.30 16.62 m 9.51 12.17 6.22 5.87 5.96 5.56 c 5.77 6.06 4.79 8.89 4.73 9.92 c 2.99 9.02 0.31 8.84 y 3.28 5.03 5.87 0.30 v 6.02 0.32 7.64 7.10 18.65 13.45 c 16.32 15.02 15.26 16.59 15.30 16.62 c h S";
        static String circleIconContent = " 0 i  9.97 19.59 m 4.68 19.59 0.40 15.28 0.40 9.97 c 0.40 4.66 4.68 0.36 9.97 0.36 c 15.26 0.36 19.55 4.66 19.55 9.97 c 19.55 15.28 15.26 19.59 9.97 19.59 c 9.97 3.40 m 6.36 3.40 3.42 6.34 3.42 9.97 c 3.42 13.60 6.36 16.55 9.97 16.55 c 13.59 16.55 16.52 13.60 16.52 9.97 c 16.52 6.34 13.59 3.40 9.97 3.40 c h f 0 G 0.60 w 4 M 1 j 0 J []0 d  9.97 19.59 m 4.68 19.59 0.40 15.28 0.40 9.97 c 0.40 4.66 4.68 0.36 9.97 0.36 c 15.26 0.36 19.55 4.66 19.55 9.97 c 19.55 15.28 15.26 19.59 9.97 19.59 c 9.97 3.40 m 6.36 3.40 3.42 6.34 3.42 9.97 c 3.42 13.60 6.36 16.55 9.97 16.55 c 13.59 16.55 16.52 13.60 16.52 9.97 c 16.52 6.34 13.59 3.40 9.97 3.40 c h S ";
        static String crossIconContent = " 0 i  19.49 17.40 m 17.46 19.43 l 9.98 11.96 l 2.57 19.38 l 0.54 17.35 l 7.95 9.93 l 0.53 2.51 l 2.56 0.48 l 9.98 7.90 l 17.45 0.43 l 19.48 2.46 l 12.01 9.93 l 19.49 17.40 l h f 0 G 0.59 w 4 M 0 j 0 J []0 d  19.49 17.40 m 17.46 19.43 l 9.98 11.96 l 2.57 19.38 l 0.54 17.35 l 7.95 9.93 l 0.53 2.51 l 2.56 0.48 l 9.98 7.90 l 17.45 0.43 l 19.48 2.46 l 12.01 9.93 l 19.49 17.40 l h S ";
        static String helpIconContent = " 0 i 0.59 w 4 M 1 j 0 J []0 d  19.62 9.96 m 19.62 4.64 15.31 0.33 9.99 0.33 c 4.67 0.33 0.36 4.64 0.36 9.96 c 0.36 15.28 4.67 19.59 9.99 19.59 c 15.31 19.59 19.62 15.28 19.62 9.96 c h B 1 1 1 rg 5.58 12.79 m 5.58 13.36 5.76 13.93 6.12 14.51 c 6.48 15.09 7.01 15.57 7.70 15.95 c 8.40 16.33 9.20 16.52 10.13 16.52 c 10.99 16.52 11.75 16.36 12.40 16.04 c 13.06 15.73 13.57 15.30 13.93 14.75 c 14.29 14.21 14.47 13.61 14.47 12.97 c 14.47 12.47 14.37 12.03 14.16 11.65 c 13.96 11.27 13.71 10.94 13.43 10.67 c 13.15 10.39 12.64 9.93 11.91 9.28 c 11.71 9.09 11.54 8.93 11.42 8.79 c 11.30 8.65 11.21 8.52 11.14 8.41 c 11.09 8.29 11.04 8.18 11.01 8.06 c 10.97 7.95 10.92 7.74 10.86 7.45 c 10.74 6.84 10.39 6.53 9.80 6.53 c 9.49 6.53 9.23 6.63 9.02 6.83 c 8.81 7.03 8.71 7.33 8.71 7.73 c 8.71 8.23 8.78 8.66 8.94 9.02 c 9.09 9.39 9.30 9.71 9.56 9.98 c 9.81 10.26 10.16 10.59 10.59 10.96 c 10.97 11.30 11.25 11.55 11.42 11.72 c 11.59 11.88 11.73 12.07 11.85 12.28 c 11.96 12.49 12.02 12.71 12.02 12.96 c 12.02 13.43 11.84 13.83 11.49 14.16 c 11.14 14.48 10.68 14.64 10.13 14.64 c 9.48 14.64 9.00 14.48 8.69 14.15 c 8.38 13.82 8.12 13.34 7.91 12.69 c 7.71 12.03 7.32 11.69 6.76 11.69 c 6.43 11.69 6.15 11.81 5.92 12.04 c 5.69 12.27 5.58 12.52 5.58 12.79 c 9.90 3.07 m 9.54 3.07 9.22 3.19 8.95 3.42 c 8.68 3.65 8.55 3.98 8.55 4.40 c 8.55 4.77 8.68 5.08 8.94 5.34 c 9.20 5.59 9.52 5.72 9.90 5.72 c 10.27 5.72 10.58 5.59 10.84 5.34 c 11.09 5.08 11.22 4.77 11.22 4.40 c 11.22 3.99 11.09 3.66 10.82 3.42 c 10.55 3.19 10.25 3.07 9.90 3.07 c h B ";
        static String insertIconContent = " 0 i 0.59 w 4 M 0 j 0 J []0 d  10.01 0.33 m 0.54 0.33 l 5.27 8.35 l 10.01 16.36 l 14.74 8.35 l 19.47 0.33 l 10.01 0.33 l h B ";
        static String keyIconContent = " 0 i  9.17 10.50 m 9.85 11.19 l 9.89 11.43 9.74 11.45 v 9.50 11.48 8.97 11.35 8.61 11.77 c 8.03 12.45 10.02 14.27 8.43 15.86 c 7.18 17.11 6.21 16.52 4.78 15.96 c 4.38 16.31 3.22 16.91 1.79 15.54 c 0.42 14.11 1.02 12.95 1.37 12.55 c 0.81 11.12 0.22 10.15 1.47 8.89 c 3.06 7.31 4.88 9.30 5.56 8.72 c 5.98 8.36 5.85 7.83 5.88 7.59 c 5.90 7.44 6.14 7.47 y 6.83 8.16 l 8.85 6.13 l 9.96 6.18 l 11.19 4.95 l 11.48 3.76 l 12.46 2.78 l 13.42 2.89 l 14.19 2.12 l 13.81 1.03 l 14.28 0.55 l 16.61 0.62 l 17.30 1.30 l 17.33 2.34 l 9.17 10.50 l 3.61 13.72 m 3.27 13.37 2.76 13.32 2.48 13.61 c 2.20 13.89 2.25 14.40 2.59 14.74 c 2.93 15.08 3.44 15.13 3.72 14.85 c 4.01 14.57 3.96 14.06 3.61 13.72 c h f 0.59 w 4 M 1 j 0 J []0 d  9.17 10.50 m 9.85 11.19 l 9.89 11.43 9.74 11.45 v 9.50 11.48 8.97 11.35 8.61 11.77 c 8.03 12.45 10.02 14.27 8.43 15.86 c 7.18 17.11 6.21 16.52 4.78 15.96 c 4.38 16.31 3.22 16.91 1.79 15.54 c 0.42 14.11 1.02 12.95 1.37 12.55 c 0.81 11.12 0.22 10.15 1.47 8.89 c 3.06 7.31 4.88 9.30 5.56 8.72 c 5.98 8.36 5.85 7.83 5.88 7.59 c 5.90 7.44 6.14 7.47 y 6.83 8.16 l 8.85 6.13 l 9.96 6.18 l 11.19 4.95 l 11.48 3.76 l 12.46 2.78 l 13.42 2.89 l 14.19 2.12 l 13.81 1.03 l 14.28 0.55 l 16.61 0.62 l 17.30 1.30 l 17.33 2.34 l 9.17 10.50 l 3.61 13.72 m 3.27 13.37 2.76 13.32 2.48 13.61 c 2.20 13.89 2.25 14.40 2.59 14.74 c 2.93 15.08 3.44 15.13 3.72 14.85 c 4.01 14.57 3.96 14.06 3.61 13.72 c h S 1 1 0 RG 9.26 9.04 m 8.88 8.66 l 16.55 0.99 l 16.93 1.36 l 9.26 9.04 l h f";
        static String newParagraphIconContent = " 0 i 0.58 w 4 M 0 j 0 J []0 d 6.49 8.83 m 0.58 8.83 l 3.53 14.10 l 6.49 19.37 l 9.44 14.10 l 12.39 8.83 l 6.49 8.83 l h B 1 1 0 RG 0.97 0.12 m 0.97 7.13 l 2.77 7.13 l 4.18 4.56 l 4.58 3.82 4.98 2.95 5.29 2.16 c 5.31 2.16 l 5.22 3.08 5.19 4.03 5.19 5.09 c 5.19 7.13 l 6.60 7.13 l 6.60 0.12 l 4.99 0.12 l 3.54 2.82 l 3.13 3.58 2.68 4.48 2.36 5.30 c 2.32 5.30 l 2.37 4.36 2.39 3.37 2.39 2.23 c 2.39 0.12 l 0.97 0.12 l h f 7.93 7.03 m 8.41 7.12 9.07 7.18 10.01 7.18 c 10.96 7.18 11.64 6.99 12.10 6.61 c 12.53 6.26 12.81 5.68 12.81 5.00 c 12.81 4.30 12.60 3.72 12.20 3.33 c 11.67 2.83 10.89 2.60 9.98 2.60 c 9.78 2.60 9.60 2.61 9.46 2.64 c 9.46 0.12 l 7.93 0.12 l 7.93 7.03 l 9.46 3.85 m 9.59 3.82 9.75 3.81 9.97 3.81 c 10.79 3.81 11.29 4.24 11.29 4.94 c 11.29 5.59 10.87 5.97 10.09 5.97 c 9.78 5.97 9.57 5.95 9.46 5.92 c 9.46 3.85 l h f ";
        static String noteIconContent = " 0 i 0.61 w 4 M 0 j 0 J []0 d  11.28 0.54 m 11.70 0.88 11.65 7.15 y 17.69 6.79 17.53 6.54 v 17.44 6.41 11.07 0.36 11.28 0.54 c h B 10.97 0.41 m 11.48 0.41 11.80 1.25 11.79 2.30 c 11.78 3.98 11.79 5.98 y 14.71 5.98 16.36 6.00 v 17.11 6.00 17.61 6.41 17.62 6.84 c 17.62 8.26 17.62 19.65 y 0.38 19.65 l 0.38 0.40 l 10.97 0.42 l B 0 g 4.36 15.91 m 4.23 15.91 4.12 15.75 4.12 15.55 c 4.12 15.36 4.23 15.20 4.36 15.20 c 13.79 15.20 l 13.92 15.20 14.03 15.36 14.03 15.55 c 14.03 15.75 13.92 15.91 13.79 15.91 c 4.36 15.91 l h f 4.36 12.16 m 4.23 12.16 4.12 12.00 4.12 11.81 c 4.12 11.61 4.23 11.45 4.36 11.45 c 13.79 11.45 l 13.92 11.45 14.03 11.61 14.03 11.81 c 14.03 12.00 13.92 12.16 13.79 12.16 c 4.36 12.16 l h f 4.36 8.41 m 4.23 8.41 4.12 8.25 4.12 8.06 c 4.12 7.86 4.23 7.70 4.36 7.70 c 11.27 7.70 l 11.41 7.70 11.51 7.86 11.51 8.06 c 11.51 8.25 11.41 8.41 11.27 8.41 c 4.36 8.41 l h f ";
        static String paragraphIconContent = " 0 i 0.59 w 4 M 1 j 0 J []0 d  0.52 14.81 m 1.36 19.69 6.83 19.71 10.61 19.43 c 10.61 13.02 10.61 6.73 10.61 0.37 c 10.14 0.37 9.67 0.37 9.01 0.37 c 9.01 6.24 9.01 11.54 9.01 17.78 c 8.32 17.78 7.86 17.78 7.20 17.78 c 7.20 11.92 7.20 6.19 7.20 0.37 c 6.69 0.37 6.25 0.37 5.65 0.37 c 5.65 3.29 5.65 5.79 5.65 8.77 c 2.43 8.63 -0.03 11.59 0.52 14.81 c h B ";
        static String rightArrowIconContent = " 0 i  12.89 13.65 m 9.12 13.65 l 14.45 8.32 l 0.34 8.32 l 0.34 5.65 l 14.45 5.65 l 9.12 0.31 l 12.89 0.31 l 19.56 6.98 l 12.89 13.65 l h f 0 G 0.59 w 4 M 0 j 0 J []0 d  12.89 13.65 m 9.12 13.65 l 14.45 8.32 l 0.34 8.32 l 0.34 5.65 l 14.45 5.65 l 9.12 0.31 l 12.89 0.31 l 19.56 6.98 l 12.89 13.65 l h S ";
        static String rightPointerIconContent = " 0 i  19.17 8.42 m 0.61 16.25 l 3.93 8.42 l 0.61 0.59 l 19.17 8.42 l h f 0 G 0.59 w 4 M 0 j 0 J []0 d  19.17 8.42 m 0.61 16.25 l 3.93 8.42 l 0.61 0.59 l 19.17 8.42 l h S ";
        static String starIconContent = " 0 i 0.59 w 4 M 1 j 0 J []0 d  9.96 18.61 m 12.93 12.60 l 19.56 11.64 l 14.76 6.96 l 15.89 0.36 l 9.96 3.47 l 4.04 0.36 l 5.17 6.96 l 0.37 11.64 l 7.00 12.60 l 9.96 18.61 l h B ";
        static String upArrowIconContent = " 0 i 0.59 w 4 M 1 j 0 J []0 d  0.42 7.29 m 9.38 19.64 l 18.59 7.29 l 12.75 7.84 l 12.75 0.36 l 6.13 0.36 l 6.13 7.84 l 0.42 7.29 l h B ";
        static String upLeftArrowIconContent = " 0 i 0.59 w 4 M 1 j 0 J []0 d 2.93 1.36 m 0.41 16.55 l 15.78 14.20 l 11.25 10.47 l 16.61 5.11 l 11.93 0.43 l 6.57 5.79 l 2.93 1.36 l h B";

        /// <summary>
        /// Builds a Form XObject whose contents are, in order: the opacity command, the outline
        /// colour, the interior colour and the icon. It is called from the public constructor and
        /// from the colour and icon setters. It overwrites /AP each time, so a custom appearance
        /// does not survive a call.
        /// </summary>
        internal override void GenerateAppearance()
        {
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            String opacityCommand = "";

            // Opacity produces a graphics state only in the range 0 to just under 1. At 1, or
            // outside that range, no ExtGState is added and the command stays empty. Example:
            // Opacity 0.5 sets both /CA and /ca to 0.5, which covers stroking and non-stroking
            // alpha, and the stream starts with "/Opacity gs".
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                extGState[PdfNames.Type] = PdfNames.ExtGState;
                extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary opacity = new PdfCosDictionary();
                // The key "/Opacity" must match the name used in opacityCommand, or the gs
                // operator would refer to a resource that does not exist.
                opacity["/Opacity"] = extGState;
                resources[PdfNames.ExtGState] = opacity;
                opacityCommand = "/Opacity gs\r\n";
            }

            stream[PdfNames.Resources] = resources;

            // The BBox uses the same 0 to 20 coordinate space as the icon strings. It is
            // independent of /Rect, which readers map the box onto.
            Double[] b = { 0, 0, 20, 20 };

            stream[PdfNames.BBox] = new PdfCosArray(b);
            stream.InternalStream = new PdfBlockStream();
            // The gs command goes first so the alpha applies to every colour and path written
            // after it.
            ContentStreamWriter.WriteText(stream.InternalStream, opacityCommand);


            // OutlineColor is not checked for null here, because its getter falls back to black.
            // doubleBuffer is reused for each colour, and count says how many of its entries are
            // valid: 1 for gray, 3 for RGB, 4 for CMYK.
            Int32 count = OutlineColor.GetComponents(doubleBuffer, 0);
            ContentStreamWriter.WriteColor(stream.InternalStream, doubleBuffer, 0, count, true);

            // InteriorColor can be null when /C was removed or has an unusual length. In that case
            // no interior colour is written, and the icon paints with whatever colour the stream
            // state already holds.
            if (InteriorColor != null)
            {
                count = InteriorColor.GetComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(stream.InternalStream, doubleBuffer, 0, count, false);
            }

            // The match is exact and case-sensitive. "Comments" shares the Comment icon. Any other
            // name, such as a non-standard one or "Mic", falls to default, and then the stream
            // holds only the opacity and colour operators and draws nothing.
            switch (IconName)
            {
                case "Check":
                    ContentStreamWriter.WriteText(stream.InternalStream, checkIconContent);
                    break;
                case "Circle":
                    ContentStreamWriter.WriteText(stream.InternalStream, circleIconContent);
                    break;
                case "Comment":
                case "Comments":
                    ContentStreamWriter.WriteText(stream.InternalStream, commentIconContent);
                    break;
                case "Cross":
                    ContentStreamWriter.WriteText(stream.InternalStream, crossIconContent);
                    break;
                case "Help":
                    ContentStreamWriter.WriteText(stream.InternalStream, helpIconContent);
                    break;
                case "Insert":
                    ContentStreamWriter.WriteText(stream.InternalStream, insertIconContent);
                    break;
                case "Key":
                    ContentStreamWriter.WriteText(stream.InternalStream, keyIconContent);
                    break;
                case "NewParagraph":
                    ContentStreamWriter.WriteText(stream.InternalStream, newParagraphIconContent);
                    break;
                case "Note":
                    ContentStreamWriter.WriteText(stream.InternalStream, noteIconContent);
                    break;
                case "Paragraph":
                    ContentStreamWriter.WriteText(stream.InternalStream, paragraphIconContent);
                    break;
                case "RightArrow":
                    ContentStreamWriter.WriteText(stream.InternalStream, rightArrowIconContent);
                    break;
                case "RightPointer":
                    ContentStreamWriter.WriteText(stream.InternalStream, rightPointerIconContent);
                    break;
                case "Star":
                    ContentStreamWriter.WriteText(stream.InternalStream, starIconContent);
                    break;
                case "UpArrow":
                    ContentStreamWriter.WriteText(stream.InternalStream, upArrowIconContent);
                    break;
                case "UpLeftArrow":
                    ContentStreamWriter.WriteText(stream.InternalStream, upLeftArrowIconContent);
                    break;
                default:
                    break;
            }

            // Compression must come after all writes because it replaces InternalStream. /Filter
            // is set to match, so readers inflate the data before parsing it.
            stream.InternalStream = StreamFilters.FlateEncode(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;

            // A fresh /AP dictionary holds only /N, so any rollover or down appearance stored
            // earlier is dropped.
            PdfCosDictionary newAppearance = new PdfCosDictionary();
            newAppearance[PdfNames.N] = stream;
            CosAnnotation[PdfNames.AP] = newAppearance;

            // This keeps the object returned by NormalAppearance in step with the stream that was
            // just written into /AP.
            appearance = new PdfAnnotationAppearance(stream);
        }

        #region Public Properties

        /// <summary>Gets or sets the text annotation state.</summary>
        /// <remarks>
        /// <para>
        /// Not supported by all readers. If not set, the text annotation state value is NoState.
        /// </para>
        /// </remarks>
        public PdfTextAnnotationState State
        {
            // /StateModel gives a default first: "Review" yields None and "Marked" yields
            // Unmarked. A recognised /State value then overrides it. Example: /StateModel Marked
            // with no /State reads as Unmarked. Unrecognised or missing values leave NoState.
            get
            {
                PdfTextAnnotationState state = PdfTextAnnotationState.NoState;

                String tmpStateModel = CosAnnotation.GetKeyValueAsString("/StateModel", "");

                if (tmpStateModel == "Review")
                {
                    state = PdfTextAnnotationState.None;
                }
                else if (tmpStateModel == "Marked")
                {
                    state = PdfTextAnnotationState.Unmarked;
                }

                // The texts compared here are the enum names that the setter writes through
                // value.ToString(), so renaming an enum member would break reading back values
                // written by this class.
                String tmpState = CosAnnotation.GetKeyValueAsString("/State", "");

                if (tmpState == "NoState")
                {
                    state = PdfTextAnnotationState.NoState;
                }
                else if (tmpState == "Marked")
                {
                    state = PdfTextAnnotationState.Marked;
                }
                else if (tmpState == "Unmarked")
                {
                    state = PdfTextAnnotationState.Unmarked;
                }
                else if (tmpState == "Accepted")
                {
                    state = PdfTextAnnotationState.Accepted;
                }
                else if (tmpState == "Rejected")
                {
                    state = PdfTextAnnotationState.Rejected;
                }
                else if (tmpState == "Cancelled")
                {
                    state = PdfTextAnnotationState.Cancelled;
                }
                else if (tmpState == "Completed")
                {
                    state = PdfTextAnnotationState.Completed;
                }
                else if (tmpState == "None")
                {
                    state = PdfTextAnnotationState.None;
                }

                return state;
            }

            set
            {
                // Assigning the current value writes nothing. NoState removes both keys. Any other
                // value stores its enum name, plus the model "Marked" for Marked or Unmarked and
                // "Review" otherwise. Example: Accepted gives /State "Accepted" and /StateModel
                // "Review".
                if (value != State)
                {
                    if (value == PdfTextAnnotationState.NoState)
                    {
                        CosAnnotation[PdfNames.State] = null;
                        CosAnnotation[PdfNames.StateModel] = null;
                    }
                    else
                    {
                        CosAnnotation[PdfNames.State] = new PdfCosString(value.ToString());
                        if (value == PdfTextAnnotationState.Marked || value == PdfTextAnnotationState.Unmarked)
                        {
                            CosAnnotation[PdfNames.StateModel] = new PdfCosString("Marked");
                        }
                        else
                        {
                            CosAnnotation[PdfNames.StateModel] = new PdfCosString("Review");
                        }
                    }
                }
            }
        }

        /// <summary>Gets or sets the name of the icon that is used in displaying the text annotation.</summary>
        /// <remarks>
        /// <para>
        /// Following names are defined in the specification: Comment, Key, Note, Help, NewParagraph, Paragraph, Insert, Check, Circle, Cross, RightArrow, RightPointer, Star, UpArrow, UpLeftArrow, Musical, Speaker or Mic, marked as required 
        /// by the PDF Specification.
        /// </para>
        /// </remarks>
        public String IconName
        {
            get
            {
                // A missing /Name defaults to "/", so Substring(1) yields an empty string instead
                // of throwing. DecodeName undoes the EncodeName applied to non-standard names in
                // the setter.
                return PdfSyntaxHelper.DecodeName(CosAnnotation.GetKeyValueAsString("/Name", "/").Substring(1));
            }

            set
            {
                // Both null and the empty string are rejected with ArgumentNullException, because
                // an empty name cannot be written as a valid PDF name.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("Name");
                }

                if (value != IconName)
                {
                    // Standard names are stored unencoded and trigger a new appearance. Other
                    // names are escaped with EncodeName and leave the existing appearance in
                    // place, so the previous icon stays drawn.
                    if (PdfTextAnnotationName.IsStandardName(value))
                    {
                        CosAnnotation[PdfNames.Name] = new PdfCosName("/" + value);
                        GenerateAppearance();
                    }
                    else
                    {
                        CosAnnotation[PdfNames.Name] = new PdfCosName("/" + PdfSyntaxHelper.EncodeName(value));
                    }
                }
            }
        }

        /// <summary>Gets or sets the interior color of the annotation.</summary>
        /// <remarks>
        /// <para>
        /// InteriorColor must be Gray, RGB or CMYK. Set InteriorColor to Null to indicate no interior color.
        /// </para>
        /// </remarks>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor returnValue = null;
                // /C holds the components as numbers from 0 to 1, and their count alone decides
                // the colour class that is returned.
                PdfCosArray componentsArray = CosAnnotation[PdfNames.C] as PdfCosArray;

                if (componentsArray != null)
                {
                    Double[] c = componentsArray.ToDoubleArray();
                    switch (c.Length)
                    {
                        case 1:
                            returnValue = new PdfGrayColor(c[0]);
                            break;
                        case 3:
                            // RGB components are scaled to bytes and rounded. Example: 0.5 gives
                            // 127.5 + .5 = 128.
                            returnValue = new PdfRgbColor((Byte)(255 * c[0] + .5), (Byte)(255 * c[1] + .5), (Byte)(255 * c[2] + .5));
                            break;
                        case 4:
                            returnValue = new PdfCmykColor(c[0], c[1], c[2], c[3]);
                            break;
                        default:
                            break;
                    }
                }

                return returnValue;
            }

            set
            {
                if (value != null)
                {
                    // Only device Gray, RGB and CMYK are accepted, because the getter can rebuild
                    // only those three from a bare component count.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }

                    Double[] c = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(c);
                }
                else
                {
                    // Null removes /C, and the getter then returns null. Both branches go on to
                    // regenerate the appearance, even if the colour did not change.
                    CosAnnotation[PdfNames.C] = null;
                }

                GenerateAppearance();
            }
        }

        /// <summary>Gets or sets the outline color of the annotation.</summary>
        /// <remarks>
        /// <para>
        /// OutlineColor must be Gray, RGB or CMYK.
        /// </para>
        /// </remarks>
        public PdfColor OutlineColor
        {
            get
            {
                // Black is returned when the custom key "/XFPDF:OC" is missing or its array length
                // is not 1, 3 or 4. Because of that, this getter never returns null, which
                // GenerateAppearance relies on.
                PdfColor returnValue = new PdfRgbColor(0, 0, 0);
                PdfCosArray componentsArray = CosAnnotation["/XFPDF:OC"] as PdfCosArray;

                if (componentsArray != null)
                {
                    Double[] c = componentsArray.ToDoubleArray();
                    switch (c.Length)
                    {
                        case 1:
                            returnValue = new PdfGrayColor(c[0]);
                            break;
                        case 3:
                            returnValue = new PdfRgbColor((Byte)(255 * c[0] + .5), (Byte)(255 * c[1] + .5), (Byte)(255 * c[2] + .5));
                            break;
                        case 4:
                            returnValue = new PdfCmykColor(c[0], c[1], c[2], c[3]);
                            break;
                        default:
                            break;
                    }
                }

                return returnValue;
            }

            set
            {
                // Unlike InteriorColor, the outline colour cannot be cleared, so null is rejected
                // rather than removing the key.
                if (value == null)
                {
                    throw new ArgumentNullException("OutlineColor");
                }

                if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException("OutlineColor", "OutlineColor must be Gray, RGB or CMYK.");
                }

                Double[] c = value.Components;
                // The outline colour is kept under this custom key rather than a standard one, and
                // it is read back by the getter above.
                CosAnnotation["/XFPDF:OC"] = new PdfCosArray(c);
                GenerateAppearance();
            }
        }

        /// <summary>Gets or sets a Boolean value indicating whether the text annotation is initially displayed open. </summary>
        public Boolean Open
        {
            get
            {
                // An annotation with no /Open entry reads as closed.
                return CosAnnotation.GetKeyValueAsBool("/Open", false);
            }

            set
            {
                CosAnnotation[PdfNames.Open] = new PdfCosBoolean(value);
            }
        }

        /// <summary>Gets or sets a NormalAppearance of the annotation.</summary>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }

            // Setting a custom appearance marks it as non-standard. Any later call to GenerateAppearance,
            // for example from a colour or icon change, replaces it with a standard appearance
            // again.
            set
            {
                // When a new appearance is set, its content stream becomes /AP /N. The visual
                // rectangle is resized to the appearance's width and height. When the annotation
                // is on a page, that rectangle is converted back into user-space coordinates and
                // written to /Rect, so the stored box matches the custom drawing.
                if (appearance != value)
                {
                    appearance = value;
                    if (appearance != null)
                    {
                        PdfCosDictionary newAppearance = new PdfCosDictionary();
                        newAppearance[PdfNames.N] = appearance.ContentStreamContainer;
                        CosAnnotation[PdfNames.AP] = newAppearance;
                        isStandardAppearance = false;
                        PdfVisualRectangle boundsTable = VisualRectangle;
                        if (boundsTable != null)
                        {
                            boundsTable.Width = appearance.Width;
                            boundsTable.Height = appearance.Height;
                            if (page != null)
                            {
                                PdfStandardRectangle tmpRect = PageHelper.ViewToUserRectangle(boundsTable, page);
                                CosAnnotation[PdfNames.Rect] = tmpRect.Array;
                            }
                        }
                    }
                    else
                    {
                        // Clearing removes /AP completely and leaves the appearance field null
                        // until GenerateAppearance runs again.
                        CosAnnotation[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>Gets or sets the location of the annotation.</summary>
        public PdfPoint Location
        {
            get
            {
                // The location is the top-left corner of the visual rectangle, or null when the
                // annotation has none yet.
                if (VisualRectangle != null)
                {
                    return new PdfPoint(VisualRectangle.Left, VisualRectangle.Top);
                }

                return null;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Location");
                }

                // This writes through base.VisualRectangle because the override below always
                // throws. It also fixes the size at 20 by 20, matching the appearance BBox.
                base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
            }
        }

        /// <summary>Gets or sets the Visual rectangle of the annotation.</summary>
        /// <remarks>VisualRectangle property cannot be set for text annotations. Use the Location property instead.</remarks>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }

            set
            {
                // Text annotations keep a fixed icon size, so moving one is only possible through
                // Location.
                throw new InvalidOperationException("VisualRectangle property cannot be set for text annotations, use the Location property instead.");
            }
        }

        #endregion
    }
}
