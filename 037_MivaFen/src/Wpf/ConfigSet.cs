/*
 * Builds and reads a rendition dictionary in which N holds a name, C holds an attached
 * TreeNodeHelper's dictionary, and a nested P/BE dictionary holds a boolean under C and a numeric
 * setting under D. The nested setters first compare against their getters and create P and BE only
 * when a change is written. Reading never adds entries.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class ConfigSet
	{
		PdfCosDictionaryContainer _header;
		TreeNodeHelper _treeNode;

		internal ConfigSet()
			: this(new PdfCosDictionaryContainer())
		{
			_header[PdfNames.Type] = PdfNames.Rendition;
			_header[PdfNames.S] = PdfNames.MR;

			this.TreeNode = new TreeNodeHelper();
			// ShouldFloat already reads false when P/BE/C is missing, so this assignment writes
			// nothing.
			this.ShouldFloat = false;
		}

		internal ConfigSet(PdfCosDictionaryContainer header)
		{
			_header = header;
		}

		internal PdfCosDictionaryContainer Header
		{
			get
			{
				return _header;
			}
		}

		internal String Name
		{
			get
			{
				return _header.GetContextAsString(PdfNames.N, String.Empty);
			}
			set
			{
				// Null removes N by assigning null, while any other string, even an empty one, is
				// stored.
				if (value != null)
				{
					_header[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					_header[PdfNames.N] = null;
				}
			}
		}

		internal TreeNodeHelper TreeNode
		{
			get
			{
				return _treeNode;
			}
			set
			{
				_treeNode = value;

				// Replacing or clearing the node also replaces or removes the C entry.
				if (_treeNode != null)
				{
					_header[PdfNames.C] = _treeNode.Header;
				}
				else
				{
					_header[PdfNames.C] = null;
				}
			}
		}

		internal Boolean ShouldFloat
		{
			get
			{
				Boolean value = false;

				PdfCosDictionary p = _header[PdfNames.P] as PdfCosDictionary;

				if (p != null)
				{
					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;

					if (be != null)
					{
						value = be.GetContextAsBoolean(PdfNames.C, false);
					}
				}

				return value;
			}
			set
			{
				if (value != this.ShouldFloat)
				{
					PdfCosDictionary p = _header[PdfNames.P] as PdfCosDictionary;
					if (p == null)
					{
						p = new PdfCosDictionary();
						_header[PdfNames.P] = p;
					}

					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;
					if (be == null)
					{
						be = new PdfCosDictionary();
						p[PdfNames.BE] = be;
					}

					be[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		internal Double Closing
		{
			get
			{
				// A value of -1 means no setting; it is returned when P, BE, D, a recognised S
				// value or T/V is absent.
				Double value = -1;

				PdfCosDictionary p = _header[PdfNames.P] as PdfCosDictionary;

				if (p != null)
				{
					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;

					if (be != null)
					{
						PdfCosDictionary d = be[PdfNames.D] as PdfCosDictionary;

						if (d != null)
						{
							String s = d.GetContextAsString(PdfNames.S, String.Empty);

							// One S value reads the number from T/V with a default of -1, another
							// reads as 0, and any other S keeps -1.
							if (s == Constants.ClipElementName)
							{
								PdfCosDictionary t = d[PdfNames.T] as PdfCosDictionary;

								if (t != null)
								{
									value = t.GetContextAsNumber(PdfNames.V, -1);
								}
							}
							else if (s == Constants.TrackElementName)
							{
								value = 0;
							}
						}
					}
				}

				return value;
			}
			set
			{
				// -1 is the only negative accepted, because it stands for no setting.
				if ((value < 0) && (value != -1))
				{
					throw new ArgumentOutOfRangeException("value", "Value can not assume negative value.");
				}

				if (value != this.Closing)
				{
					PdfCosDictionary p = _header[PdfNames.P] as PdfCosDictionary;
					if (p == null)
					{
						p = new PdfCosDictionary();
						_header[PdfNames.P] = p;
					}

					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;
					if (be == null)
					{
						be = new PdfCosDictionary();
						p[PdfNames.BE] = be;
					}

					PdfCosDictionary d = be[PdfNames.D] as PdfCosDictionary;
					// D is created only for a real value. For -1, an existing D is left out of
					// this write and the Constants.EventTypeName key is removed from BE. For -1
					// with no D, nothing more is written.
					if (d == null)
					{
						if (value != -1)
						{
							d = new PdfCosDictionary();
							be[PdfNames.D] = d;
						}
					}
					else
					{
						if (value == -1)
						{
							d = null;
							be.Remove(Constants.EventTypeName);
						}
					}

					if (d != null)
					{
						// A value of 0 stores S as F and clears T. Any other value stores S as T
						// and puts the number under T/V, so 2.5 on a fresh set yields D with S T
						// and a T dictionary holding S S and V 2.5.
						if (value == 0)
						{
							d[PdfNames.S] = PdfNames.F;
							d[PdfNames.T] = null;
						}
						else
						{
							d[PdfNames.S] = PdfNames.T;
							PdfCosDictionary t = d[PdfNames.T] as PdfCosDictionary;
							if (t == null)
							{
								t = new PdfCosDictionary();
								t[PdfNames.S] = PdfNames.S;
								d[PdfNames.T] = t;
							}
							t[PdfNames.V] = new PdfCosNumber(value);
						}
					}
				}
			}
		}
	}
}
