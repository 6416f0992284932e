/*
 * Code-behind for the compiled XAML page explaining score bands; it only builds the layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueEsScorePage : ContentPage
	{
		public QueEsScorePage()
		{
			// Builds the XAML-declared labels; without this call the page renders empty.
			InitializeComponent();
		}
	}
}
