namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents outline line size.
    /// </summary>
    internal class LineOptions
    {
        private ushort userDataCollection;
        /// <summary>
        /// The full size adds this to the main size and casts back to ushort, so a sum over 65535
        /// wraps. For example, 40000 + 30000 gives 4464.
        /// </summary>
        private ushort urlDisposed;
        private SolutionSettings valuesAvailable;
        private ushort captionSet;

        /// <summary>
        /// Creates a new instance of this type.
        /// </summary>
        internal LineOptions()
        {
        }

        /// <summary>
        /// Creates a new instance of this type.
        /// </summary>
        internal LineOptions(ushort userDataCollection, ushort urlDisposed, SolutionSettings valuesAvailable, ushort captionSet)
        {
            this.userDataCollection = userDataCollection;
            this.urlDisposed = urlDisposed;
            this.valuesAvailable = valuesAvailable;
            this.captionSet = captionSet;
        }

        /// <summary>
        /// Gets or sets main line size. Specifies a size for a single line or a size for a first line of a double line.
        /// </summary>
        internal ushort UnregisterDirectory { get { return userDataCollection; } set { userDataCollection = value; } }

        /// <summary>
        /// Gets or sets second line size. Used only for double lines to specify a size for a second line.
        /// </summary>
        internal ushort TogglePage { get { return urlDisposed; } set { urlDisposed = value; } }

        /// <summary>
        /// Gets full size of a single or double line.
        /// </summary>
        internal ushort JoinSelection { get { return (ushort)(userDataCollection + urlDisposed); } }

        /// <summary>
        /// Gets or sets line edit method.
        /// </summary>
        internal SolutionSettings EditMethod { get { return valuesAvailable; } set { valuesAvailable = value; } }

        /// <summary>
        /// Gets or sets a gap between double lines.
        /// </summary>
        internal ushort ConnectGroup { get { return captionSet; } set { captionSet = value; } }

        /// <summary>
        /// Orders two instances by main line size only. The second line size, edit method and gap
        /// are ignored. A null argument throws when its size is read.
        /// </summary>
        internal static int DisposeDrive(LineOptions userDataCollection, LineOptions urlDisposed)
        {
            // Both ushort values widen to int before subtracting, so the result cannot wrap. For
            // example, 3 - 10 gives -7.
            return userDataCollection.UnregisterDirectory - urlDisposed.UnregisterDirectory;
        }
    }
}
