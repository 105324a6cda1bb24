namespace MivaFen.Mono
{
    /// <summary>
    /// This class describes DataMatrix element.
    /// </summary>
    internal class EditorSettings
    {
        /// <summary>
        /// Element characted.
        /// </summary>
        protected char syncObjectHandle;

        /// <summary>
        /// Element ID.
        /// </summary>
        protected int firstNode;

        /// <summary>
        /// Module size array.
        /// </summary>
        protected byte[] nodeInstance;

        /// <summary>
        /// Creates the EditorSettings instance.
        /// </summary>
        internal EditorSettings()
        {
        }

        /// <summary>
        /// Creates the EditorSettings instance.
        /// </summary>
        internal EditorSettings(char character, int id, byte[] modules)
        {
            this.syncObjectHandle = character;
            this.firstNode = id;
            this.nodeInstance = modules;
        }

        /// <summary>
        /// Gets or sets class value.
        /// </summary>
        internal char AddOutline
        {
            get
            {
                return this.syncObjectHandle;
            }
            set
            {
                this.syncObjectHandle = value;
            }
        }

        /// <summary>
        /// Gets or sets ID value.
        /// </summary>
        internal int ListPage
        {
            get
            {
                return this.firstNode;
            }
            set
            {
                this.firstNode = value;
            }
        }

        /// <summary>
        /// Gets or sets module array.
        /// </summary>
        internal byte[] DisconnectFile
        {
            get
            {
                return this.nodeInstance;
            }
            set
            {
                this.nodeInstance = value;
            }
        }

        /// <summary>
        /// Gets element size.
        /// </summary>
        /// <param name="xDimension">X dimension.</param>
        /// <returns>Element width.</returns>
        internal virtual double DeployDatabase(double xDimension)
        {
            // When xDimension is 1, the width is the plain sum of the module widths.
            double retVal = 0;
            double barWidth = 1;

            if (this.nodeInstance != null)
            {
                if (xDimension == 1)
                {
                    for (int i = 0; i < this.nodeInstance.Length; i++)
                    {
                        retVal += this.nodeInstance[i];
                    }
                }
                else
                {
                    for (int i = 0; i < this.nodeInstance.Length; i++)
                    {
                        // Modules wider than 1 are counted as one wide unit scaled by xDimension,
                        // and narrow modules count as 1. The result is a width ratio, not a sum of
                        // module counts.
                        if (this.nodeInstance[i] > 1)
                        {
                            retVal += xDimension * barWidth;
                        }
                        else
                        {
                            retVal += barWidth;
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
