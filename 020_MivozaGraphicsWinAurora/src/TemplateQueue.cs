/*
 * Keeps version strings as constants, in three-part and four-part form.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class TemplateQueue
    {
        private const String nodeCount = "13.2.4";

        internal const String colorHeader = "13.2.4.0";
        internal const String parentPropStore = "13.2.4";
    }


}
