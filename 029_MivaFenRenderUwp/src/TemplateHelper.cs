/*
 * Holds a string, an EmulatorFactory and a PdfBlendMode. One constructor starts with the Normal
 * blend mode, and the other builds a new instance from an existing one.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    class TemplateHelper
    {

        internal String keywordsToken;
        internal EmulatorFactory idInitialized;
        internal PdfBlendMode pathAvailable;


        /// <summary>
        /// Only the blend mode is set here; the string and EmulatorFactory fields stay null.
        /// </summary>
        internal TemplateHelper()
        {
            pathAvailable = PdfBlendMode.Normal;
        }



        internal TemplateHelper(TemplateHelper keywordsToken)
        {
            // A new EmulatorFactory is built from the other instance's one, and the blend mode is
            // copied. The string field is not assigned, so it stays null.
            idInitialized = new EmulatorFactory(keywordsToken.idInitialized);
            pathAvailable = keywordsToken.pathAvailable;
        }
    }
}
