/*
 * Stores three unsigned 16-bit values given to the constructor; each stays writable afterwards
 * through its own property.
 */
namespace MivaFen.Render.Win
{
	class ActionTable
	{
		ushort firstName;
		ushort querySet;
		ushort addressDisposed;

		/// <summary>
		/// Argument order fixes the mapping: first to DetachPackage, second to ViewTemplate, third
		/// to ProcessWindow.
		/// </summary>
		internal ActionTable(ushort firstName, ushort querySet, ushort addressDisposed)
		{
			this.firstName = firstName;
			this.querySet = querySet;
			this.addressDisposed = addressDisposed;
		}

		internal ushort DetachPackage
		{
			get { return this.firstName; }
			set { this.firstName = value; }
		}

		internal ushort ViewTemplate
		{
			get { return this.querySet; }
			set { this.querySet = value; }
		}

		internal ushort ProcessWindow
		{
			get { return this.addressDisposed; }
			set { this.addressDisposed = value; }
		}
	}
}
