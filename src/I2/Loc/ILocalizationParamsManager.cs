/*
 * Contract for looking up a string value by its parameter name.
 */
namespace I2.Loc;

public interface ILocalizationParamsManager
{
	string GetParameterValue(string Param);
}
