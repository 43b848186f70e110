/// <summary>
/// Lets the reply parsers call Split(GameDefine.WEB_SPLITTER_0) with the separators alone.
/// </summary>
public static class StringExtension
{
	public static string[] Split(this string str, string[] separators)
	{
		return str.Split(separators, System.StringSplitOptions.None);
	}
}
