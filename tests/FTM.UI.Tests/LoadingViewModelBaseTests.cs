/*
 * Checks that a loading view model, once given a synchronization context as its Dispatcher, runs
 * the task from GetValue and sets State and Value from how that task ends: with a result, a fault
 * or a cancellation. Each test builds a TaskViewModel over a ready-made task and lets Load set
 * Dispatcher and wait for the "Value" notice before it inspects the model. The last test checks
 * that assigning Dispatcher again starts another load.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FTM.UI.FamilySearch;
using Xunit;

namespace FTM.UI.Tests
{
    public class LoadingViewModelBaseTests
    {
        // A view model as a host writes one: GetValue hands back the task the test sets.
        private class TaskViewModel : LoadingViewModelBase
        {
            /// <summary>
            /// Must be set before Dispatcher is assigned. The last test swaps it between loads so
            /// that the second load gets a task that never completes.
            /// </summary>
            public Task<object> Task { get; set; }

            protected override Task<object> GetValue()
            {
                return Task;
            }
        }

        // Runs each posted notice at once, on the poster's thread.
        private class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                // Running the callback inline delivers each notice synchronously on whatever
                // thread posts it, which is why the handler in Load locks its list.
                d(state);
            }
        }

        // Sets Dispatcher, which starts the load, and waits for the Value notice that ends it.
        private static (TaskViewModel, List<string>) Load(Task<object> task)
        {
            var vm = new TaskViewModel { Task = task };
            var notices = new List<string>();
            // The event is set on the "Value" notice, which these tests treat as the end of a
            // load.
            using var loaded = new ManualResetEventSlim();
            vm.PropertyChanged += (_, e) =>
            {
                // The lock guards the list because notices may be raised on a thread other than
                // the test's.
                lock (notices)
                {
                    notices.Add(e.PropertyName);
                }

                if (e.PropertyName == "Value")
                {
                    loaded.Set();
                }
            };

            // The handler is attached before this assignment so that the first State notice of the
            // load is not missed.
            vm.Dispatcher = new InlineContext();

            // The ten-second bound makes a hung load fail the test with a message instead of
            // blocking it.
            Assert.True(loaded.Wait(TimeSpan.FromSeconds(10)), "the load did not end");
            return (vm, notices);
        }

        [Fact]
        public void Result_GivesStateValueAndTheResult_WithNoticesThroughTheContext()
        {
            var result = new object();

            var (vm, notices) = Load(Task.FromResult(result));

            Assert.Equal(LoadingState.Value, vm.State);
            Assert.Same(result, vm.Value);
            // The test expects exactly two State notices followed by one Value notice, with Value
            // last, which is also the notice Load waits for.
            Assert.Equal(new[] { "State", "State", "Value" }, notices);
        }

        [Fact]
        public void Fault_GivesStateErrorAndTheTasksAggregateException()
        {
            var error = new InvalidOperationException("offline");

            var (vm, _) = Load(Task.FromException<object>(error));

            Assert.Equal(LoadingState.Error, vm.State);
            // Value holds the task's Exception, an AggregateException that wraps the thrown error,
            // not the error itself.
            Assert.Same(error, Assert.IsType<AggregateException>(vm.Value).InnerException);
        }

        [Fact]
        public void Cancellation_GivesStateErrorAndAFixedMessage()
        {
            var (vm, _) = Load(Task.FromCanceled<object>(new CancellationToken(true)));

            Assert.Equal(LoadingState.Error, vm.State);
            // A cancelled task's Exception is null, and the test expects this fixed text in Value
            // instead.
            Assert.Equal("There was a problem loading data.", vm.Value);
        }

        [Fact]
        public void SettingDispatcherAgain_StartsANewLoad()
        {
            var (vm, _) = Load(Task.FromResult<object>(1));
            // A task that never completes keeps the second load in Loading, so the state can be
            // checked right after the load starts.
            vm.Task = new TaskCompletionSource<object>().Task;

            // Assigning the same context back is expected to start a new load; nothing may skip it
            // because the value is unchanged.
            vm.Dispatcher = vm.Dispatcher;

            Assert.Equal(LoadingState.Loading, vm.State);
        }
    }
}
