/*
 * Holds one cross-reference entry: a byte offset, a generation number, a type character and an
 * optionally attached object.
 */
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Core
{
	public class PdfXrefEntry
	{
		private long offset;
		private int generation;
		private char type;
		private PdfCosObject referencedObject;
		
		public PdfXrefEntry(long offset, int generation, char type)
		{
			this.offset = offset;
			this.generation = generation;
			this.type = type;
		}
		
		/// <summary>
		/// Copies all four values; afterwards only ReferencedObject can change.
		/// </summary>
		public PdfXrefEntry(PdfXrefEntry source)
		{
			this.offset = source.offset;
			this.generation = source.generation;
			this.type = source.type;
			this.referencedObject = source.ReferencedObject;
		}
		
		public long Offset
		{
			get
			{
				return this.offset;
			}
		}
		
		public int Generation
		{
			get
			{
				return this.generation;
			}
		}
		
		public char Type
		{
			get
			{
				return this.type;
			}
		}
		
		public PdfCosObject ReferencedObject
		{
			get
			{
				return this.referencedObject;
			}
			set
			{
				this.referencedObject = value;
			}
		}
	}
}
