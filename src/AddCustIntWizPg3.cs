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

				Color tempColor = rtbDetails.ForeColor;
				this.rtbDetails.SelectionColor = tempColor;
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
			string directoryPathCopy;

			// Buid the list of reserved directory names
			if(reservedNames == null)
			{
				reservedNames = new ArrayList((nativeInterceptedFunctionDB.GetReplacementDLLArray()).Count + (dotNetInterceptedFunctionDB.GetReplacementDLLArray()).Count);
				for(int i = 0; i < dotNetInterceptedFunctionDB.GetReplacementDLLArray().Count; i++)
					reservedNames.Add(((string)dotNetInterceptedFunctionDB.GetReplacementDLLArray()[i]).ToLower());
				
				for(int i = 0; i < nativeInterceptedFunctionDB.GetReplacementDLLArray().Count; i++)
					reservedNames.Add(((string)nativeInterceptedFunctionDB.GetReplacementDLLArray()[i]).ToLower());
			}

			this.projectsLocations = new System.Collections.Hashtable();
			foreach(object tempProjectID in projectsTable.Keys)
			{
				string toBeReplacedName = System.IO.Path.GetFileNameWithoutExtension(
					getDefaultReplacementLibraryName(tempProjectID.ToString().Trim()));
				directoryPathCopy = toBeReplacedName;
				string directoryPath = projectPath + toBeReplacedName;
				int cnt = 0;
				// Appends a counter until the name is free: if "foo" is taken, tries "foo1", then
				// "foo2", and so on.
				while(Directory.Exists(directoryPath) || this.reservedNames.Contains(directoryPathCopy.ToLower() + ".dll"))
				{
					cnt++;
					directoryPathCopy = toBeReplacedName + cnt.ToString();
					directoryPath = this.projectPath + directoryPathCopy;
				}

				// Reserved without ".dll", while the loop checks with ".dll" added, so this entry
				// does not match that test.
				reservedNames.Add(directoryPathCopy.ToLower());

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
	}
}
