/*
 * Builds the tab header from its compiled markup, whose triggers restyle it from the bound
 * Seleccionada flag.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PestaniaView : ContentView
	{
		public PestaniaView()
		{
			// Bindings resolve against the BindingContext inherited or assigned by the parent.
			InitializeComponent();
		}
	}
}
