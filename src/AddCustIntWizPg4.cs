using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Web;

using Crownwood.Magic.Controls;

namespace AddNewIntercepts
{
	/// <summary>
	/// Summary description for Wizard_AddCustomInterceptPg4.
	/// </summary>
	public class AddCustIntWizPg4 : WizardPage
	{
		private System.Collections.Hashtable projectsTable;
		private System.Collections.Hashtable projectsLocations;

		/// <summary>
		/// Kept with a trailing separator so folder names can be appended directly.
		/// </summary>
		private string projectsPath;

		private System.Windows.Forms.GroupBox grpMain;
		private System.Windows.Forms.RichTextBox rtbDetails;

		public AddCustIntWizPg4()
		{
			this.rtbDetails = new RichTextBox { Name = "rtbDetails", ReadOnly = true, Dock = DockStyle.Fill };
			this.grpMain = new GroupBox { Text = "Results", Dock = DockStyle.Fill };
			this.grpMain.Controls.Add(this.rtbDetails);
			this.Controls.Add(this.grpMain);
		}

		public System.Collections.Hashtable ProjectsTable
		{
			set
			{
				projectsTable = value;
			}
		}

		public System.Collections.Hashtable ProjectsLocations
		{
			set
			{
				projectsLocations = value;
			}
		}

		/// <summary>
		/// Adds a trailing separator if missing, e.g. "C:\out" becomes "C:\out\".
		/// </summary>
		public string ProjectsPath
		{
			set
			{
				if(!value.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				{
					value += System.IO.Path.DirectorySeparatorChar.ToString();
				}
				projectsPath = value;
			}
		}

		private void setRtbTextStyle(float newFontSize, System.Drawing.FontStyle newFontStyle, System.Drawing.Color newFontColor)
		{
			Font tempFont;
			// A size of zero resets the selection to the box's own font and colour instead of
			// applying the given style.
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

		internal void showResults(bool createSuccess)
		{
			this.rtbDetails.Clear();
			if(!createSuccess)
			{
				this.rtbDetails.AppendText("The projects were not generated.");
				return;
			}
			this.rtbDetails.AppendText("Generated in " + this.projectsPath + "\n");
			foreach(string projectID in this.projectsTable.Keys)
			{
				string location = (string)this.projectsLocations[projectID.Trim()];
				this.setRtbTextStyle(10, FontStyle.Bold, Color.DarkBlue);
				this.rtbDetails.AppendText(AddCustIntWizPg3.getReplacementLibrary(location) + "\n");
				this.setRtbTextStyle(0, FontStyle.Regular, Color.Black);
				this.rtbDetails.AppendText("    " + location + "\n");
			}
		}
	}
}
