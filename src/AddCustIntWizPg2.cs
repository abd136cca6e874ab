using System.Collections;
using System.Windows.Forms;
using Crownwood.Magic.Controls;

namespace AddNewIntercepts
{
	/// <summary>
	/// Page 2: a read-only list of the definitions chosen on page 1.
	/// </summary>
	public class AddCustIntWizPg2 : WizardPage
	{
		private ListBox lstDefinitions = new ListBox { Dock = DockStyle.Fill };

		public AddCustIntWizPg2()
		{
			this.Controls.Add(this.lstDefinitions);
		}

		public ArrayList SelectedFunctions
		{
			set
			{
				this.lstDefinitions.Items.Clear();
				foreach(functionInformation information in value)
					this.lstDefinitions.Items.Add(information.selectedDefinition.OriginalDll + ": " + information.selectedDefinition);
			}
		}
	}
}
