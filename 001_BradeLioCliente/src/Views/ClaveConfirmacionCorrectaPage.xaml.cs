/*
 * Builds the activation-success page; all of its layout and the view-model binding come from its
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BradeLio.Cliente.Views
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ClaveConfirmacionCorrectaPage : global::Xamarin.Forms.ContentPage
	{
	    public ClaveConfirmacionCorrectaPage ()
	    {
	        // This also resolves the Locator binding context.
	        InitializeComponent ();
	    }
    }
}
