// Stand-in for the device maker's theme library DPC.Resources: one dark theme that gives the
// line colour of the form borders.
using System.Drawing;
using DPC.Resources.Themes;
using DPC.Resources.Themes.Dark;

namespace DPC.Resources.Themes
{
    public class ThemeResource
    {
        public Color LineClr { get; set; }

        public static bool IsNullOrEmpty(ThemeResource theme)
        {
            return theme == null;
        }
    }

    public static class ThemeResourceManager
    {
        public static ThemeResource CurrentThemeResource { get; set; }
    }
}

namespace DPC.Resources.Themes.Dark
{
    public class DarkTheme : ThemeResource
    {
        public DarkTheme()
        {
            LineClr = Color.Gray;
        }
    }
}

namespace DPC.Resources
{
    public static class ThemesManager
    {
        /// <summary>
        /// The current theme; the dark theme when none is set.
        /// </summary>
        public static ThemeResource Theme
        {
            get
            {
                if (ThemeResource.IsNullOrEmpty(ThemeResourceManager.CurrentThemeResource))
                    ThemeResourceManager.CurrentThemeResource = new DarkTheme();
                return ThemeResourceManager.CurrentThemeResource;
            }
        }
    }
}
