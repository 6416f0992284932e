/*
 * Builds the HTML page for a chat screen, embedding a chat widget script that gets the user's name
 * and email from Settings. The three constants are fragments joined in the constructor: the name
 * goes between BODY_HTML and EMAIL_HTML, and the email goes between EMAIL_HTML and CIERRE_HTML.
 * HtmlSource is computed once, so later changes in Settings are not picked up.
 */
#region Using Directives

using System;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using Xamarin.Forms;

#endregion

namespace BradeLio.Cliente.ViewModels
{
	public class ChatViewModel : BaseViewModel
	{
		#region Constants

		/// <summary>
		/// The fragment loads the widget script, shows its button, window and bubble after 2000 ms,
		/// sets Spanish as the language, and ends inside setName(' so the escaped name becomes the
		/// argument.
		/// </summary>
		private const string BODY_HTML = @"<html><body>
				<script type='text/javascript'>
                window.$zopim||(function(d,s){var z=$zopim=function(c){
                z._.push(c)},$=z.s=
                d.createElement(s),e=d.getElementsByTagName(s)[0];z.set=function(o){z.set.
                _.push(o)};z._=[];z.set._=[];$.async=!0;$.setAttribute('charset','utf-8');
                $.src='https://v2.zopim.com/?YOUR_ZOPIM_ACCOUNT_KEY';z.t=+new Date;$.
                type='text/javascript';e.parentNode.insertBefore($,e)})(document,'script');
				</script>
				<script type='text/javascript'>
				window.setTimeout(function() {
				$zopim.livechat.button.show();
				$zopim.livechat.window.show();
				$zopim.livechat.bubble.show();
				}, 2000);
				$zopim(function(){
				$zopim.livechat.setLanguage('es');
				$zopim.livechat.setName('";

		private const string EMAIL_HTML = @"'); $zopim.livechat.setEmail('";

		private const string CIERRE_HTML = @"'); }); </script> </body></html>";

		#endregion

		#region Properties

		private string htmlSource
		{
			get;
			set;
		}
		public string HtmlSource
		{
			get
			{
				return htmlSource;
			}
			set
			{
				htmlSource = value;
				SetPropertyChanged(nameof(HtmlSource));
			}
		}

		#endregion

		#region Constructor

		public ChatViewModel()
		{
			HtmlSource = BODY_HTML + EscaparJs(Settings.NombreUsuario) + EMAIL_HTML + EscaparJs(Settings.CorreoPrincipal) + CIERRE_HTML;
		}

		#endregion

		#region Methods

		private static string EscaparJs(string valor)
		{
			if (string.IsNullOrEmpty(valor))
				return valor;
			return valor.Replace("\\", "\\\\").Replace("'", "\\'").Replace("<", "\\u003C");
		}

		#endregion
	}
}
