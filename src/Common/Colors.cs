/*
 * Defines the app's named colours once, parsed from hex when the class is first used; they are
 * static readonly rather than const because a Color cannot be a compile-time constant.
 */
using Xamarin.Forms;

namespace Ralviren.Common
{
    /// <summary>
    /// The app's palette, read by x:Static in XAML and by code.
    /// </summary>
    public static class Colors
    {
        public static readonly Color QTPurple = Color.FromHex("#4A2C82");
        public static readonly Color QTLightGray = Color.FromHex("#E4E4E8");
        public static readonly Color QTRed = Color.FromHex("#D7263D");
        public static readonly Color QTOrange = Color.FromHex("#F28C28");
        /// <summary>
        /// QTAmber and the last three fields are the rating colours EngOverview.ToColor returns.
        /// </summary>
        public static readonly Color QTAmber = Color.FromHex("#FFBF00");
        public static readonly Color BlueColor = Color.FromHex("#1E6FD9");
        public static readonly Color GreenColor = Color.FromHex("#2E9E4F");
        public static readonly Color RedColor = Color.FromHex("#E02020");
    }
}
