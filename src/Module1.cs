/*
 * Builds a new string by XOR-ing each character with an integer key.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal class Module1
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string SERT(string text, int key)
	{
		// Callers from any other assembly get null instead of a result.
		if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
		{
			return null;
		}
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			builder.Append((char)(c ^ key));
		}
		return builder.ToString();
	}
}
