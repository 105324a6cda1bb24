/*
 * Defines the base set of masked blend operations: one pair per destination layout, taking either
 * a source pixel array or one packed color. Subclasses override the pairs they support, and a call
 * that reaches an unoverridden base version throws NotSupportedException.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Carries no state. Its virtual methods are the dispatch point, so code holding a
    /// TemplateScope reference runs whichever override the actual object provides.
    /// </summary>
    class TemplateScope
    {
        public TemplateScope()
        {
        }

        virtual internal void SplitReference(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();

        }
        virtual internal void SplitReference(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }


        virtual internal void SplitReference(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();

        }
        virtual internal void SplitReference(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        virtual internal void DeployAspect(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        virtual internal void DeployAspect(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        virtual internal void SplitDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException(); 
        }

        virtual internal void SplitDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();

        }

        virtual internal void IncreaseXmlFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other base methods, this color overload for three-byte destinations has an
        /// empty body, so an unoverridden call returns silently and leaves destination untouched.
        /// </summary>
        virtual internal void IncreaseXmlFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {

        }
    }
}
