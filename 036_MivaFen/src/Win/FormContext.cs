/*
 * Values zero to four; dataPosition equals valuesSet, so both compare equal.
 */
namespace MivaFen.Win
{
	internal enum FormContext
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
		valuesSet,
		dataPosition = 4,
	}
}
