/*
 * Stand-in for the outside assembly System.Windows.Interactivity: a behaviour that is attached to
 * one element and reacts to it until it is detached.
 */

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : Freezable where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
