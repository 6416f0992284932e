// Stands in for Android.Views, Android.Widget, Android.Webkit and Android.Support.V7.Widget of Mono.Android and the
// support library: views keep the state the app sets (visibility, colours, text colour, line spacing, checked state,
// url) and nothing is drawn; a web view fetches the page it loads and keeps the answer.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class LayoutInflater : Java.Lang.Object
    {
    }

    public class View : Java.Lang.Object
    {
        readonly Dictionary<int, View> vistas = new Dictionary<int, View>();

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public ViewStates Visibility { get; set; }

        public Drawable Background { get; set; }

        public void SetBackgroundColor(Color color)
        {
            // This always replaces the background with a new ColorDrawable, unlike Android, which
            // recolours the current background in place when it already is a ColorDrawable.
            Background = new ColorDrawable(color);
        }

        /// <summary>
        /// Stands in for the inflated child views: each id gives the same view every time.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            // An id with no view yet gives a new view here, unlike Android, which returns null
            // when no child has that id.
            if (!vistas.TryGetValue(id, out var vista))
            {
                vistas[id] = vista = (T)Activator.CreateInstance(typeof(T), Context);
            }
            return (T)vista;
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }
}

namespace Android.Widget
{
    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        public Color TextColor { get; private set; }

        public float LineSpacingExtra { get; private set; }

        public float LineSpacingMultiplier { get; private set; } = 1;

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        bool marcado;

        public CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return marcado; }
            set
            {
                // CheckedChange is raised on every set, even when the value is unchanged, unlike
                // Android, which notifies only when the checked state actually changes.
                marcado = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Drawable TrackDrawable { get; } = new Drawable();
    }
}

namespace Android.Webkit
{
    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        static readonly HttpClient http = new HttpClient();
        int cargas;

        public string Url { get; private set; }

        public IDictionary<string, string> Headers { get; private set; }

        /// <summary>
        /// The body of the page last loaded, once it has come; null until then.
        /// </summary>
        public string Contenido { get; private set; }

        public void LoadUrl(string url)
        {
            LoadUrl(url, new Dictionary<string, string>());
        }

        /// <summary>
        /// Fetches the page with the headers given and keeps what it answers; a later load replaces it.
        /// </summary>
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            Url = url;
            Headers = additionalHttpHeaders;
            Contenido = null;
            _ = CargarAsync(url, additionalHttpHeaders, ++cargas);
        }

        async Task CargarAsync(string url, IDictionary<string, string> encabezados, int carga)
        {
            var peticion = new HttpRequestMessage(HttpMethod.Get, url);
            foreach (var encabezado in encabezados)
            {
                peticion.Headers.TryAddWithoutValidation(encabezado.Key, encabezado.Value);
            }
            try
            {
                using (var respuesta = await http.SendAsync(peticion))
                {
                    var cuerpo = await respuesta.Content.ReadAsStringAsync();
                    Console.WriteLine($"[web] {url}: {(int)respuesta.StatusCode}, {cuerpo.Length} bytes");
                    if (carga == cargas)
                    {
                        Contenido = cuerpo;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[web] {url}: {ex.Message}");
            }
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }
}
