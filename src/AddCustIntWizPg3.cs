using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Security.Principal;
using Microsoft.Win32;
using Crownwood.Magic.Controls;
using GuiSupport;
using Microsoft.VisualC;
using FunctionDatabase;
using HeaderParser;

namespace AddNewIntercepts
{
	/// <summary>
	/// Summary description for Wizard_AddCustomInterceptPg3.
	/// </summary>
	public partial class AddCustIntWizPg3 : WizardPage
	{
		/// <summary>
		/// Lower-cased replacement library names from both function databases, plus the folder
		/// names already handed out, so no two projects share a name.
		/// </summary>
		private System.Collections.ArrayList reservedNames;

		private System.Collections.Hashtable projectsTable;
		private System.Collections.Hashtable projectsLocations;
		private string projectPath;

		private System.Windows.Forms.GroupBox grpMain;
		private System.Windows.Forms.RichTextBox rtbDetails;
		private System.Windows.Forms.Label lblProgress;

		private FunctionDatabase.InterceptedFunctionDB dotNetInterceptedFunctionDB;
		
		private FunctionDatabase.InterceptedFunctionDB nativeInterceptedFunctionDB;

		public AddCustIntWizPg3()
		{
			this.rtbDetails = new RichTextBox { Name = "rtbDetails", ReadOnly = true, Dock = DockStyle.Fill };
			this.grpMain = new GroupBox { Text = "Projects", Dock = DockStyle.Fill };
			this.lblProgress = new Label { Dock = DockStyle.Bottom };
			this.grpMain.Controls.Add(this.rtbDetails);
			this.Controls.Add(this.grpMain);
			this.Controls.Add(this.lblProgress);
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			this.nativeInterceptedFunctionDB = new InterceptedFunctionDB(Path.Combine(folder, "functions.xml"));
			this.dotNetInterceptedFunctionDB = new InterceptedFunctionDB(Path.Combine(folder, "dotnetfunctions.xml"));
		}

		public System.Collections.Hashtable ProjectsTable
		{
			get
			{
				return projectsTable;
			}

			set
			{
				projectsTable = value;
			}
		}

		public System.Collections.Hashtable ProjectsLocations
		{
			get
			{
				return projectsLocations;
			}
		}

		/// <summary>
		/// Always stored with a trailing separator so folder names can be appended directly, e.g.
		/// "C:\out" becomes "C:\out\".
		/// </summary>
		public string ProjectPath
		{
			set
			{
				if(!value.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				{
					value += System.IO.Path.DirectorySeparatorChar.ToString();
				}
				projectPath = value;
			}
			get
			{
				return projectPath;
			}
		}

		private void setRtbTextStyle(float newFontSize, System.Drawing.FontStyle newFontStyle, System.Drawing.Color newFontColor)
		{
			Font tempFont;
			// A size of zero means reset the selection to the box's own font and colour.
			if(newFontSize == 0)
			{
				this.rtbDetails.SelectionFont = rtbDetails.Font;

				this.rtbDetails.SelectionColor = rtbDetails.ForeColor;
				return;
			}
			
			// Set the new font and color
			tempFont = new Font(rtbDetails.Font.FontFamily, newFontSize, newFontStyle);
			
			if(tempFont != null)
				this.rtbDetails.SelectionFont = tempFont;
			
			this.rtbDetails.SelectionColor = newFontColor;
		}

		/// <summary>
		/// Gives each project a folder under the project path that neither exists on disk nor
		/// matches a reserved library name. Needs projectPath and both function databases set
		/// first.
		/// </summary>
		private void assignDirectoryLocations()
		{
			string directoryName;

			// Buid the list of reserved directory names
			if(reservedNames == null)
			{
				reservedNames = new ArrayList(nativeInterceptedFunctionDB.GetReplacementDLLArray().Count + dotNetInterceptedFunctionDB.GetReplacementDLLArray().Count);
				for(int i = 0; i < dotNetInterceptedFunctionDB.GetReplacementDLLArray().Count; i++)
					reservedNames.Add(((string)dotNetInterceptedFunctionDB.GetReplacementDLLArray()[i]).ToLower());
				
				for(int i = 0; i < nativeInterceptedFunctionDB.GetReplacementDLLArray().Count; i++)
					reservedNames.Add(((string)nativeInterceptedFunctionDB.GetReplacementDLLArray()[i]).ToLower());
			}

			this.projectsLocations = new System.Collections.Hashtable();
			foreach(object tempProjectID in projectsTable.Keys)
			{
				string baseName = System.IO.Path.GetFileNameWithoutExtension(
					getDefaultReplacementLibraryName(tempProjectID.ToString().Trim()));
				directoryName = baseName;
				string directoryPath = projectPath + baseName;
				int cnt = 0;
				// Appends a counter until the name is free: if "foo" is taken, tries "foo1", then
				// "foo2", and so on.
				while(Directory.Exists(directoryPath) || this.reservedNames.Contains(directoryName.ToLower() + ".dll"))
				{
					cnt++;
					directoryName = baseName + cnt.ToString();
					directoryPath = this.projectPath + directoryName;
				}

				// Reserved with ".dll", as the loop tests it.
				reservedNames.Add(directoryName.ToLower() + ".dll");

				// Keyed by the trimmed project ID; Hashtable.Add throws if two IDs are equal after
				// trimming.
				this.projectsLocations.Add(tempProjectID.ToString().Trim(), directoryPath + System.IO.Path.DirectorySeparatorChar.ToString());
			}
		}

		private void setProgressText(string progressText)
		{
			this.lblProgress.Text = progressText;
		}

		/// <summary>
		/// Returns each entry's selected definition in input order; any entry that is not a
		/// functionInformation makes this throw.
		/// </summary>
		private ArrayList getInterceptedFunctionArray(ArrayList fInfoArray)
		{
			ArrayList retArray = new ArrayList(fInfoArray.Count);
			for(int i = 0; i < fInfoArray.Count; i++)
			{
				functionInformation tempInfo = fInfoArray[i] as functionInformation;
				retArray.Add(tempInfo.selectedDefinition);
			}
			return retArray;
		}

		/// <summary>
		/// "demo.dll" gives "demoReplacement.dll".
		/// </summary>
		private string getDefaultReplacementLibraryName(string originalName)
		{
			return System.IO.Path.GetFileNameWithoutExtension(originalName) + "Replacement.dll";
		}

		/// <summary>
		/// Named after the project's folder: ".../demo1/" gives "demo1.dll".
		/// </summary>
		internal static string getReplacementLibrary(string location)
		{
			return System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(location)) + ".dll";
		}

