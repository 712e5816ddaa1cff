/*
 * Forwards dictionary messages to the embedded web view, where the first entry's key picks
 * CallHtml or LoadUrl and its value is the argument. Every message is then passed to the base
 * class.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupWizard : Ixbeza.Xamarin.Framework.Base.ContentBase
    {
        public SetupWizard()
        {
            InitializeComponent();
            this.LayoutChanged += (s, e) => {
                this.GetViewModel();
            };
        }

        public override void ReciveMessage(object message)
        {
            if (message != null)
            {
                var msg = message as Dictionary<string, string>;
                if (msg != null)
                {
                    var msgKey = string.Empty;
                    var msgContent = string.Empty;
                    // Only the first enumerated entry is used, because the loop breaks at once. An
                    // empty dictionary leaves the key empty, which matches no case.
                    foreach (var item in msg)
                    {
                        msgKey = item.Key;
                        msgContent = item.Value;
                        break;
                    }

                    if (this.GetViewModel() is SetupWizardViewModel)
                    {
                        // If the web view's content is not a DwLocalWkWebView, both calls below
                        // are skipped.
                        var webcontent = webView.Content as UI.Control.DwLocalWkWebView;
                        switch (msgKey)
                        {
                            case "MESSAGE_KEY_RESULT_CALL":
                                webcontent?.CallHtml(msgContent);
                                break;
                            case "MESSAGE_KEY_URL_LOAD":
                                webcontent?.LoadUrl(msgContent);
                                break;
                        }
                    }
                }
            }

            // This also runs for null, non-dictionary and unmatched messages.
            base.ReciveMessage(message);
        }
    }
}
