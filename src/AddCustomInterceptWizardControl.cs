using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using System.Threading;
using GuiSupport;

namespace AddNewIntercepts
{
	/// <summary>
	/// Summary description for AddCustomInterceptWizardControl.
	/// </summary>
	public class AddCustomInterceptWizardControl : WizardControl
	{
		#region Instance Variables
			protected AddCustIntWizPg1 addCustIntPg1;
			protected AddCustIntWizPg2 addCustIntPg2;
			protected AddCustIntWizPg3 addCustIntPg3;
			protected AddCustIntWizPg4 addCustIntPg4;
			
			/// <summary>
			/// Runs BuildProjectsThread; the wait dialog's cancel handler aborts it.
			/// </summary>
			protected Thread builderThread;

			protected string projectPath;
			protected string projectName;

            protected WizardPage currentWP;

            protected WaitDialog waitDialog;
            /// <summary>
            /// Set true at the start of a build and false on any exception or cancel.
            /// </summary>
            protected bool createSuccess;

        // End of Instance Variables
        #endregion
        #region Wizard Methods
			public AddCustomInterceptWizardControl()
			{
				this.addCustIntPg1 = new AddCustIntWizPg1(this);
				this.addCustIntPg2 = new AddCustIntWizPg2();
				this.addCustIntPg3 = new AddCustIntWizPg3();
				this.addCustIntPg4 = new AddCustIntWizPg4();
				this.WizardPages.AddRange(new WizardPage[] { addCustIntPg1, addCustIntPg2, addCustIntPg3, addCustIntPg4 });
				this.WizardPageEnter += this.onPageEnter;
				this.WizardPageLeave += this.onPageLeave;
				this.NextClick += this.onNextClick;
			}

			protected void onPageEnter(WizardPage wp, WizardControl wc)
			{
				this.currentWP = wp;
				if(wp == this.addCustIntPg3)
					this.addCustIntPg3.showProjects();
				if(wp == this.addCustIntPg4)
					this.addCustIntPg4.showResults(this.createSuccess);
			}

			/// <summary>
			/// Leaving page 1 hands its choices to page 2, and to page 3 grouped by original library.
			/// </summary>
            protected void onPageLeave(WizardPage wp, WizardControl wc)
            {
				if(wp != this.addCustIntPg1)
					return;
				ArrayList selectedFunctions = this.addCustIntPg1.SelectedFunctions;
				Hashtable projectsTable = new Hashtable();
				foreach(functionInformation information in selectedFunctions)
				{
					string library = information.selectedDefinition.OriginalDll;
					if(!projectsTable.Contains(library))
						projectsTable.Add(library, new ArrayList());
					((ArrayList)projectsTable[library]).Add(information);
				}
				this.addCustIntPg2.SelectedFunctions = selectedFunctions;
				this.addCustIntPg3.ProjectsTable = projectsTable;
				this.addCustIntPg3.ProjectPath = this.ProjectPath;
				this.addCustIntPg4.ProjectsPath = this.ProjectPath;
            }

			/// <summary>
			/// Next on page 3 builds the projects, starting once the wait dialog has loaded to close it.
			/// </summary>
			protected void onNextClick(object sender, CancelEventArgs e)
			{
				if(this.currentWP != this.addCustIntPg3)
					return;
				this.waitDialog = new WaitDialog("Generating the projects...");
				this.waitDialog.Cancel += this.waitDialogCancelEventHandlerFunc;
				this.builderThread = new Thread(this.BuildProjectsThread);
				this.waitDialog.Load += delegate { this.builderThread.Start(); };
				this.waitDialog.ShowDialog();
            }

            protected void onFinishClick(Object sender, System.EventArgs e)
            {
            }

            /// <summary>
            /// Steps run in order: code first, then the database, then the replacement reference,
            /// and page 4 only gets the tables if all three succeed.
            /// </summary>
            protected void BuildProjectsThread()
            {
                createSuccess = true;
                try 
                {
                    addCustIntPg3.generateCode();
                    addCustIntPg3.updateHolodeckDatabase();
                    addCustIntPg3.updateReplacementReference();

                    // Page 4 gets the same table objects page 3 holds, so later changes on page 3
                    // show on page 4.
                    this.addCustIntPg4.ProjectsTable = addCustIntPg3.ProjectsTable;
                    this.addCustIntPg4.ProjectsLocations = addCustIntPg3.ProjectsLocations;

                    waitDialog.Close();
                }
                catch(System.Exception)
                {
                    // Also reached when a cancel aborts this thread, because ThreadAbortException
                    // is caught here too.
                    createSuccess = false;

                    // If the exception was because the thread was stopped, don't
                    // say that it failed !
                    if(waitDialog != null)
                        waitDialog.Close();
                }
            }

            public string ProjectName
            {
                get
                {
                    return projectName;
                }
                set
                {
                    projectName = value;
                }
            }

            public string ProjectPath
            {
                get
                {
                    return projectPath;
                }
                set
                {
                    projectPath = value;
                }
            }

            public void SetNextButtonEnabled(bool enabled)
            {
                this.EnableNextButton = (enabled == true) ? WizardControl.Status.Yes : WizardControl.Status.No;
            }

            public void SetBackButtonEnabled(bool enabled)
            {
                this.EnableBackButton = (enabled == true) ? WizardControl.Status.Yes : WizardControl.Status.No;
            }

            /// <summary>
            /// Cancel marks the build as failed and aborts the builder thread only while it is
            /// still running.
            /// </summary>
            public void waitDialogCancelEventHandlerFunc(System.Object sender, System.EventArgs e)
            {
                createSuccess = false;

                if(this.builderThread != null && builderThread.IsAlive)
                    builderThread.Abort();
                waitDialog.Close();
            }
        // End of Wizard Methods
        #endregion
	}
}
