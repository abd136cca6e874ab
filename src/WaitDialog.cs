using System;
using System.Windows.Forms;

namespace GuiSupport
{
	/// <summary>
	/// A modal message with a Cancel button, shown while another thread works.
	/// </summary>
	public class WaitDialog : Form
	{
		public event EventHandler Cancel;

		public WaitDialog(string message)
		{
			Button btnCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
			btnCancel.Click += (sender, e) => this.Cancel(this, e);
			this.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill });
			this.Controls.Add(btnCancel);
			this.CancelButton = btnCancel;
			this.ControlBox = false;
			this.ClientSize = new System.Drawing.Size(320, 80);
		}

		/// <summary>
		/// Closes the dialog from any thread.
		/// </summary>
		public new void Close()
		{
			if(this.IsHandleCreated)
				this.BeginInvoke(new MethodInvoker(base.Close));
		}
	}
}
