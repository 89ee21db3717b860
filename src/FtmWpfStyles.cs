/*
 * Exposes colour brushes for binding. Each brush is built from the setting on Settings.Default
 * whose name matches the property, converted from System.Drawing.Color to a media colour and
 * cached under that name. When a setting changes, its cached brush is dropped and a change
 * notification is raised, so bindings fetch a new brush. A change to either of the two dark
 * colours also recolours the selected-item gradient in place. One shared instance is created with
 * the class and keeps listening to settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.ViewModels;

namespace FTM.UI
{
    public class FtmWpfStyles : ViewModelBase
    {
        #region Properties / Indexers

        /// <summary>
        /// Keyed by property name and filled lazily by GetBrush. Each key must match a property
        /// name on Settings.Default.
        /// </summary>
        private Dictionary<string, SolidColorBrush> _brushes = new Dictionary<string, SolidColorBrush>();

        /// <summary>
        /// Singleton instance of this class.
        /// </summary>
        public static FtmWpfStyles Instance { get; } = new FtmWpfStyles();

        /// <summary>
        /// Each getter passes its own name through CallerMemberName. A getter whose name has no
        /// matching setting fails when the setting is looked up.
        /// </summary>
        public SolidColorBrush ControlTextColor { get { return GetBrush(); } }

        public SolidColorBrush ControlTextSoft { get { return GetBrush(); } }

        public SolidColorBrush ControlTextAlert { get { return GetBrush(); } }

        public SolidColorBrush ControlDarkDarkColor { get { return GetBrush(); } }

        public SolidColorBrush ControlDarkColor { get { return GetBrush(); } }

        public SolidColorBrush ControlColor { get { return GetBrush(); } }

        public SolidColorBrush ControlLightColor { get { return GetBrush(); } }

        public SolidColorBrush GrayTextColor { get { return GetBrush(); } }

        public SolidColorBrush ActiveBorderColor { get { return GetBrush(); } }

        public SolidColorBrush HighlightColor { get { return GetBrush(); } }

        public SolidColorBrush HighlightTextColor { get { return GetBrush(); } }

        public SolidColorBrush ButtonOrangeLightLight { get { return GetBrush(); } }

        public SolidColorBrush ButtonOrangeLightDark { get { return GetBrush(); } }

        public SolidColorBrush ButtonOrangeDarkLight { get { return GetBrush(); } }

        public SolidColorBrush ButtonOrangeDarkDark { get { return GetBrush(); } }

        public SolidColorBrush ButtonShadowColor { get { return GetBrush(); } }

        public SolidColorBrush AppWorkspaceColor { get { return GetBrush(); } }

        public SolidColorBrush BackgroundPanel { get { return GetBrush(); } }

        public SolidColorBrush TextControlBorder { get { return GetBrush(); } }

        /// <summary>
        /// This brush is not kept in the dictionary. It is created once and then changed in place,
        /// so everything already holding it sees new colours.
        /// </summary>
        public LinearGradientBrush SelectedItemBrush { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        protected FtmWpfStyles()
        {
            // An angle of 90 gives a vertical gradient from ControlDarkColor at the top to
            // ControlDarkDarkColor at the bottom. Reading these two properties here also caches
            // both brushes.
            SelectedItemBrush = new LinearGradientBrush(ControlDarkColor.Color, ControlDarkDarkColor.Color, 90);

            Settings.Default.PropertyChanged += DefaultOnPropertyChanged;
        }
        #endregion

        #region Methods / Functions

        private void DefaultOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only names already cached are removed and announced. A brush that has never been
            // read has nothing to invalidate.
            if (_brushes.ContainsKey(propertyChangedEventArgs.PropertyName))
            {
                _brushes.Remove(propertyChangedEventArgs.PropertyName);
                RaisePropertyChanged(propertyChangedEventArgs.PropertyName);
            }

            // This runs after the removal above, so UpdateSelectedItemBrush reads brushes rebuilt
            // from the new setting values.
            switch (propertyChangedEventArgs.PropertyName)
            {
                case nameof(ControlDarkDarkColor):
                case nameof(ControlDarkColor):
                    UpdateSelectedItemBrush();
                    break;
            }
        }

        private System.Drawing.Color GetColorFromSettings([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The setting is found by reflection. A missing property or a value that is not a
            // Color throws.
            return (System.Drawing.Color)Settings.Default.GetType().GetProperty(propertyName).GetValue(Settings.Default);
        }

        private SolidColorBrush GetBrush([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (!_brushes.ContainsKey(propertyName))
            {
                var brush = new SolidColorBrush(GetColorFromSettings(propertyName).ToMediaColor());
                _brushes[propertyName] = brush;
                return brush;
            }

            return _brushes[propertyName];
        }

        private void UpdateSelectedItemBrush()
        {
            // The first and last stops are the two made by the constructor. Only their colours
            // change, and the brush object stays the same.
            SelectedItemBrush.GradientStops.First().Color = ControlDarkColor.Color;
            SelectedItemBrush.GradientStops.Last().Color = ControlDarkDarkColor.Color;
            RaisePropertyChanged(nameof(SelectedItemBrush));
        }
        #endregion
    }
}
