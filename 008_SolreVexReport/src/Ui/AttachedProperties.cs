/*
 * Defines a bool attached property that, when it changes from true to false on a RibbonTextBox,
 * copies the box's current text into the TextBoxData set as its DataContext. The Get/Set pair is
 * the accessor form WPF expects for the registered property, and the changed callback does the
 * copy. Other element types and other DataContext types are ignored.
 */
using System.Windows;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// The attribute is used for setting when the focus is lost.
    /// </summary>
    public class AttachedProperties : DependencyObject
    {
        public static bool GetLostKeyboardFocus(DependencyObject d)
        {
            return (bool)d.GetValue(LostKeyboardFocusProperty);
        }

        public static void SetLostKeyboardFocus(DependencyObject d, bool value)
        {
            d.SetValue(LostKeyboardFocusProperty, value);
        }

        public static readonly DependencyProperty LostKeyboardFocusProperty =
            DependencyProperty.RegisterAttached("LostKeyboardFocus", typeof(bool), typeof(AttachedProperties),
            new PropertyMetadata(false, LostKeyboardFocusCallback));

        /// <summary>
        /// The callback function invoked when focus is lost.
        /// </summary>
        private static void LostKeyboardFocusCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;

            // Only a true-to-false change copies the text, so the property has to be set back to
            // true before a later change to false can copy again.
            if ((newValue != oldValue) && (!newValue))
            {
                var ribbonTB = d as System.Windows.Controls.Ribbon.RibbonTextBox;
                if (ribbonTB != null)
                {
                    var text = ribbonTB.Text;

                    var td = ribbonTB.DataContext as ViewModel.TextBoxData;
                    if (td != null)
                    {
                        td.Text = text;
                    }
                }
            }
        }
    }
}
