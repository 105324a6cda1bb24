/*
 * Decodes a small box read from generatorInitialized at urlPosition into InsertAssistant,
 * CheckDomain and CloseView. DialogHelper's constructor runs first; then length is stored in
 * boxLength before CopyProcess, which needs it. The first byte picks the form: 1 maps a value read
 * at offset 3 to a StreamManager member, and 2 treats that value as a length and copies that many
 * bytes.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
	sealed class MenuManager : DialogHelper
	{
		/// <summary>
		/// Set only by CopyProcess; it keeps its default when the first byte is neither 1 nor 2.
		/// </summary>
		SolutionConverter referenceType;							 // type of content reference
		StreamManager fitType;                              // type of reference
		internal SolutionConverter InsertAssistant { get { return this.referenceType; } private set { this.referenceType = value; } }
		internal StreamManager CheckDomain { get { return this.fitType; } private set { this.fitType = value; } }
		internal byte[] CloseView { get { return this.referenceData; } private set { this.referenceData = value; } }
		/// <summary>
		/// Stays null unless the first byte is 2 and the length passes the range check.
		/// </summary>
		byte[] referenceData;
		/// <summary>
		/// Upper bound for the length accepted in the second form.
		/// </summary>
		int boxLength;

		// Methods
		
		static MenuManager () { DialogHelper.idAvailable = 0x636F6C72; /* 'colr' */ }
		/// <summary>
		/// Initializes a new instance of the MenuManager class.
		/// </summary>
		/// <param name="container">content container.</param>
		/// <param name="length">length.</param>
		internal MenuManager (DeploymentCollection container, int length) : base(container, length) { this.boxLength = length; CopyProcess(); }

		/// <summary>
		/// Reads 11 bytes from urlPosition into a 256-byte buffer; only the first byte and the
		/// value at offset 3 are used.
		/// </summary>
		void CopyProcess ()
		{
			byte[] byteArray = new byte[256];
			this.generatorInitialized.UnregisterView (this.urlPosition);
			this.generatorInitialized.CloseNetwork (byteArray, 0, 11);
			
			switch (byteArray [0])
			{
				case 1:
                    this.InsertAssistant = SolutionConverter.idLength;
                            // Values 16, 17, 18 and 20 map to their own members; any other value,
                            // 19 included, falls to wrapperAvailable.
                            switch (ActivityLoader.CheckSolution (byteArray, 3))
                            {
                                case 16:
                                    this.CheckDomain = StreamManager.messageHandle;
                                    break;
                                case 17:
                                    this.CheckDomain = StreamManager.idLength;
                                    break;
                                case 18:
                                    this.CheckDomain = StreamManager.fontPosition;
                                    break;
                                case 20:
                                    this.CheckDomain = StreamManager.previousCancel;
                                    break;
                                default:
                                    this.CheckDomain = StreamManager.wrapperAvailable;
                                    break;
                            }
                    break;

				case 2:
                    this.InsertAssistant = SolutionConverter.messageHandle;
                            int dataLength = ActivityLoader.CheckSolution (byteArray, 3);
                            // A negative length, or one above boxLength, leaves CloseView null;
                            // e.g. with boxLength 40, a length of 41 is rejected and 40 is
                            // accepted.
                            if (dataLength < 0 || dataLength > this.boxLength)
                                break;

                            this.CloseView = new byte[dataLength];
                            // Seeks to offset 3, the same offset the length was read from, and
                            // copies dataLength bytes from there.
                            this.generatorInitialized.UnregisterView (this.urlPosition + 3);
                            this.generatorInitialized.CloseNetwork (this.CloseView, 0, dataLength);
                    break;
			}
		}
	}
}
