/*
 * Mutable record of an identifier, four integer values, a short and a byte, each exposed through a
 * get/set property. The record can be reset and formatted as text.
 */
namespace MivaFen.Mono
{
	using System;
	internal class DialogQueue
	{
		private int identifier = 0;

		private int valueA = 0;

		private int valueB = 0;

		private int valueC = 0;

		private int valueD = 0;

		private short shortValue = 0;

		private byte byteValue = 0;

		public DialogQueue()
		{

		}

		internal int DisconnectFile
		{
			get
			{
				return this.identifier;
			}
			set
			{
				this.identifier = value;
			}
		}

		internal int DisposeMethod
		{
			get
			{
				return this.valueA;
			}
			set
			{
				this.valueA = value;
			}
		}

		internal int SelectTreeNode
		{
			get
			{
				return this.valueB;
			}
			set
			{
				this.valueB = value;
			}
		}

		internal int UncheckNode
		{
			get
			{
				return this.valueC;
			}
			set
			{
				this.valueC = value;
			}
		}

		internal int DeleteNode
		{
			get
			{
				return this.valueD;
			}
			set
			{
				this.valueD = value;
			}
		}

		internal short CloneTextFile
		{
			get
			{
				return this.shortValue;
			}
			set
			{
				this.shortValue = value;
			}
		}

		internal byte ReplaceGroup
		{
			get
			{
				return this.byteValue;
			}
			set
			{
				this.byteValue = value;
			}
		}

		/// <summary>
		/// Clears every value except the identifier, which survives a reset.
		/// </summary>
		internal void ResolveActivity()
		{
			this.valueA = 0;
			this.valueB = 0;
			this.valueC = 0;
			this.valueD = 0;
			this.shortValue = 0;
			this.byteValue = 0;
		}

		public override string ToString()
		{
			// Arguments go to the format string in the order valueC, valueD, valueA, valueB, not
			// in declaration order.
			return String.Format(ClientSettings.CloneDirectory(81724), this.valueC, this.valueD, this.valueA, this.valueB);
		}
	}
}
