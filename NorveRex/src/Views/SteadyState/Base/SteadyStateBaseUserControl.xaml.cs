/*
 * A base WPF UserControl for the steady-state views, whose handlers move focus off a Telerik
 * RadNumericUpDown once the user finishes an input gesture on it. Each field has a
 * PreviewMouseLeftButtonUp handler that fires on a spin-button release and a PreviewKeyUp handler
 * that fires on Return in the inner text box; both call ChangeFocus. The voltage and current key
 * handlers raise IsValueEntered on the shared DeviceContext singleton only for the span of that
 * call. The trip-delay and DC-offset handlers clear their Is...ControlEnabled flag for the whole
 * handler. Send separately injects a synthetic key press through WPF input processing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;


namespace NorveRex.Views.SteadyState.Base
{
    public class SteadyStateBaseUserControl
        : UserControl
    {
        #region Protected Methods

        /// <summary>
        /// Builds a KeyDown event for the given key and pushes it through InputManager, so it goes
        /// through the normal preview and bubbling routes as if typed on the primary keyboard. The
        /// timestamp is passed as 0.
        /// </summary>
        public void Send(Key key)
        {
            // KeyEventArgs needs a keyboard device and a presentation source. Without either,
            // nothing is sent and the call silently does nothing.
            if (Keyboard.PrimaryDevice == null || Keyboard.PrimaryDevice.ActiveSource == null)
            {
                return;
            }

            KeyEventArgs e = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
                                 {
                                     RoutedEvent = Keyboard.KeyDownEvent
                                 };

            // ProcessInput raises the event on whatever element currently has keyboard focus, not
            // on this control.
            InputManager.Current.ProcessInput(e);
        }

        /// <summary>
        /// Method that changes the focus in this UserControl.
        /// </summary>
        /// <param name="control">The control</param>
        public void ChangeFocus(FrameworkElement control)
        {
            var element = control as FrameworkElement;
            // Parent is the logical parent, cast directly. It must be a FrameworkElement or null,
            // or the cast throws. The same holds for every ancestor visited in the loop below.
            var content = (FrameworkElement)element.Parent;

            // Walks up the logical tree to the first focusable ancestor. If none exists, content
            // ends as null and the logical focus within the scope is cleared instead.
            while (content != null && content != null && !content.Focusable)
            {
                content = (FrameworkElement)content.Parent;
            }

            // Sets logical focus inside the control's focus scope, such as the enclosing window,
            // to the ancestor found above. This does not move keyboard focus there.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(element), content);
            // Then removes keyboard focus entirely, so the numeric field, including its text box,
            // ends up without keyboard focus.
            Keyboard.ClearFocus();
        }

        protected void FrequencyRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null)
            {
                // Acts only when the release came from a RepeatButton, meaning one of the spin
                // arrows, and the field holds a value. A release over the text part, or while the
                // value is null, leaves focus in place.
                if (senderNumericUpDown.Value.HasValue &&
                    e.OriginalSource is RepeatButton)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }
        }

        protected void FrequencyRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            var senderNumericUpDown = sender as RadNumericUpDown;

            // ContentText is the text currently shown. An empty field is skipped, so pressing
            // Return on a blank field keeps focus there.
            if (senderNumericUpDown != null && !string.IsNullOrEmpty(senderNumericUpDown.ContentText))
            {
                // Only Return raised from the embedded TextBox counts. Return raised from any
                // other part of the control does nothing.
                if (e.Key == Key.Return && e.OriginalSource is TextBox)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }
        }

        protected void FrequencyRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null)
            {
                if (senderNumericUpDown.Value.HasValue &&
                    e.OriginalSource is RepeatButton)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }
        }

        protected void VoltageRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null && !string.IsNullOrEmpty(senderNumericUpDown.ContentText))
            {
                if (e.Key == Key.Return && e.OriginalSource is TextBox)
                {
                    // The flag is true only while ChangeFocus runs. Any code that reacts
                    // synchronously to the focus change sees true, and once the handler returns it
                    // is false again.
                    PresentationEntities.DeviceContext.Instance.SteadyState.Voltage.IsValueEntered = true;

                    this.ChangeFocus(senderNumericUpDown);

                    PresentationEntities.DeviceContext.Instance.SteadyState.Voltage.IsValueEntered = false;
                }
            }
        }

        protected void VoltageRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        protected void CurrentRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null)
            {
                if (senderNumericUpDown.Value.HasValue &&
                    e.OriginalSource is RepeatButton)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }
        }

        protected void CurrentRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null && !string.IsNullOrEmpty(senderNumericUpDown.ContentText))
            {
                if (e.Key == Key.Return && e.OriginalSource is TextBox)
                {
                    // Same pattern as for voltage: IsValueEntered on Current is true only during
                    // the ChangeFocus call below.
                    PresentationEntities.DeviceContext.Instance.SteadyState.Current.IsValueEntered = true;

                    this.ChangeFocus(senderNumericUpDown);

                    PresentationEntities.DeviceContext.Instance.SteadyState.Current.IsValueEntered = false;
                }
            }
        }

        protected void CurrentRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        protected void CurrentTripDelayRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared before any check and set back to true at the end whichever branch runs. It
            // therefore ends true even if it was false before the release.
            PresentationEntities.DeviceContext.Instance.SteadyState.IsTripDelayControlEnabled = false;

            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null)
            {
                if (senderNumericUpDown.Value.HasValue &&
                    e.OriginalSource is RepeatButton)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }

            PresentationEntities.DeviceContext.Instance.SteadyState.IsTripDelayControlEnabled = true;
        }

        protected void CurrentTripDelayRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // As with the mouse handler, the trip-delay flag is false for the whole key handling.
            // It is restored to true on every path, including keys other than Return.
            PresentationEntities.DeviceContext.Instance.SteadyState.IsTripDelayControlEnabled = false;

            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null && !string.IsNullOrEmpty(senderNumericUpDown.ContentText))
            {
                if (e.Key == Key.Return && e.OriginalSource is TextBox)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }

            PresentationEntities.DeviceContext.Instance.SteadyState.IsTripDelayControlEnabled = true;
        }

        protected void CurrentTripDelayRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        protected void DcOffsetRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The DC-offset flag follows the trip-delay pattern: false for the duration of the
            // handler, then forced back to true.
            PresentationEntities.DeviceContext.Instance.SteadyState.IsDCOffsetControlEnabled = false;

            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null)
            {
                if (senderNumericUpDown.Value.HasValue &&
                    e.OriginalSource is RepeatButton)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }

            PresentationEntities.DeviceContext.Instance.SteadyState.IsDCOffsetControlEnabled = true;
        }

        protected void DcOffsetRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Every key release on this field briefly toggles IsDCOffsetControlEnabled off and on,
            // even when the key is not Return or the text is empty.
            PresentationEntities.DeviceContext.Instance.SteadyState.IsDCOffsetControlEnabled = false;

            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null && !string.IsNullOrEmpty(senderNumericUpDown.ContentText))
            {
                if (e.Key == Key.Return && e.OriginalSource is TextBox)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }

            PresentationEntities.DeviceContext.Instance.SteadyState.IsDCOffsetControlEnabled = true;
        }

        protected void DcOffsetRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        protected void PhaseAngleRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Phase angle has no shared-state flag: a spin-arrow release with a value present only
            // moves focus away.
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null)
            {
                if (senderNumericUpDown.Value.HasValue &&
                    e.OriginalSource is RepeatButton)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }
        }

        protected void PhaseAngleRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Same Return-in-TextBox rule as the other fields, with no DeviceContext side effects.
            var senderNumericUpDown = sender as RadNumericUpDown;

            if (senderNumericUpDown != null && !string.IsNullOrEmpty(senderNumericUpDown.ContentText))
            {
                if (e.Key == Key.Return && e.OriginalSource is TextBox)
                {
                    this.ChangeFocus(senderNumericUpDown);
                }
            }
        }

        protected void PhaseAngleRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void SetIncrementIndex(TextBox textBox, RadNumericUpDown radNumericUpDown)
        {
            int position = textBox.CaretIndex;

            switch (position)
            {
                case 1:
                    radNumericUpDown.SmallChange = 10;
                    break;
                case 2:
                    radNumericUpDown.SmallChange = 1;
                    break;
                case 4:
                    radNumericUpDown.SmallChange = 0.1;
                    break;
                case 5:
                    radNumericUpDown.SmallChange = 0.01;
                    break;
            }
        }

        #endregion Private Methods
    }
}
