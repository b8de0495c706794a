using System.Text;
using System.Reflection;

internal class Module1
{
	public static string SERT(string text, int key) => DecodeText(text, key);

	public static string DecodeText(string text, int key)
	{
		// Calls from other assemblies get null.
		if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
		{
			return null;
		}
		StringBuilder result = new StringBuilder();
		for (int index = 0; index < text.Length; index++)
		{
			char current = text[index];
			// XOR with the same key reverses itself; the cast keeps the low 16 bits.
			result.Append((char)(current ^ key));
		}
		return result.ToString();
	}
}
