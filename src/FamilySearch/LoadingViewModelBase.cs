/*
 * Base class for view models that load one value asynchronously. Setting Dispatcher starts
 * GetValue, and State goes from Loading to either Value or Error. Value then holds the result, an
 * error text or the exception. Change notices are posted through the synchronization context.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.UI.FamilySearch
{
    public abstract class LoadingViewModelBase : INotifyPropertyChanged
    {
        protected abstract Task<object> GetValue();

        /// <summary>
        /// Captured from the thread that constructs the object; it is null on a thread with no
        /// context.
        /// </summary>
        private SynchronizationContext _dispatcher = SynchronizationContext.Current;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notices are always posted to the context, so they run later on that context's thread.
        /// With a null context no notice is raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (_dispatcher != null)
            {
                _dispatcher.Post(
                    _ =>
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                        }
                    }, null);
            }
        }

        /// <summary>
        /// gets and sets the SynchronizationContext associated with this view model
        /// </summary>
        public SynchronizationContext Dispatcher
        {
            get { return _dispatcher; }
            // Every assignment starts a new load, including assigning the same context again.
            set { _dispatcher = value; OnInjected(); }
        }

        protected void OnInjected()
        {
            State = LoadingState.Loading;
            OnPropertyChanged("State");

            // State and Value are written inside the continuation; only the change notices go
            // through the context.
            GetValue().ContinueWith(r =>
            {
                // A cancelled task gives a fixed message, while a faulted one stores the task's
                // AggregateException as Value.
                if (r.Status == TaskStatus.Canceled)
                {
                    State = LoadingState.Error;
                    Value = "There was a problem loading data.";
                }
                else if (r.Status != TaskStatus.Faulted)
                {
                    State = LoadingState.Value;
                    Value = r.Result;
                }
                else
                {
                    State = LoadingState.Error;
                    Value = r.Exception;
                }
                OnPropertyChanged("State");
                OnPropertyChanged("Value");
            });
        }

        public object Value { get; private set; }
        public LoadingState State { get; private set; }
    }
}
