/*
 * Code-behind for a product summary panel whose XAML is compiled at build time; its bindings read
 * whatever BindingContext the host sets.
 */
#pragma warning disable CS1591
namespace BradeLio.Cliente.Controls {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ResumenProductoView : global::Xamarin.Forms.ContentView {
		
		/// <summary>
		/// Without InitializeComponent the labels and status image from the XAML are never created.
		/// </summary>
		public ResumenProductoView () => InitializeComponent ();
	}
}
#pragma warning restore CS1591
