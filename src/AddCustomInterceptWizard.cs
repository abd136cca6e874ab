/*
 * Hosts a wizard control that fills a 480x360 form and closes the form when the wizard raises
 * Cancel or Finish. DialogResult is set first, so a ShowDialog caller learns which button ended
 * it.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using Microsoft.Win32;



namespace AddNewIntercepts
{
	public class AddCustomInterceptWizard : System.Windows.Forms.Form
	{
		protected AddCustomInterceptWizardControl	wizardControl;
		protected string							originalTitle;

		public AddCustomInterceptWizard()
		{
			this.wizardControl = new AddCustomInterceptWizardControl { Dock = DockStyle.Fill };
			this.wizardControl.CancelClick += this.onCancelClicked;
			this.wizardControl.FinishClick += this.onFinishClicked;
			this.Controls.Add(this.wizardControl);
			this.Text = "Add New Intercepts";
			this.ClientSize = new System.Drawing.Size(480, 360);
		}

		protected void onControlPageLeave(WizardPage wp, WizardControl wc) 
		{
		}
		protected void onCancelClicked(object sender, System.EventArgs args)
		{
			// Setting DialogResult on a modal form ends ShowDialog with that value, and Dispose
			// then releases the form.
			DialogResult	= DialogResult.Cancel;
			this.Dispose();
		}

		protected void onFinishClicked(object sender, System.EventArgs args)
		{
			DialogResult	= DialogResult.OK;
			this.Dispose();
		}
	}
}
