/*
 * Label subclass carrying a LineSpacing number, a plain (non-bindable) property defaulting to
 * zero.
 */
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
	public class LineSpacingLabel : Label 
	{
		public double LineSpacing 
		{
			get;
			set;
		}

		public LineSpacingLabel() : base() 
		{
		}
	}
}
