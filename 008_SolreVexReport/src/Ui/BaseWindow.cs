/*
 * Gives every derived window an optional shared style and a custom title bar with drag, minimize,
 * maximize/restore and close. OnApplyTemplate finds the titleBorder, btnMin, btnMax and btnClose
 * parts of the "windowTemplate" resource in this window. It registers a Listener for each part
 * with a manager from the WeakEvents namespace and records the button listeners in a set. When the
 * window closes, BaseWindow_Closed uses that set to remove the same listeners from the matching
 * managers, then unregisters its own close listener.
 */
using SolreVex.Report.WeakEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SolreVex.Report.Ui
{
    public class BaseWindow : Window
    {
        public BaseWindow()
            : base()
        {
            // The style is applied only when the resource exists; otherwise the window keeps its
            // default style.
            if (null != Application.Current.TryFindResource("windowStyle"))
            {
                this.Style = (Style)Application.Current.TryFindResource("windowStyle");
            }

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Kept in a field so that the same Listener instance can later be passed to
            // RemoveListener.
            this.closeWeakEvent = new Listener<EventArgs>(this.BaseWindow_Closed);
            ClosedManager.AddListener(this, this.closeWeakEvent);
                
            this.buttonWeakEventSet = new HashSet<KeyValuePair<UIElement, Listener<RoutedEventArgs>>>();
        }

        /// <summary>
        /// Pairs each template element with one listener; btnMax appears twice, once for its
        /// Checked handler and once for its Unchecked handler.
        /// </summary>
        private HashSet<KeyValuePair<UIElement, Listener<RoutedEventArgs>>> buttonWeakEventSet;
        /// <summary>
        /// Set only in OnApplyTemplate; it stays null when no "windowTemplate" resource is found.
        /// </summary>
        private Listener<MouseEventArgs> mouseMoveWeakEvent;
        private Listener<EventArgs> closeWeakEvent;
        private void BaseWindow_Closed(object sender, EventArgs e)
        {
            ControlTemplate windowTemplate = (ControlTemplate)Application.Current.TryFindResource("windowTemplate");
            // Without the template, OnApplyTemplate registered nothing, so there is nothing to
            // remove here.
            if (null == windowTemplate)
            {
                return;
            }

            FrameworkElement titleBorder = (FrameworkElement)windowTemplate.FindName("titleBorder", this);
            MouseMoveManager.RemoveListener(titleBorder, this.mouseMoveWeakEvent);

            foreach (KeyValuePair<UIElement, Listener<RoutedEventArgs>> pairs in this.buttonWeakEventSet)
            {
                // The manager is chosen from the handler's method name. "Unchecked" is tested
                // before "Checked" because "btnMax_Unchecked" also contains "Checked"; in the
                // other order its listener would go to CheckManager instead of UnCheckManager.
                if ((pairs.Value.MethodName).Contains("Click"))
                {
                    ClickManager.RemoveListener(pairs.Key, pairs.Value);
                }
                else if ((pairs.Value.MethodName).Contains("Unchecked"))
                {
                    UnCheckManager.RemoveListener(pairs.Key, pairs.Value);
                }
                else if ((pairs.Value.MethodName).Contains("Checked"))
                {
                    CheckManager.RemoveListener(pairs.Key, pairs.Value);
                }
            }

            // Emptying the set drops the references to the template buttons and their listeners.
            this.buttonWeakEventSet.Clear();
            ClosedManager.RemoveListener(this, this.closeWeakEvent);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ControlTemplate windowTemplate = (ControlTemplate)Application.Current.TryFindResource("windowTemplate");
            
            if (null == windowTemplate)
            {
                return;
            }

            // FindName with this as the templated parent returns the element in this window's own
            // copy of the template.
            FrameworkElement titleBorder = (FrameworkElement)windowTemplate.FindName("titleBorder", this);
            this.mouseMoveWeakEvent = new Listener<MouseEventArgs>(this.titleBorder_MouseMove);
            MouseMoveManager.AddListener(titleBorder, this.mouseMoveWeakEvent);

            Button btnMin = (Button)windowTemplate.FindName("btnMin", this);
            Listener<RoutedEventArgs> minWeakEvent = new Listener<RoutedEventArgs>(this.btnMin_Click);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(btnMin, minWeakEvent));
            ClickManager.AddListener(btnMin, minWeakEvent);

            ToggleButton btnMax = (ToggleButton)windowTemplate.FindName("btnMax", this);
            Listener<RoutedEventArgs> maxCheckWeakEvent = new Listener<RoutedEventArgs>(this.btnMax_Checked);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(btnMax, maxCheckWeakEvent));
            CheckManager.AddListener(btnMax, maxCheckWeakEvent);

            // A second listener on the same toggle, so one button covers both maximize and
            // restore.
            Listener<RoutedEventArgs> maxUnCheckWeakEvent = new Listener<RoutedEventArgs>(this.btnMax_Unchecked);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(btnMax, maxUnCheckWeakEvent));
            UnCheckManager.AddListener(btnMax, maxUnCheckWeakEvent);

            Button btnClose = (Button)windowTemplate.FindName("btnClose", this);
            Listener<RoutedEventArgs> closeWeakEvent = new Listener<RoutedEventArgs>(this.btnClose_Click);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(btnClose, closeWeakEvent));
            ClickManager.AddListener(btnClose, closeWeakEvent);
        }

        private void btnMax_Unchecked(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
        }

        private void btnMax_Checked(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void titleBorder_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove needs the left button to be held down, so mouse moves without it are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