		private string getLocation(string projectID)
		{
			return (string)this.projectsLocations[projectID.Trim()];
		}

		private ArrayList getFunctions(string projectID)
		{
			return this.getInterceptedFunctionArray((ArrayList)this.projectsTable[projectID]);
		}

		internal void showProjects()
		{
			this.reservedNames = null;
			this.assignDirectoryLocations();
			this.rtbDetails.Clear();
			foreach(string projectID in this.projectsTable.Keys)
			{
				this.setRtbTextStyle(10, FontStyle.Bold, Color.DarkBlue);
				this.rtbDetails.AppendText(this.getLocation(projectID) + "\n");
				this.setRtbTextStyle(0, FontStyle.Regular, Color.Black);
				this.rtbDetails.AppendText("Original library: " + projectID + "\nReplacement library: " + getReplacementLibrary(this.getLocation(projectID)) + "\n");
				foreach(InterceptedFunction function in this.getFunctions(projectID))
					this.rtbDetails.AppendText("    " + function + "\n");
			}
		}

		/// <summary>
		/// Writes each project's C++ source: per function, an export that calls the original.
		/// </summary>
		public void generateCode()
		{
			foreach(string projectID in this.projectsTable.Keys)
			{
				string location = this.getLocation(projectID);
				this.Invoke(new Action<string>(this.setProgressText), "Writing " + location);
				Directory.CreateDirectory(location);
				using(StreamWriter code = new StreamWriter(location + Path.ChangeExtension(getReplacementLibrary(location), ".cpp")))
				{
					code.WriteLine("#include <windows.h>");
					foreach(InterceptedFunction function in this.getFunctions(projectID))
						code.WriteLine("\nextern \"C\" __declspec(dllexport) {0} {1}({2})\n{{\n\ttypedef {0} (*original)({2});\n\toriginal function = (original)GetProcAddress(LoadLibraryA(\"{3}\"), \"{1}\");\n\treturn function({4});\n}}",
							function.ReturnType, function.Name, function.Parameters, projectID, function.GetArguments());
				}
			}
		}

		public void updateHolodeckDatabase()
		{
			foreach(string projectID in this.projectsTable.Keys)
			{
				foreach(InterceptedFunction function in this.getFunctions(projectID))
				{
					function.ReplacementDll = getReplacementLibrary(this.getLocation(projectID));
					this.nativeInterceptedFunctionDB.Functions.Add(function);
				}
			}
			this.nativeInterceptedFunctionDB.Save();
		}

		public void updateReplacementReference()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\AddNewIntercepts\ReplacementLibraries");
			foreach(string projectID in this.projectsTable.Keys)
				key.SetValue(getReplacementLibrary(this.getLocation(projectID)), projectID);
			key.Close();
		}
	}
}
