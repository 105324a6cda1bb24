/*
 * Holds a start and an end value, a height and a link to a QueueLoader, with a static comparison
 * that orders tokens by start.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ClientToken
	{
		ushort start;
		ushort end;
		QueueLoader rightNode;
		ushort height;

		internal ClientToken ()
		{
		}

		internal ClientToken (ushort rootStart, ushort rootEnd, QueueLoader rightNode, ushort height)
		{
			this.start = rootStart;
			this.end = rootEnd;
			this.rightNode = rightNode;
			this.height = height;
		}

		internal ushort ProcessAssistant {
			get {
				return start;
			}

			set {
				start = value;
			}
		}

		internal ushort ResolveTextFile {
			get {
				return end;
			}

			set {
				end = value;
			}
		}

		/// <summary>
		/// The cast to ushort makes the sum wrap at 65536, so start 65535 plus end 1 gives 0.
		/// </summary>
		internal ushort FormatFile {
			get{ return (ushort)(start + end); }
		}

		internal QueueLoader HideContext {
			get {
				return rightNode;
			}

			set {
				rightNode = value;
			}
		}

		internal ushort SortRegistry {
			get {
				return height;
			}

			set {
				height = value;
			}
		}

		/// <summary>
		/// Both values are ushort, so their difference fits in an int without overflow and its sign
		/// gives ascending order by start; the signature fits Comparison&lt;ClientToken&gt;.
		/// </summary>
		internal static int JoinControl (ClientToken a, ClientToken b)
		{
			return a.ProcessAssistant - b.ProcessAssistant;
		}
	}
}
