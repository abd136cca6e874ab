using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using FunctionDatabase;
using HeaderParser;

namespace AddNewIntercepts
{
	public class functionInformation
	{
		public InterceptedFunction selectedDefinition;
	}

	/// <summary>
	/// Page 1: the output folder, the original library and the functions chosen from a header.
	/// </summary>
	public class AddCustIntWizPg1 : WizardPage
	{
		private AddCustomInterceptWizardControl wizardControl;
		private TextBox txtFolder, txtLibrary, txtHeader;
		private CheckedListBox lstFunctions = new CheckedListBox { Name = "lstFunctions", Bounds = new Rectangle(10, 100, 450, 200) };

		public AddCustIntWizPg1(AddCustomInterceptWizardControl wizardControl)
		{
			this.wizardControl = wizardControl;
			this.txtFolder = this.addTextBox("txtFolder", "Output folder:", 10);
			this.txtLibrary = this.addTextBox("txtLibrary", "Original library:", 40);
			this.txtHeader = this.addTextBox("txtHeader", "C header file:", 70);
			Button btnBrowse = new Button { Text = "...", Bounds = new Rectangle(430, 69, 30, 22) };
			btnBrowse.Click += delegate
			{
				OpenFileDialog dialog = new OpenFileDialog();
				if(dialog.ShowDialog() == DialogResult.OK)
					this.txtHeader.Text = dialog.FileName;
			};
			// The check takes effect after this event, so it is counted here.
			this.lstFunctions.ItemCheck += (sender, e) => this.updateNextButton(e.NewValue == CheckState.Checked ? 1 : -1);
			this.Controls.Add(btnBrowse);
			this.Controls.Add(this.lstFunctions);
			this.updateNextButton(0);
		}

		/// <summary>
		/// The checked functions, each naming the original library.
		/// </summary>
		public ArrayList SelectedFunctions
		{
			get
			{
				ArrayList selectedFunctions = new ArrayList();
				foreach(InterceptedFunction function in this.lstFunctions.CheckedItems)
				{
					function.OriginalDll = this.txtLibrary.Text.Trim();
					selectedFunctions.Add(new functionInformation { selectedDefinition = function });
				}
				return selectedFunctions;
			}
		}

		private TextBox addTextBox(string name, string caption, int top)
		{
			TextBox textBox = new TextBox { Name = name, Bounds = new Rectangle(120, top, 300, 20) };
			textBox.TextChanged += this.onTextChanged;
			this.Controls.Add(new Label { Text = caption, Bounds = new Rectangle(10, top + 3, 110, 20) });
			this.Controls.Add(textBox);
			return textBox;
		}

		/// <summary>
		/// A new header path lists its functions; Next needs an output folder and a checked function.
		/// </summary>
		private void onTextChanged(object sender, EventArgs e)
		{
			if(sender == this.txtHeader)
			{
				this.lstFunctions.Items.Clear();
				if(File.Exists(this.txtHeader.Text))
					this.lstFunctions.Items.AddRange(Parser.ParseFunctions(File.ReadAllText(this.txtHeader.Text)).ToArray());
			}
			this.wizardControl.ProjectPath = this.txtFolder.Text.Trim();
			this.updateNextButton(0);
		}

		private void updateNextButton(int checkedChange)
		{
			this.wizardControl.SetNextButtonEnabled(this.txtFolder.Text.Trim().Length > 0 && this.lstFunctions.CheckedItems.Count + checkedChange > 0);
		}
	}
}
