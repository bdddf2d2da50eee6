using System.Windows;
using System.Windows.Controls.Primitives;

namespace SolreVex.Report.WeakEvents
{
	/// <summary>Manages the listeners for the <see cref="ToggleButton.Unchecked"/> event
	/// and the propagation of the event to them.</summary>
	public sealed class UnCheckManager : WeakEventManager
	{
		/// <summary>Gets the manager for the current thread.</summary>
		private static UnCheckManager CurrentWeakEventManager
		{
			// One manager is kept per type for the current thread and is created on first use.
			get
			{
				var type = typeof(UnCheckManager);
				if (GetCurrentManager(type) is not UnCheckManager manager)
				{
					manager = new UnCheckManager();
					SetCurrentManager(type, manager);
				}

				return manager;
			}
		}

		/// <summary>Adds a listener for the <see cref="ToggleButton.Unchecked"/> event attached to the source.</summary>
		/// <param name="source">The source.</param>
		/// <param name="listener">The listener.</param>
		public static void AddListener(object source, IWeakEventListener listener)
		{
			// The listener is held weakly, so the toggle button does not keep it alive.
			CurrentWeakEventManager.ProtectedAddListener(source, listener);
		}

		/// <summary>Removes a listener for the <see cref="ToggleButton.Unchecked"/> event attached to the source.</summary>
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
			// Only a ToggleButton is hooked; any other source gets no handler, and its listeners
			// are never called.
			if (source is ToggleButton eventSource)
				eventSource.Unchecked += DeliverEvent;
		}

		/// <summary>Stops listening for the event on the given source.</summary>
		/// <param name="source">The source.</param>
		protected override void StopListening(object source)
		{
			// Must mirror StartListening so the handler added there is the one removed.
			if (source is ToggleButton eventSource)
				eventSource.Unchecked -= DeliverEvent;
		}
	}
}
