/*
 * Resolves per-code values from range tables and remaps codes through optional services. Range
 * tables are flat int arrays of fixed-width records, where the first two entries of each record
 * bound an inclusive code range. CloneDeployment binary-searches such a table and copies either
 * the matching record or a fallback record into the caller's buffer. AllocateResource reads 3-wide
 * records from ReplaceServer, and ChangeToolbox reads 5-wide records from PublishMenu, falling
 * back to half of the 3-wide value. SaveXmlFile remaps a code only when OrderConnection carries a
 * DiskFactory.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal sealed class ServerConverter
	{
//----------------------------------------------------------------------------------------
		#region ' constructors

		internal ServerConverter()
		{
			// These are the fallback records: their lengths, 3 and 5, set the record width
			// CloneDeployment uses, and both cover codes 0 to 65535.
			_uEMtxScale = new int[3] { 0, ushort.MaxValue, 1000 };
			_mtxXFormMtxScale = new int[5] { 0, ushort.MaxValue, -1000, 500, 880 };
			_uInitpageMtxScale = new ushort[0];
			_bGlyphOnly = true;
		}

		private int _dW_MT;
		internal int ResolveSelection
		{
			get
			{
				return _dW_MT;
			}
			set
			{
				_dW_MT = value;
			}
		}
		private double _dDisconnectIcon;
		internal double DisconnectIcon
		{
			get
			{
				return _dDisconnectIcon;
			}
			set
			{
				_dDisconnectIcon = value;
			}
		}

		private double _dListMethod;
		internal double ListMethod
		{
			get
			{
				return _dListMethod;
			}
			set
			{
				_dListMethod = value;
			}
		}

		private double _dAttachForm;
		internal double AttachForm
		{
			get
			{
				return _dAttachForm;
			}
			set
			{
				_dAttachForm = value;
			}
		}

		private double _dSaveSolution;
		internal double SaveSolution
		{
			get
			{
				return _dSaveSolution;
			}
			set
			{
				_dSaveSolution = value;
			}
		}

		private double _dInsertTemplate;
		internal double InsertTemplate
		{
			get
			{
				return _dInsertTemplate;
			}
			set
			{
				_dInsertTemplate = value;
			}
		}

		private double _dAttachSolution;
		internal double AttachSolution
		{
			get
			{
				return _dAttachSolution;
			}
			set
			{
				_dAttachSolution = value;
			}
		}

		private ContextLoader _oOD_FO;
		internal ContextLoader OrderConnection
		{
			get
			{
				return _oOD_FO;
			}
			set
			{
				_oOD_FO = value;
			}
		}
		private bool _addin;
		internal bool ChangeAddin
		{
			get
			{
				return _addin;
			}
			set
			{
				_addin = value;
			}
		}
		private bool _bGlyphOnly;
		internal bool BatchBuildAction
		{
			get
			{
				return _bGlyphOnly;
			}
			set
			{
				_bGlyphOnly = value;
			}
		}
		private BuilderService _oQ_BO;
		internal BuilderService DeleteDeployment
		{
			get
			{
				return _oQ_BO;
			}
			set
			{
				_oQ_BO = value;
			}
		}
		private BuilderService _oCR;
		internal BuilderService LoadImage
		{
			get
			{
				return _oCR;
			}
			set
			{
				_oCR = value;
			}
		}
		private BuilderService _oI_CO;
		internal BuilderService OpenPackage
		{
			get
			{
				return _oI_CO;
			}
			set
			{
				_oI_CO = value;
			}
		}
		private ushort[] _uSingleCR;
		internal ushort[] IncreaseReference
		{
			get
			{
				return _uSingleCR;
			}
			set
			{
				_uSingleCR = value;
			}
		}
		private ushort[] _uInitpageMtxScale;
		internal ushort[] UpdateAddin
		{
			get
			{
				return _uInitpageMtxScale;
			}
			set
			{
				_uInitpageMtxScale = value;
			}
		}
		private int[] _uEMtxScale;
		internal int[] QuoteAssembly
		{
			get
			{
				return _uEMtxScale;
			}
			set
			{
				_uEMtxScale = value;
			}
		}
		private int[] _aRange;
		internal int[] ReplaceServer
		{
			get
			{
				return _aRange;
			}
			set
			{
				_aRange = value;
			}
		}
		private int[] _mtxXFormMtxScale;
		internal int[] ListActivity
		{
			get
			{
				return _mtxXFormMtxScale;
			}
			set
			{
				_mtxXFormMtxScale = value;
			}
		}
		private int[] _mtxBaseMtxScale;
		internal int[] PublishMenu
		{
			get
			{
				return _mtxBaseMtxScale;
			}
			set
			{
				_mtxBaseMtxScale = value;
			}
		}

		internal bool AllocateResource(int dW_MT, double[] dDisconnectIcon)
		{
			return CloneDeployment(dW_MT, dDisconnectIcon, _aRange, _uEMtxScale);
		}

		internal void ChangeToolbox(int dW_MT, double[] dDisconnectIcon)
		{
			// The output buffer needs at least five entries. On a miss the 5-wide fallback has
			// already been copied, so only entry 3 is replaced: if the ReplaceServer record for
			// the code holds 600, the result is {0, 65535, -1000, 300, 880}, and if that lookup
			// also misses, 1000 / 2 gives 500.
			if (!CloneDeployment(dW_MT, dDisconnectIcon, _mtxBaseMtxScale, _mtxXFormMtxScale))
			{
				double[] tmpE = new double[3];
				bool tmpZ = CloneDeployment(dW_MT, tmpE, _aRange, _uEMtxScale);
				dDisconnectIcon[3] = tmpE[2] / 2;
			}
		}

		/// <summary>
		/// Records must be sorted by range and must not overlap for the binary search to find them.
		/// Take width 3 and table {10,20,500, 30,40,600}: code 35 tests record 0, lies above 20,
		/// then matches record 1, which copies {30,40,600} and returns true. Code 25 ends up
		/// between the records, so it gets the fallback and returns false.
		/// </summary>
		internal bool CloneDeployment(int dW_MT, double[] dDisconnectIcon, int[] dListMethod, int[] dAttachForm)
		{
			int tmpI = dAttachForm.Length;
			bool tmpADA = false;
			if (dListMethod == null)
			{
				System.Array.Copy(dAttachForm, dDisconnectIcon, tmpI);
			}
			else
			{
				// Integer division gives the record count, so a trailing partial record is never
				// searched.
				int tmpIC = 0, tmpB = dListMethod.Length / tmpI - 1;
				while (tmpIC <= tmpB)
				{
					int tmpPR = (tmpIC + tmpB) >> 1;
					if (dW_MT < dListMethod[tmpI * tmpPR])
					{
						tmpB = tmpPR - 1;
					}
					else
						if (dW_MT > dListMethod[tmpI * tmpPR + 1])
						{
							tmpIC = tmpPR + 1;
						}
						else
						{
							System.Array.Copy(dListMethod, tmpI * tmpPR, dDisconnectIcon, 0, tmpI);
							tmpADA = true; break;
						}
				}
				if (!tmpADA)
				{
					System.Array.Copy(dAttachForm, dDisconnectIcon, tmpI);
				}
			}
			return tmpADA;
		}

		internal int SaveXmlFile(int dW_MT)
		{
			// OrderConnection must be set, and when it carries no DiskFactory the code comes back
			// unchanged.
			if (_oOD_FO.ConnectToolbox != null)
			{
				if (_oI_CO != null)
				{
					dW_MT = _oI_CO.PrintToolbar(dW_MT);
					dW_MT = _oOD_FO.ConnectToolbox.PublishNetwork(dW_MT);
				}
				// The IncreaseReference lookup applies whether or not OpenPackage was set, and
				// codes outside the table's range pass through as they are.
				if (_uSingleCR != null && dW_MT < _uSingleCR.Length && dW_MT >= 0)
				{
					return (int)_uSingleCR[dW_MT];
				}
				return dW_MT;
			}
			return dW_MT;
		}

		#endregion
	}
}
