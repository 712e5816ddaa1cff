/*
 * Receives navigation events from the view model as messages and applies them to the web view,
 * which reloads or moves forward or back in its history.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.UI.Control;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebAccess : ContentBase
    {
        public WebAccess ()
		{
			InitializeComponent();
		}

        public override void ReciveMessage(object message)
        {
            if (message != null)
            {
                // Any non-null message is cast to WebEvent. Values other than Reload, Next and
                // Back are ignored, and the base class still receives every message.
                var target = (WebEvent)message;
                if (WebEvent.Reload.Equals(target))
                {
                    webView.Reload();
                }
                else if (WebEvent.Next.Equals(target))
                {
                    webView.GoForwardWebView();
                }
                else if (WebEvent.Back.Equals(target))
                {
                    webView.GoBackWebView();
                }
            }

            base.ReciveMessage(message);
        }
    }
}
