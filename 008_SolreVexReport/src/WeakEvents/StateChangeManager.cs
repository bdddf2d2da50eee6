using System.Windows;

namespace SolreVex.Report.WeakEvents
{
	/// <summary>Manages the listeners for the <see cref="Window.StateChanged"/> events
	/// and the propagation of the events to them.</summary>
	internal class StateChangeManager : WeakEventManager
	{
		/// <summary>Gets the manager for the current thread.</summary>
		private static StateChangeManager CurrentWeakEventManager
		{
			// One manager is kept per type for the current thread and is created on first use.
			get
			{
				var type = typeof(StateChangeManager);
				if (GetCurrentManager(type) is not StateChangeManager manager)
				{
					manager = new StateChangeManager();
					SetCurrentManager(type, manager);
				}

				return manager;
			}
		}

		/// <summary>Adds a listener for the <see cref="Window.StateChanged"/> event attached to the source.</summary>
		/// <param name="source">The source.</param>
		/// <param name="listener">The listener.</param>
		public static void AddListener(object source, IWeakEventListener listener)
		{
			// The listener is held weakly, so it can be collected while the window still exists.
			CurrentWeakEventManager.ProtectedAddListener(source, listener);
		}

		/// <summary>Removes a listener for the <see cref="Window.StateChanged"/> event attached to the source.</summary>
		/// <param name="source">The source.</param>
		/// <param name="listener">The listener.</param>
		public static void RemoveListener(object source, IWeakEventListener listener)
		{
			CurrentWeakEventManager.ProtectedRemoveListener(source, listener);
		}

		/// <summary>Starts listening for the event on the given source.</summary>
		/// <param name="source"></param>
		protected override void StartListening(object source)
		{
			// Only a Window raises StateChanged here; any other source gets no handler, and its
			// listeners are never called.
			if (source is Window eventSource)
				eventSource.StateChanged += DeliverEvent;
		}

		/// <summary>Stops listening for the event on the given source.</summary>
		/// <param name="source">The source.</param>
		protected override void StopListening(object source)
		{
			// Must mirror StartListening so the handler added there is the one removed.
			if (source is Window eventSource)
				eventSource.StateChanged -= DeliverEvent;
		}
	}
}
