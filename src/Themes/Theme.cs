/*
 * Switches the visual theme by swapping one merged resource dictionary inside a caller's
 * dictionary. The four theme dictionaries are created once from pack URIs and reused. This lets
 * removal match the exact instance added earlier.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace FTM.UI.Themes
{
    public static class Theme
    {
        public enum ThemeId
        {
            Ancestry = 0,
            Windows = 1,
            WindowsClassic = 2,
            HighContrast = 255
        }

        private static Dictionary<ThemeId, ResourceDictionary> _themes;
        /// <summary>
        /// This field is shared by every ApplyTheme call. The removal step therefore only finds the
        /// theme last applied by any caller.
        /// </summary>
        private static ResourceDictionary _currentTheme;

        static Theme()
        {
            _themes = new Dictionary<ThemeId, ResourceDictionary>
            {
                {
                    ThemeId.Ancestry, new ResourceDictionary
                    {
                        Source = new Uri("pack://application:,,,/FTM.UI;component/Themes/AncestryTheme.xaml")
                    }
                },
                {
                    ThemeId.Windows, new ResourceDictionary
                    {
                        Source = new Uri("pack://application:,,,/FTM.UI;component/Themes/WindowsTheme.xaml")
                    }
                },
                {
                    ThemeId.WindowsClassic, new ResourceDictionary
                    {
                        Source = new Uri("pack://application:,,,/FTM.UI;component/Themes/WindowsClassicTheme.xaml")
                    }
                },
                {
                    ThemeId.HighContrast, new ResourceDictionary
                    {
                        Source = new Uri("pack://application:,,,/FTM.UI;component/Themes/HighContrastTheme.xaml")
                    }
                }
            };
        }

        public static void ApplyTheme(this ResourceDictionary dictionary, ThemeId themeId)
        {
            // Removal must happen before _currentTheme is reassigned, or the reference to the
            // outgoing theme is lost. For example, applying Windows after Ancestry removes the
            // Ancestry dictionary and then adds Windows.
            if (dictionary.MergedDictionaries.Contains(_currentTheme))
            {
                dictionary.MergedDictionaries.Remove(_currentTheme);
            }

            // An id missing from _themes makes the indexer throw KeyNotFoundException, and that
            // happens after the old theme has already been removed.
            _currentTheme = _themes[themeId];

            if (!dictionary.MergedDictionaries.Contains(_currentTheme))
            {
                // Add appends the theme, so its resources override those from dictionaries merged
                // earlier.
                dictionary.MergedDictionaries.Add(_currentTheme);
            }
        }
    }
}
