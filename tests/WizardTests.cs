using System;
using System.IO;
using System.Windows.Forms;
using AddNewIntercepts;
using FunctionDatabase;
using HeaderParser;
using Microsoft.Win32;
using Xunit;

public class WizardTests
{
	private static string databaseFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "functions.xml");

	/// <summary>
	/// The host's new NewIntercepts() on a fresh functions.xml; drive works the wizard.
	/// </summary>
	private static Form run(Action<Form> drive, string database = "<ArrayOfInterceptedFunction />")
	{
		File.WriteAllText(databaseFile, database);
		Form wizard = null;
		Timer timer = new Timer { Enabled = true };
		timer.Tick += delegate
		{
			timer.Stop();
			wizard = Application.OpenForms[0];
			try
			{
				drive(wizard);
			}
			finally
			{
				wizard.Dispose();
			}
		};
		new NewIntercepts();
		return wizard;
	}

	private static Control find(Form wizard, string name)
	{
		return wizard.Controls.Find(name, true)[0];
	}

	private static void click(Form wizard, string name)
	{
		((Button)find(wizard, name)).PerformClick();
	}

	/// <summary>
	/// Goes to page 3 with demo.dll, its header and every function checked; returns the output folder.
	/// </summary>
	private static string toPage3(Form wizard)
	{
		string output = Path.GetTempPath() + Guid.NewGuid();
		File.WriteAllText(output + ".h", "int copy(char *dest, const char *src);\nvoid reset(void);");
		find(wizard, "txtLibrary").Text = "demo.dll";
		find(wizard, "txtHeader").Text = output + ".h";
		find(wizard, "txtFolder").Text = output;
		CheckedListBox functions = (CheckedListBox)find(wizard, "lstFunctions");
		functions.SetItemChecked(0, true);
		functions.SetItemChecked(1, true);
		click(wizard, "Next >");
		click(wizard, "Next >");
		return output;
	}

	[Fact]
	public void CancelClosesTheWizard()
	{
		Assert.Equal(DialogResult.Cancel, run(form => click(form, "Cancel")).DialogResult);
	}

	[Fact]
	public void PagesOneToThreePlanTheProject()
	{
		string output = null, page3 = null, nextEnabled = "";
		run(delegate(Form form)
		{
			output = toPage3(form);
			page3 = find(form, "rtbDetails").Text;
			click(form, "< Back");
			click(form, "< Back");
			CheckedListBox functions = (CheckedListBox)find(form, "lstFunctions");
			functions.SetItemChecked(0, false);
			functions.SetItemChecked(1, false);
			nextEnabled += find(form, "Next >").Enabled;
			functions.SetItemChecked(1, true);
			find(form, "txtFolder").Text = " ";
			nextEnabled += find(form, "Next >").Enabled;
		});
		Assert.Equal("FalseFalse", nextEnabled);
		Assert.Equal(output + "/demoReplacement/\nOriginal library: demo.dll\nReplacement library: demoReplacement.dll\n    int copy(char *dest, const char *src)\n    void reset()\n", page3);
	}

	[Fact]
	public void TakenFolderNamesGetANumber()
	{
		string page3 = null;
		run(delegate(Form form)
		{
			Directory.CreateDirectory(toPage3(form) + "/demoReplacement1");
			((AddCustIntWizPg3)find(form, "rtbDetails").Parent.Parent).ProjectsTable.Add("demo.exe", new System.Collections.ArrayList());
			click(form, "< Back");
			click(form, "Next >");
			page3 = find(form, "rtbDetails").Text;
		}, "<ArrayOfInterceptedFunction><InterceptedFunction><ReplacementDll>demoReplacement.dll</ReplacementDll></InterceptedFunction></ArrayOfInterceptedFunction>");
		Assert.Contains("Replacement library: demoReplacement3.dll", page3);
	}

	[Fact]
	public void FinishGeneratesTheProjects()
	{
		string output = null, page4 = null;
		Form wizard = run(delegate(Form form)
		{
			output = toPage3(form);
			click(form, "Next >");
			page4 = find(form, "rtbDetails").Text;
			click(form, "Finish");
		});
		Assert.Equal(DialogResult.OK, wizard.DialogResult);
		Assert.Contains("demoReplacement.dll\n    " + output + "/demoReplacement/", page4);
		string code = File.ReadAllText(output + "/demoReplacement/demoReplacement.cpp");
		Assert.Contains("int copy(char *dest, const char *src)\n{\n\ttypedef int (*original)(char *dest, const char *src);\n\toriginal function = (original)GetProcAddress(LoadLibraryA(\"demo.dll\"), \"copy\");\n\treturn function(dest, src);", code);
		Assert.Contains("\"reset\");\n\treturn function();", code);
		InterceptedFunction function = (InterceptedFunction)new InterceptedFunctionDB(databaseFile).Functions[1];
		Assert.Equal("reset demo.dll demoReplacement.dll", function.Name + " " + function.OriginalDll + " " + function.ReplacementDll);
		Assert.Equal("demo.dll", Registry.CurrentUser.OpenSubKey(@"Software\AddNewIntercepts\ReplacementLibraries").GetValue("demoReplacement.dll"));
	}

	[Fact]
	public void CancelledBuildGeneratesNothing()
	{
		string page4 = null;
		run(delegate(Form form)
		{
			toPage3(form);
			// Posted before the build starts, so it runs while the dialog shows.
			form.BeginInvoke(new MethodInvoker(() => Application.OpenForms[1].CancelButton.PerformClick()));
			click(form, "Next >");
			page4 = find(form, "rtbDetails").Text;
		});
		Assert.Equal("The projects were not generated.", page4);
	}

	[Fact]
	public void ParserReadsPrototypes()
	{
		string header = "#define F(a) g(a);\n/* int f(int a); */ unsigned  long\n size(char *text,\n\tint count); // int f(void);\nvoid reset( void );";
		Assert.Equal("unsigned long size(char *text, int count)|void reset()", string.Join("|", Parser.ParseFunctions(header).ToArray()));
	}
}
