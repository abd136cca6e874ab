/*
 * Constructing this object shows the intercept wizard modally and blocks until it closes; the
 * DialogResult that comes back is discarded.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Docking;
using Style=Crownwood.Magic.Common.VisualStyle;

namespace AddNewIntercepts
{
	public class NewIntercepts
	{
		public NewIntercepts()
		{
			AddCustomInterceptWizard newIntercepts = new AddCustomInterceptWizard();

			newIntercepts.ShowDialog();

		}
	}
}
