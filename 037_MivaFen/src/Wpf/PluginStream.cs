/*
 * One parsed ASN.1 element: its tag, the full encoded bytes, where the content starts in them, and
 * a list of child elements that AspectLoader fills.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class PluginStream
    {
        int length;
        int tag;
        int contentOffset;
        byte[] encoded;
        List<PluginStream> children;

        /// <summary>
        /// The first argument is stored as the tag and the second as the content length, matching
        /// how AspectLoader passes them.
        /// </summary>
        internal PluginStream(int length, int tag, int contentOffset, byte[] encoded)
        {
            this.tag = length;
            this.length = tag;
            this.contentOffset = contentOffset;            
            this.encoded = encoded;
            children = new List<PluginStream>();
        }
                
        internal int ConnectPath
        {
            get
            {
                return tag;
            }
        }

        internal byte[] SelectActivator
        {
            get
            {
                return encoded;
            }
        }

        internal byte[] CheckBuilder
        {
            get
            {
                // A new array is copied on each read, so callers can change it without affecting
                // the stored encoding.
                byte[] content = new byte[length];
                Array.Copy(encoded, contentOffset, content, 0, length);
                return content;
            }
        }

        internal List<PluginStream> CloseConnection
        {
            get
            {
                return children;
            }
        }
    }
}
