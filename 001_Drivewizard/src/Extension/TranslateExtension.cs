/*
 * A XAML markup extension that turns its Text into a localized string from the embedded "strings"
 * resources of this assembly. An unknown key throws during XAML loading, and a null Text gives an
 * empty string.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DriveWizard.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.Extension
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private const string RESOURCE_ID = "DriveWizard.Resources.strings";
        readonly CultureInfo ci;

        public string Text { get; set; }

        public TranslateExtension()
        {
            // The culture is fetched from the global ILocale instance once per extension instance.
            // GetString below is called without it, so the lookup uses the thread's current UI
            // culture.
            ci = DependencyService.Get<ILocale>(DependencyFetchTarget.GlobalInstance).GetCurrentCultureInfo();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Text returns an empty string without reading resources.
            if (Text == null)
                return string.Empty;

            // A new ResourceManager is built on every call.
            ResourceManager resmgr = new ResourceManager(RESOURCE_ID, typeof(TranslateExtension).GetTypeInfo().Assembly);

            var translatedString = resmgr.GetString(Text);
            if (translatedString == null)
            {
                translatedString = Text;
                // The thrown exception names "Text" as the parameter, so the missing key and its
                // resource name appear in the XAML load error.
                throw new ArgumentException(string.Format("Key '" + Text + "' was not found in resources '" + RESOURCE_ID + "'."), "Text");
            }

            return translatedString;
        }
    }
}
