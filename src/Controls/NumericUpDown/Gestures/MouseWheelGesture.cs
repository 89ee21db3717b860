/*
 * Mouse gesture that matches wheel input by the sign of its delta, so commands can be bound
 * separately to scrolling up and down. Matches first requires the base MouseGesture check to pass
 * and the event to be MouseWheelEventArgs, then compares Delta with zero according to Direction.
 */
using System.Windows.Input;

namespace FTM.UI.Controls.NumericUpDown.Gestures
{
    public class MouseWheelGesture : MouseGesture
    {
        public enum WheelDirection
        {
            None,
            Up,
            Down
        }

        /// <summary>
        /// Defaults to None, which matches only a zero delta.
        /// </summary>
        public MouseWheelGesture.WheelDirection Direction { get; set; }

        public MouseWheelGesture() : base(MouseAction.WheelClick)
        {
        }

        public MouseWheelGesture(ModifierKeys modifiers) : base(MouseAction.WheelClick, modifiers)
        {
        }

        /// <summary>
        /// Each access builds a new gesture with no modifier keys.
        /// </summary>
        public static MouseWheelGesture WheelUp
        {
            get => new MouseWheelGesture {Direction = WheelDirection.Up};
        }

        public static MouseWheelGesture WheelDown
        {
            get => new MouseWheelGesture {Direction = WheelDirection.Down};
        }

        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            if (!base.Matches(targetElement, inputEventArgs))
                return false;

            if (!(inputEventArgs is MouseWheelEventArgs))
                return false;

            var wheelDeltaArgs = (MouseWheelEventArgs) inputEventArgs;

            switch (Direction)
            {
                case WheelDirection.None:
                    return wheelDeltaArgs.Delta == 0;
                case WheelDirection.Up:
                    return wheelDeltaArgs.Delta > 0;
                case WheelDirection.Down:
                    return wheelDeltaArgs.Delta < 0;
            }

            return false;
        }
    }
}
