/*
 * Builds a new string by XOR-ing each character with an integer key.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal class Module1
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string SERT(string e, int n)
	{
		// Callers from any other assembly get null instead of a result.
		if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
		{
			return null;
		}
		StringBuilder x = new StringBuilder();
		string pg = e;
		for (int pe = 0; pe < pg.Length; pe++)
		{
			char pf = pg[pe];
			x.Append((char)(pf ^ n));
		}
		return x.ToString();
	}
}
