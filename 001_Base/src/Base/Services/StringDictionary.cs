/*
 * StringDictionary fixes BaseDictionary's value type to string so that the string-entry classes
 * can share it.
 */
namespace Base.Services
{
	public class StringDictionary : BaseDictionary<string>
	{
	}
}
