/*
 * Base for lookup entries. GenerateDevice reads a type number, a flag word and a count-prefixed
 * array of ushort offsets, plus one more ushort only when the firstId flag bit is set. Subclasses
 * such as RegistryList call GenerateDevice first and then follow the offsets themselves.
 * FormatXmlFile and CleanNetwork throw NotSupportedException here, so they may only be called on
 * subclasses that override them.
 */
using System;

namespace MivaFen.Wpf
{
	internal class GroupStack : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		protected ushort nextCancel;

		protected AssemblyResolver variableDisposed;

		protected ushort optionsInitialized;

		protected ushort[] currentQuery;

		protected ushort syncObjectAvailable;

		internal GroupStack()
		{
		}

		internal ushort ReduceReference
		{
			get
			{
				return this.nextCancel;
			}
			set
			{
				this.nextCancel = value;
			}
		}

		internal AssemblyResolver DeployIcon
		{
			get
			{
				return this.variableDisposed;
			}
			set
			{
				this.variableDisposed = value;
			}
		}

		internal ushort CloneFunction
		{
			get
			{
				return this.optionsInitialized;
			}
			set
			{
				this.optionsInitialized = value;
			}
		}

		internal ushort[] JoinConnection
		{
			get
			{
				return this.currentQuery;
			}
			set
			{
				this.currentQuery = value;
			}
		}

		internal ushort RemoveMenuItem
		{
			get
			{
				return this.syncObjectAvailable;
			}
			set
			{
				this.syncObjectAvailable = value;
			}
		}

		internal static void GenerateDevice(GroupStack valuesEnabled, System.IO.Stream optionsCollection)
		{
			valuesEnabled.nextCancel = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(optionsCollection, ref valuesEnabled.isValid);
			// The raw ushort is cast straight to AssemblyResolver, so bits the enum does not name
			// are kept as read.
			valuesEnabled.variableDisposed = (AssemblyResolver)MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(optionsCollection, ref valuesEnabled.isValid);
			valuesEnabled.optionsInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(optionsCollection, ref valuesEnabled.isValid);
			valuesEnabled.currentQuery = new ushort[valuesEnabled.optionsInitialized];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(optionsCollection, valuesEnabled.currentQuery, ref valuesEnabled.isValid);
			// Read order matters: the extra field follows the offset array and is present only
			// when this bit is set. Otherwise the following bytes are left unread.
			if ((valuesEnabled.DeployIcon & AssemblyResolver.firstId) == AssemblyResolver.firstId)
			{
				valuesEnabled.syncObjectAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(optionsCollection, ref valuesEnabled.isValid);
			}
		}

		internal virtual bool FormatXmlFile()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Packs the flag word into the low 16 bits and, when the firstId bit is set, the extra
		/// value into the high 16 bits. For example, flags 0x0011 that include that bit, with an
		/// extra value of 2, give 0x00020011.
		/// </summary>
		internal int PublishWindow()
		{
			int num = (int)this.variableDisposed;
			if ((this.variableDisposed & AssemblyResolver.firstId) == AssemblyResolver.firstId)
			{
				num = (int)this.syncObjectAvailable << 16 | num;
			}
			return num;
		}

		internal virtual bool CleanNetwork(int valuesEnabled)
		{
			throw new System.NotSupportedException();
		}
	}
}
