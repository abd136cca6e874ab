using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace FunctionDatabase
{
	public class InterceptedFunction
	{
		public string ReturnType;
		public string Name;
		/// <summary>
		/// The C parameter list, "char *dest, int count".
		/// </summary>
		public string Parameters;
		public string OriginalDll;
		public string ReplacementDll;

		/// <summary>
		/// The parameters' names, "dest, count".
		/// </summary>
		public string GetArguments()
		{
			return Regex.Replace(this.Parameters, @"\w[^,]*?(\w+)(?=,|$)", "$1");
		}

		public override string ToString()
		{
			return this.ReturnType + " " + this.Name + "(" + this.Parameters + ")";
		}
	}

	public class InterceptedFunctionDB
	{
		private static XmlSerializer serializer = new XmlSerializer(typeof(InterceptedFunction[]));
		private string fileName;

		public ArrayList Functions;

		public InterceptedFunctionDB(string fileName)
		{
			this.fileName = fileName;
			using(StreamReader reader = new StreamReader(fileName))
				this.Functions = new ArrayList((InterceptedFunction[])serializer.Deserialize(reader));
		}

		public void Save()
		{
			using(StreamWriter writer = new StreamWriter(this.fileName))
				serializer.Serialize(writer, this.Functions.ToArray(typeof(InterceptedFunction)));
		}

		/// <summary>
		/// The distinct replacement library names.
		/// </summary>
		public ArrayList GetReplacementDLLArray()
		{
			ArrayList replacementDlls = new ArrayList();
			foreach(InterceptedFunction function in this.Functions)
				if(!replacementDlls.Contains(function.ReplacementDll))
					replacementDlls.Add(function.ReplacementDll);
			return replacementDlls;
		}
	}
}
