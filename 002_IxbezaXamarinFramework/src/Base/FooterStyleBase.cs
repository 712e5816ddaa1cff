/*
 * Footer style holding only an Id; the type RefreshFooterStyle accepts.
 */
namespace Ixbeza.Xamarin.Framework.Base
{
    public class FooterStyleBase
    {
        public string Id { get; set; }
    }
}
