/*
 * Holds a countdown for a render node. Each NavigateMethod call lowers the count atomically, and
 * the call that brings it to zero hands the node to the stored LineHelper. Rebuild reads the count
 * or sets it again.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ActionLayout : PdfRenderNode
    {
        private LineHelper _renderer;
        private int _num;

        #region constructor
        internal ActionLayout(PdfRenderCommand type, LineHelper renderer, int num) : base(type)
        {
            _renderer = renderer;
            _num = num;
        }
        #endregion

        internal int Rebuild
        {
            get
            {
                return _num;
            }
            set
            {
                _num = value;
            }
        }

        internal void NavigateMethod()
        {
            // Interlocked keeps concurrent callers from losing a decrement, so exactly one caller
            // sees zero. For example, with a count of 2 the second call triggers the hand-off.
            if (System.Threading.Interlocked.Decrement(ref _num) == 0)
                _renderer.NavigateMethod(this);
        }

    }
}
