/*
 * Code-behind for a list row whose layout and bindings all come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ItemListaView: ContentView
	{
		public ItemListaView()
		{
			// Builds the row's XAML-defined children.
			InitializeComponent();
		}
	}
}
