// The host's part: it opens the wizard.
class Program
{
	[System.STAThread]
	static void Main()
	{
		new AddNewIntercepts.NewIntercepts();
	}
}
