namespace MivaFen.Uwp
{
	/// <summary>
	/// An object that can be assigned an object number and written to an output.
	/// </summary>
	internal interface VectorScope
	{
		long Number { get; set; }
		/// <summary>
		/// Every member takes the save context as a plain object, so implementations must cast it
		/// to the type they expect.
		/// </summary>
		bool ProcessObject(object saveContext);
		long AssignObjectNumber(object saveContext, long objectNumber);
        /// <summary>
        /// The NoCheck variants exist next to the checked ones, so callers choose whether the check
        /// runs before numbering or writing.
        /// </summary>
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);
	}
}
