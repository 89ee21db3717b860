/*
 * A split drop-down button whose menu is a ContextMenu built in code and fed by the
 * DropDownMenuItems list through a binding. When Command is null, any click on the toggle opens
 * the menu. When Command is set, only a click landing on the Border named "arrowBorder" opens it,
 * and any other click runs the command instead. The toggle that was clicked is stored and shared
 * by the click handler, the placement callback and the Closed handler, so its checked state
 * follows whether the menu is open. Disabling the control closes the menu.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace FTM.UI.Controls
{
    /// <summary>
    /// DropDownButton control
    /// </summary>
    public partial class DropDownButton : UserControl
    {
        /// <summary>
        /// Registered without a default value; the constructor gives each instance its own list.
        /// </summary>
        public static readonly DependencyProperty DropDownMenuItemsProperty =
            DependencyProperty.Register("DropDownMenuItems", typeof(List<UIElement>), typeof(DropDownButton));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(DropDownButton));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// Defaults to true, as do IsDropDownMenuEnabled, UseLinkStyle and ShowSeparator;
        /// UseLargerProgressRing defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool),
            typeof(DropDownButton), new PropertyMetadata(true));

        public bool UseLargerProgressRing
        {
            get { return (bool)GetValue(UseLargerProgressRingProperty); }
            set { SetValue(UseLargerProgressRingProperty, value); }
        }

        public static readonly DependencyProperty UseLargerProgressRingProperty =
            DependencyProperty.Register("UseLargerProgressRing", typeof(bool), typeof(DropDownButton));


        public bool IsDropDownMenuEnabled
        {
            get { return (bool)GetValue(IsDropDownMenuEnabledProperty); }
            set { SetValue(IsDropDownMenuEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsDropDownMenuEnabledProperty =
            DependencyProperty.Register("IsDropDownMenuEnabled", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));

        public bool UseLinkStyle
        {
            get { return (bool)GetValue(UseLinkStyleProperty); }
            set { SetValue(UseLinkStyleProperty, value); }
        }

        public static readonly DependencyProperty UseLinkStyleProperty =
            DependencyProperty.Register("UseLinkStyle", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(DropDownButton), new PropertyMetadata(new CornerRadius(3)));

        public double ArrowButtonWidth
        {
            get { return (double)GetValue(ArrowButtonWidthProperty); }
            set { SetValue(ArrowButtonWidthProperty, value); }
        }

        public static readonly DependencyProperty ArrowButtonWidthProperty =
            DependencyProperty.Register("ArrowButtonWidth", typeof(double), typeof(DropDownButton), new PropertyMetadata(12.0));

        public bool ShowSeparator
        {
            get { return (bool)GetValue(ShowSeparatorProperty); }
            set { SetValue(ShowSeparatorProperty, value); }
        }

        public static readonly DependencyProperty ShowSeparatorProperty =
            DependencyProperty.Register("ShowSeparator", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));

        public AlignmentX DropDownAlignment
        {
            get { return (AlignmentX)GetValue(DropDownAlignmentProperty); }
            set { SetValue(DropDownAlignmentProperty, value); }
        }

        public static readonly DependencyProperty DropDownAlignmentProperty =
            DependencyProperty.Register("DropDownAlignment", typeof(AlignmentX), typeof(DropDownButton), new PropertyMetadata(AlignmentX.Right));

        /// <summary>
        /// The menu is created once per control. The arrowButton field is only set by a click, and
        /// the menu only opens from a click, so it is set before the placement callback reads it.
        /// </summary>
        ContextMenu menu;
        ToggleButton arrowButton;

        public DropDownButton()
        {
            // Assigned before InitializeComponent, so a list already exists while the markup
            // loads.
            DropDownMenuItems = new List<UIElement>();
            InitializeComponent();
            menu = new ContextMenu();
            // The binding names this control as Source because a ContextMenu opens in its own
            // popup tree and does not see the control's DataContext.
            menu.SetBinding(ContextMenu.ItemsSourceProperty, new Binding("DropDownMenuItems") { Source = this });
            menu.MinHeight = 20;
            menu.MinWidth = 50;
            // Custom placement makes WPF ask CustomPopupPlacementCallback where to position the
            // menu each time it opens.
            menu.Placement = PlacementMode.Custom;
            menu.HasDropShadow = true;
            menu.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(CustomPopupPlacementCallback);
            menu.Closed += Menu_Closed;
            IsEnabledChanged += Menu_IsEnabledChanged;
        }

        /// <summary>
        /// Unchecks the toggle however the menu closed, so the toggle does not stay pressed after
        /// the menu is dismissed.
        /// </summary>
        void Menu_Closed(object sender, RoutedEventArgs e)
        {
            if (arrowButton != null)
                arrowButton.IsChecked = false;
        }

        /// <summary>
        /// When the control becomes disabled, an open menu is closed; the Closed handler then
        /// unchecks the toggle.
        /// </summary>
        void Menu_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                menu.IsOpen = false;
        }

        public List<UIElement> DropDownMenuItems
        {
            get { return (List<UIElement>)GetValue(DropDownMenuItemsProperty); }
            set { SetValue(DropDownMenuItemsProperty, value); }
        }

        void btnDropDown_Click(object sender, RoutedEventArgs e)
        {
            arrowButton = (ToggleButton)sender;
            // The flag is true when there is no Command, or when the mouse is directly over the
            // Border named "arrowBorder". For example, with a Command set, a click over the
            // button's text gives false and runs the command without opening the menu.
            bool isMainButton = (Command == null || Mouse.DirectlyOver as Border != null && (Mouse.DirectlyOver as Border).Name == "arrowBorder");
            if (IsDropDownMenuEnabled && isMainButton)
            {
                if (arrowButton != null)
                    arrowButton.IsChecked = true;
                menu.PlacementTarget = arrowButton;
                menu.IsOpen = true;
            }
            else
                arrowButton.IsChecked = false;
            // The command is called with a null parameter and only runs if CanExecute(null)
            // returns true.
            if (!isMainButton)
            {
                if (Command != null && Command.CanExecute(null))
                    Command.Execute(null);
            }
        }

        /// <summary>
        /// For Right alignment with a 120-wide popup and a 20-wide button, x = -120 + 20 + 5 = -95.
        /// The popup then ends at 25, which is 5 past the button's right edge. Center halves this
        /// to -47.5, and Left gives 0.
        /// </summary>
        CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            var xOffset = DropDownAlignment == AlignmentX.Right ? (-popupSize.Width + arrowButton.ActualWidth + 5) :
                        DropDownAlignment == AlignmentX.Center ? ((-popupSize.Width + arrowButton.ActualWidth + 5) / 2) :
                        0d;
            Point bottom = new Point(xOffset, arrowButton.ActualHeight + 1);
            Point top = new Point(xOffset, -popupSize.Height - 1);

            CustomPopupPlacement below = new CustomPopupPlacement(bottom, PopupPrimaryAxis.Vertical);
            CustomPopupPlacement above = new CustomPopupPlacement(top, PopupPrimaryAxis.Vertical);

            // WPF tries these placements in order, so the menu opens 1 pixel below the button and
            // moves 1 pixel above it only when there is no room below.
            return new CustomPopupPlacement[] { below, above };
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }
}
