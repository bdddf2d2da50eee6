using System.Windows;

namespace SolreVex.Report.WeakEvents
{
	/// <summary>Manages the listeners for the <see cref="UIElement.PreviewMouseDown"/> event
	/// and the propagation of the event to them.</summary>
	internal class PreMouseDownManager : WeakEventManager
	{
		/// <summary>Gets the manager for the current thread.</summary>
		private static PreMouseDownManager CurrentWeakEventManager
		{
			// One manager is kept per type for the current thread and is created on first use.
			get
			{
				var type = typeof(PreMouseDownManager);
				if (GetCurrentManager(type) is not PreMouseDownManager manager)
				{
					manager = new PreMouseDownManager();
					SetCurrentManager(type, manager);
				}

				return manager;
			}
		}

		/// <summary>Adds a listener for the <see cref="UIElement.PreviewMouseDown"/> event attached to the source.</summary>
		/// <param name="source">The source.</param>
		/// <param name="listener">The listener.</param>
		public static void AddListener(object source, IWeakEventListener listener)
		{
			// The listener is held weakly, so the source does not keep it alive; this fires for
			// any mouse button.
			CurrentWeakEventManager.ProtectedAddListener(source, listener);
		}

		/// <summary>Removes a listener for the <see cref="UIElement.PreviewMouseDown"/> event attached to the source.</summary>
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
			// Only UIElement and Window sources are hooked; any other source gets no handler, and
			// its listeners are never called.
			if (source is UIElement uieElement)
				uieElement.PreviewMouseDown += DeliverEvent;
			else if (source is Window eventSource)
				eventSource.PreviewMouseDown += DeliverEvent;
		}

		/// <summary>Stops listening for the event on the given source.</summary>
		/// <param name="source">The source.</param>
		protected override void StopListening(object source)
		{
			// Must test types in the same order as StartListening so the same handler is removed.
			if (source is UIElement uieElement)
				uieElement.PreviewMouseDown -= DeliverEvent;
			else if (source is Window eventSource)
				eventSource.PreviewMouseDown -= DeliverEvent;
		}
	}
}
