/*
 * Stand-in for the outside assembly FTM.Shared.Controls: the user's colour settings, each
 * defaulting to a system or named colour.
 */
using System.Configuration;
using System.Drawing;

namespace FTM.Shared.Controls
{
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("ControlText")]
        public Color ControlTextColor
        {
            get { return (Color)this[nameof(ControlTextColor)]; }
            set { this[nameof(ControlTextColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("GrayText")]
        public Color ControlTextSoft
        {
            get { return (Color)this[nameof(ControlTextSoft)]; }
            set { this[nameof(ControlTextSoft)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Red")]
        public Color ControlTextAlert
        {
            get { return (Color)this[nameof(ControlTextAlert)]; }
            set { this[nameof(ControlTextAlert)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ControlDarkDark")]
        public Color ControlDarkDarkColor
        {
            get { return (Color)this[nameof(ControlDarkDarkColor)]; }
            set { this[nameof(ControlDarkDarkColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ControlDark")]
        public Color ControlDarkColor
        {
            get { return (Color)this[nameof(ControlDarkColor)]; }
            set { this[nameof(ControlDarkColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Control")]
        public Color ControlColor
        {
            get { return (Color)this[nameof(ControlColor)]; }
            set { this[nameof(ControlColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ControlLight")]
        public Color ControlLightColor
        {
            get { return (Color)this[nameof(ControlLightColor)]; }
            set { this[nameof(ControlLightColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("GrayText")]
        public Color GrayTextColor
        {
            get { return (Color)this[nameof(GrayTextColor)]; }
            set { this[nameof(GrayTextColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ActiveBorder")]
        public Color ActiveBorderColor
        {
            get { return (Color)this[nameof(ActiveBorderColor)]; }
            set { this[nameof(ActiveBorderColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Highlight")]
        public Color HighlightColor
        {
            get { return (Color)this[nameof(HighlightColor)]; }
            set { this[nameof(HighlightColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("HighlightText")]
        public Color HighlightTextColor
        {
            get { return (Color)this[nameof(HighlightTextColor)]; }
            set { this[nameof(HighlightTextColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Bisque")]
        public Color ButtonOrangeLightLight
        {
            get { return (Color)this[nameof(ButtonOrangeLightLight)]; }
            set { this[nameof(ButtonOrangeLightLight)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("SandyBrown")]
        public Color ButtonOrangeLightDark
        {
            get { return (Color)this[nameof(ButtonOrangeLightDark)]; }
            set { this[nameof(ButtonOrangeLightDark)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("DarkOrange")]
        public Color ButtonOrangeDarkLight
        {
            get { return (Color)this[nameof(ButtonOrangeDarkLight)]; }
            set { this[nameof(ButtonOrangeDarkLight)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Chocolate")]
        public Color ButtonOrangeDarkDark
        {
            get { return (Color)this[nameof(ButtonOrangeDarkDark)]; }
            set { this[nameof(ButtonOrangeDarkDark)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ControlDark")]
        public Color ButtonShadowColor
        {
            get { return (Color)this[nameof(ButtonShadowColor)]; }
            set { this[nameof(ButtonShadowColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("AppWorkspace")]
        public Color AppWorkspaceColor
        {
            get { return (Color)this[nameof(AppWorkspaceColor)]; }
            set { this[nameof(AppWorkspaceColor)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Window")]
        public Color BackgroundPanel
        {
            get { return (Color)this[nameof(BackgroundPanel)]; }
            set { this[nameof(BackgroundPanel)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ActiveBorder")]
        public Color TextControlBorder
        {
            get { return (Color)this[nameof(TextControlBorder)]; }
            set { this[nameof(TextControlBorder)] = value; }
        }
    }
}
