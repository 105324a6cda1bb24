/*
 * A list of PageStack entries that adds no members or behaviour of its own.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf;

    internal class ClientInfo: List<PageStack> {
        internal ClientInfo(): base() {}
    }
