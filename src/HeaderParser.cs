using System.Collections;
using System.Text.RegularExpressions;
using FunctionDatabase;

namespace HeaderParser
{
	public class Parser
	{
		/// <summary>
		/// Reads a header's prototypes, "RETURN-TYPE Name(TYPE name, ...);", skipping comments and
		/// preprocessor lines; a parameter list of "void" alone means none.
		/// </summary>
		public static ArrayList ParseFunctions(string headerText)
		{
			ArrayList functions = new ArrayList();
			headerText = Regex.Replace(headerText, @"/\*[\s\S]*?\*/|//.*|^\s*#.*", "", RegexOptions.Multiline);
			foreach(Match prototype in Regex.Matches(Regex.Replace(headerText, @"\s+", " "), @"([\w *]+?) ?\b(\w+) ?\(([^()]*)\) ?;"))
			{
				functions.Add(new InterceptedFunction { ReturnType = prototype.Groups[1].Value.Trim(), Name = prototype.Groups[2].Value,
					Parameters = Regex.Replace(prototype.Groups[3].Value, @"^ ?void ?$", "").Trim() });
			}
			return functions;
		}
	}
}
