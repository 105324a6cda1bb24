/*
 * Wraps a signature dictionary in an AddinSite with IncreasePackage turned off.
 */
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.DigitalSignatures
{
	public class PdfDigitalSignature : PdfBaseDigitalSignature
	{
		internal PdfDigitalSignature(PdfCosDictionary cosDictionary)
		{
			DeployDatabase = new AddinSite(cosDictionary);
			DeployDatabase.IncreasePackage = false;
		}
	}
}
