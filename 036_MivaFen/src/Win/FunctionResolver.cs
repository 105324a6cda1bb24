/*
 * Runs a ProcessToken over a font and buffer when the host's scope allows it. CloseView casts the
 * host's DeleteDeployment to EditorScope, returns false unless RemoveFunction is set, takes the
 * scope's token or creates one, and runs PrintOutline.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class FunctionResolver : MemoryQueue
    {
        public FunctionResolver() : base()
        {
        }

        /// <summary>
        /// False when the scope disallows it or no token can be had; the explicit cast throws if
        /// DeleteDeployment is another type.
        /// </summary>
        public bool CloseView(DatabaseHelper host, OtfFont font, DomainType buffer)
        {
            EditorScope scope = (EditorScope) host.DeleteDeployment;
            if (!scope.RemoveFunction)
            {
                return false;
            }
            bool retry = true;
            ProcessToken token = null;
            while (retry)
            {
                retry = false;
                token = scope.FindFunction;
                if (token == null)
                {
                    // A token made here serves only this call; it is not stored in the scope.
                    token = ProcessToken.DisconnectControl(host, font);
                    if (token == null)
                    {
                        return false;
                    }
                }
            }
            token.PrintOutline(font, buffer);
            return true;
        }
    }

    internal class EditorScope
    {
        /// <summary>
        /// Starts with an eight-slot int array and no token.
        /// </summary>
        internal EditorScope()
        {
            this.extractOutline = new int[8];
            this.findFunction = null;
        }

        internal bool GeneratePane
        {
            get
            {
                return this.generatePane;
            }
            set
            {
                this.generatePane = value;
            }
        }

        internal bool RemoveFunction
        {
            get
            {
                return this.removeFunction;
            }
            set
            {
                this.removeFunction = value;
            }
        }

        internal ProcessToken FindFunction
        {
            get
            {
                return this.findFunction;
            }
        }

        /// <summary>
        /// Returns the array itself, so callers changing its elements change the scope.
        /// </summary>
        internal int[] ExtractOutline
        {
            get
            {
                return this.extractOutline;
            }
        }

        private bool generatePane;

        private bool removeFunction;

        private ProcessToken findFunction;

        private int[] extractOutline;
    }
}
