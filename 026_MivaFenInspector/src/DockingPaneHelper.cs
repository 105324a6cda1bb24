using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Every insert and delete allocates a new array and copies the whole content, so each costs
	/// time in proportion to the buffer length.
	/// </summary>
	internal sealed class DockingPaneHelper:MemoryInfo
	{
		private byte[] buffer;

		#region ctor

		/// <summary>
		/// Creates an instance of <see cref="DockingPaneHelper"/> class containing a
		/// single byte.
		/// </summary>
		public DockingPaneHelper(byte value)
		{
			buffer = new byte[PaneScopeAspectDesigner.HideSolution(1912)];
			buffer[PaneScopeAspectDesigner.HideSolution(1916)] = value;
		}

		/// <summary>
		/// Creates an instance of <see cref="DockingPaneHelper"/> class
		/// with initial buffer data.
		/// </summary>
		public DockingPaneHelper(byte[] data)
		{
			if (data == null)
			{
				throw(new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(1364)));
			}
			// Cloned so later changes to the caller's array do not reach this buffer.
			this.buffer = (byte[])data.Clone();
		}

		#endregion

		#region public override long SplitBookmark

		/// <summary>
		/// Returns the amount of byte stored in the buffer.
		/// </summary>
		public override long SplitBookmark 
		{
			get { return buffer.Length; }
		}

		#endregion

		#region public byte[] DeployProject

		/// <summary>
		/// The byte buffer.
		/// </summary>
		public byte[] DeployProject
		{
			// Returns the live array, not a copy. Writes to it change this instance, and the
			// reference goes stale after any insert or delete, since both replace the array.
			get{return buffer;}
		}

		#endregion

		#region public void InsertBookmark(byte value)

		/// <summary>
		/// Adds a byte to the end of the buffer.
		/// </summary>
		public void InsertBookmark(byte value)
		{
			byte[] temp = new byte[buffer.Length + PaneScopeAspectDesigner.HideSolution(1860)];
			buffer.CopyTo(temp, PaneScopeAspectDesigner.HideSolution(1864));
			temp[temp.Length - PaneScopeAspectDesigner.HideSolution(1868)] = value;

			buffer = temp;
		}
		#endregion

		#region public void BuildFile(byte value)

		/// <summary>
		/// Adds a byte to the beginning of the buffer.
		/// </summary>
		public void BuildFile(byte value)
		{
			byte[] temp = new byte[buffer.Length + PaneScopeAspectDesigner.HideSolution(1872)];
			temp[PaneScopeAspectDesigner.HideSolution(1876)] = value;
			buffer.CopyTo(temp, PaneScopeAspectDesigner.HideSolution(1880));

			buffer = temp;
		}
		#endregion

		#region public void GenerateForm(long offset, byte[] data)

		/// <summary>
		/// Inserts a buffer into itself at the specified off-set.
		/// <param name="offset">The location in this instance at which the inserted data begins.</param>
		/// <param name="data">A byte array that contains the content to add.</param>
		/// </summary>
		public void GenerateForm(long offset, byte[] data)
		{
			// offset must lie in 0..length, and data must not be null, because data.Length is read
			// first. Example: ABC, offset 1, data XY gives AXYBC.
			byte[] temp = new byte[buffer.Length + data.Length];

			if (offset > PaneScopeAspectDesigner.HideSolution(1884))
			{
				Array.Copy(buffer, PaneScopeAspectDesigner.HideSolution(1888), temp, PaneScopeAspectDesigner.HideSolution(1892), offset);
			}

			Array.Copy(data, PaneScopeAspectDesigner.HideSolution(1896), temp, offset, data.Length);

			if ((offset) < buffer.Length)
			{
				Array.Copy(buffer, offset, temp, offset + data.Length, buffer.Length - offset);
			}

			buffer = temp;
		}

		#endregion

		#region public override void Join(long offset, long count)

		/// <summary>
		/// Deletes a set number of bytes from the buffer.<br/>
		/// </summary>
		public override void Join(long offset, long count)
		{
			// Keeps the bytes before offset and after offset + count; offset + count must not
			// exceed the length. Example: ABCDE, offset 1, count 2 gives ADE.
			byte[] temp = new byte[buffer.Length - count];
			if (offset > PaneScopeAspectDesigner.HideSolution(1900)) Array.Copy(buffer, PaneScopeAspectDesigner.HideSolution(1904), temp, PaneScopeAspectDesigner.HideSolution(1908), offset);
			if (offset + count < buffer.Length) Array.Copy(buffer, offset + count, temp, offset, temp.Length - offset);

			buffer = temp;
		}

		#endregion
	}
}
