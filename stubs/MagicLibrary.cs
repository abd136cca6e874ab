// Stand-in for the third-party Magic Library, which no registry serves: the wizard members this project calls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crownwood.Magic.Common
{
	public enum VisualStyle
	{
		IDE
	}
}

namespace Crownwood.Magic.Docking
{
}

namespace Crownwood.Magic.Controls
{
	public class WizardPage : Panel
	{
	}

	/// <summary>
	/// Shows one of its WizardPages at a time, with Back, Next, Finish and Cancel buttons.
	/// </summary>
	public class WizardControl : UserControl
	{
		public enum Status
		{
			Yes,
			No
		}

		public event CancelEventHandler NextClick;
		public event EventHandler FinishClick;
		public event EventHandler CancelClick;
		public event Action<WizardPage, WizardControl> WizardPageEnter;
		public event Action<WizardPage, WizardControl> WizardPageLeave;

		public ArrayList WizardPages = new ArrayList();

		private Panel pagePanel = new Panel { Dock = DockStyle.Fill };
		private FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
		private Status nextStatus, backStatus;
		private int selected = -1;

		public WizardControl()
		{
			this.addButton("Cancel", (sender, e) => this.CancelClick(this, e));
			this.addButton("Finish", (sender, e) => this.FinishClick(this, e));
			this.addButton("Next >", this.onNextClick);
			this.addButton("< Back", (sender, e) => this.selectPage(this.selected - 1));
			this.Controls.Add(this.pagePanel);
			this.Controls.Add(this.buttonPanel);
		}

		public Status EnableNextButton
		{
			set
			{
				this.nextStatus = value;
				this.updateButtons();
			}
		}

		public Status EnableBackButton
		{
			set
			{
				this.backStatus = value;
				this.updateButtons();
			}
		}

		private void addButton(string text, EventHandler onClick)
		{
			Button button = new Button { Text = text, Name = text };
			button.Click += onClick;
			this.buttonPanel.Controls.Add(button);
		}

		private void onNextClick(object sender, EventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			this.NextClick(this, args);
			if(!args.Cancel)
				this.selectPage(this.selected + 1);
		}

		private void updateButtons()
		{
			int last = this.WizardPages.Count - 1;
			this.buttonPanel.Controls[1].Enabled = this.selected == last;
			this.buttonPanel.Controls[2].Enabled = this.selected < last && this.nextStatus == Status.Yes;
			this.buttonPanel.Controls[3].Enabled = this.selected > 0 && this.backStatus == Status.Yes;
		}

		private void selectPage(int index)
		{
			if(this.selected >= 0)
				this.WizardPageLeave((WizardPage)this.WizardPages[this.selected], this);
			this.selected = index;
			this.pagePanel.Controls.Clear();
			this.pagePanel.Controls.Add((WizardPage)this.WizardPages[index]);
			this.pagePanel.Controls[0].Dock = DockStyle.Fill;
			this.updateButtons();
			this.WizardPageEnter((WizardPage)this.pagePanel.Controls[0], this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.selectPage(0);
		}
	}
}
