/*
 * Provides weak event managers for left mouse button down and size changes, so a source does not
 * keep its listeners alive. Listener adapts a typed handler to IWeakEventListener. Each manager is
 * a per-type singleton that is created and registered on first access. The static AddListener and
 * RemoveListener route to it. WPF calls StartListening when a source gets its first listener and
 * StopListening after the last one is removed, and these hook or unhook DeliverEvent on the
 * concrete source type.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace SolreVex.Report.WeakEvents
{
	internal class LButtonDownManager : WeakEventManager
	{
		private static LButtonDownManager CurrentWeakEventManager
		{
			get
			{
				Type typeFromHandle = typeof(LButtonDownManager);
				LButtonDownManager lButtonDownManager = WeakEventManager.GetCurrentManager(typeFromHandle) as LButtonDownManager;
				// No manager is registered on first use, so one is created and registered for this
				// type, and later calls get the same instance.
				if (lButtonDownManager == null)
				{
					lButtonDownManager = new LButtonDownManager();
					WeakEventManager.SetCurrentManager(typeFromHandle, lButtonDownManager);
				}
				return lButtonDownManager;
			}
		}

		public static void AddListener(object source, IWeakEventListener listener)
		{
			LButtonDownManager.CurrentWeakEventManager.ProtectedAddListener(source, listener);
		}

		public static void RemoveListener(object source, IWeakEventListener listener)
		{
			LButtonDownManager.CurrentWeakEventManager.ProtectedRemoveListener(source, listener);
		}

		protected override void StartListening(object source)
		{
			// FlowDocument is not a UIElement, so it needs its own branch to reach its
			// MouseLeftButtonDown event.
			if (source is UIElement)
			{
				((UIElement)source).MouseLeftButtonDown += DeliverEvent;
				return;
			}
			if (source is System.Windows.Documents.FlowDocument)
			{
				((System.Windows.Documents.FlowDocument)source).MouseLeftButtonDown += DeliverEvent;
				return;
			}
			if (source is Window)
			{
				((Window)source).MouseLeftButtonDown += DeliverEvent;
			}
		}

		/// <summary>
		/// Mirrors StartListening type by type, so the handler removed is the same one that was
		/// attached.
		/// </summary>
		protected override void StopListening(object source)
		{
			if (source is UIElement)
			{
				((UIElement)source).MouseLeftButtonDown -= DeliverEvent;
				return;
			}
			if (source is System.Windows.Documents.FlowDocument)
			{
				((System.Windows.Documents.FlowDocument)source).MouseLeftButtonDown -= DeliverEvent;
				return;
			}
			if (source is Window)
			{
				((Window)source).MouseLeftButtonDown -= DeliverEvent;
			}
		}
	}
	internal class SizeChangeManager : WeakEventManager
	{
		private static SizeChangeManager CurrentWeakEventManager
		{
			get
			{
				Type typeFromHandle = typeof(SizeChangeManager);
				SizeChangeManager sizeChangeManager = WeakEventManager.GetCurrentManager(typeFromHandle) as SizeChangeManager;
				if (sizeChangeManager == null)
				{
					sizeChangeManager = new SizeChangeManager();
					WeakEventManager.SetCurrentManager(typeFromHandle, sizeChangeManager);
				}
				return sizeChangeManager;
			}
		}

		public static void AddListener(object source, IWeakEventListener listener)
		{
			SizeChangeManager.CurrentWeakEventManager.ProtectedAddListener(source, listener);
		}

		public static void RemoveListener(object source, IWeakEventListener listener)
		{
			SizeChangeManager.CurrentWeakEventManager.ProtectedRemoveListener(source, listener);
		}

		protected override void StartListening(object source)
		{
			if (source is FrameworkElement)
			{
				((FrameworkElement)source).SizeChanged += DeliverEvent;
				return;
			}
			if (source is Window)
			{
				((Window)source).SizeChanged += DeliverEvent;
			}
		}

		protected override void StopListening(object source)
		{
			if (source is FrameworkElement)
			{
				((FrameworkElement)source).SizeChanged -= DeliverEvent;
				return;
			}
			if (source is Window)
			{
				((Window)source).SizeChanged -= DeliverEvent;
			}
		}
	}
	internal class Listener<TEventArgs> : IWeakEventListener where TEventArgs : EventArgs
	{
		/// <summary>
		/// The manager holds the listener only weakly. The caller must keep this Listener
		/// referenced, or it can be collected and stop receiving events.
		/// </summary>
		private EventHandler<TEventArgs> realhandler;

		public string MethodName
		{
			get
			{
				return this.realhandler.Method.Name;
			}
		}

		public Listener(EventHandler<TEventArgs> handler)
		{
			// A null handler is logged and rejected with encoded exception 7000, so
			// ReceiveWeakEvent never calls a null delegate.
			if (handler == null)
			{
				App.DebugInfo("Error: Null event handle is not allowed.");
				throw new Utils.EncodedException(7000);
			}
			this.realhandler = handler;
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type manageType, object sender, EventArgs e)
		{
			// The cast assumes the delivered args are TEventArgs; a mismatch throws
			// InvalidCastException. Returning true reports the event as handled to the manager.
			this.realhandler(sender, (TEventArgs)((object)e));
			return true;
		}
	}
}
