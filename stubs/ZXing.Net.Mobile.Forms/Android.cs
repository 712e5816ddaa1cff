// Stands for the namespace ZXing.Net.Mobile.Forms.Android (the package's Android assembly: Platform, which on a
// phone sets up the scanner view's renderer), which 003 names in a using without calling a member.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
    }
}
