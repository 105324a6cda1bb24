/*
 * Gives each component a named logger under the "BitMiracle.Jpeg2k." prefix, whose level methods
 * write only when a jt check on the logger returns true.
 */
namespace BitMiracle.Jpeg2k
{
	internal class J2kLogger
	{
		private string name;
		private readonly ILogger log;

		public J2kLogger(string name)
		{
			Name = name;
			// For example, the name "OpenJpegCodecWrapper" produces the logger
			// "BitMiracle.Jpeg2k.OpenJpegCodecWrapper".
			log = jx.gyi("BitMiracle.Jpeg2k." + name);
		}

		public string Name
		{
			get
			{
				return name;
			}

			private set
			{
				name = value;
			}
		}

		private ILogger Log
		{
			get
			{
				return log;
			}
		}

		public void Info(string format, params object[] args)
		{
			if (jt.gvp(Log))
			{
				jt.gwn(Log, format, args);
			}
		}

		public void Warning(string format, params object[] args)
		{
			if (jt.gvr(Log))
			{
				jt.gwz(Log, format, args);
			}
		}

		public void Error(string format, params object[] args)
		{
			if (jt.gvn(Log))
			{
				jt.gwb(Log, format, args);
			}
		}
	}
}
