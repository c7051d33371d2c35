// Stands in for Telerik UI for WPF: the predefined Alert, Confirm and Prompt dialogs.
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shows the predefined dialogs. Each call is modal: it returns once the user has answered and
    /// <see cref="DialogParameters.Closed"/> has been told the answer.
    /// </summary>
    public static class RadWindow
    {
        /// <summary>
        /// Shows a message with an OK button.
        /// </summary>
        public static void Alert(object content)
        {
            Alert(new DialogParameters { Content = content });
        }

        /// <summary>
        /// Shows a message with an OK button, as the parameters describe.
        /// </summary>
        public static void Alert(DialogParameters dialogParameters)
        {
            DialogWindow.Open(dialogParameters, DialogKind.Alert);
        }

        /// <summary>
        /// Asks a question with OK and Cancel buttons, as the parameters describe.
        /// </summary>
        public static void Confirm(DialogParameters dialogParameters)
        {
            DialogWindow.Open(dialogParameters, DialogKind.Confirm);
        }

        /// <summary>
        /// Asks for a line of text, starting from the given default answer.
        /// </summary>
        public static void Prompt(object content, EventHandler<WindowClosedEventArgs> closed, string defaultPromptResult)
        {
            DialogWindow.Open(new DialogParameters { Content = content, Closed = closed, DefaultPromptResultValue = defaultPromptResult }, DialogKind.Prompt);
        }
    }

    /// <summary>
    /// What a predefined dialog shows and whom it tells the answer.
    /// </summary>
    public class DialogParameters
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// Gets or sets the title of the dialog.
        /// </summary>
        public object Header { get; set; }

        /// <summary>
        /// Gets or sets the text of the OK button.
        /// </summary>
        public object OkButtonContent { get; set; }

        /// <summary>
        /// Gets or sets the text of the Cancel button.
        /// </summary>
        public object CancelButtonContent { get; set; }

        /// <summary>
        /// Gets or sets the text a prompt starts with.
        /// </summary>
        public string DefaultPromptResultValue { get; set; }

        /// <summary>
        /// Gets or sets the window the dialog belongs to and is centred on.
        /// </summary>
        public ContentControl Owner { get; set; }

        /// <summary>
        /// Gets or sets the handler told the answer when the dialog closes.
        /// </summary>
        public EventHandler<WindowClosedEventArgs> Closed { get; set; }
    }

    /// <summary>
    /// The answer of a closed dialog.
    /// </summary>
    public class WindowClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets true for OK, false for Cancel and null when the dialog was closed otherwise.
        /// </summary>
        public bool? DialogResult { get; set; }

        /// <summary>
        /// Gets or sets the text a prompt was answered with, or null when it was cancelled.
        /// </summary>
        public string PromptResult { get; set; }
    }
}

namespace Telerik.Windows.Controls.Navigation
{
    /// <summary>
    /// The kinds of predefined dialog.
    /// </summary>
    public enum DialogKind
    {
        /// <summary>A message with an OK button.</summary>
        Alert,

        /// <summary>A question with OK and Cancel buttons.</summary>
        Confirm,

        /// <summary>A text box with OK and Cancel buttons.</summary>
        Prompt,
    }

    /// <summary>
    /// The window of a predefined dialog, built in code, shown modally.
    /// </summary>
    public class DialogWindow : Window
    {
        private readonly DialogParameters parameters;
        private readonly TextBox promptBox;
        private bool? result;

        private DialogWindow(DialogParameters parameters, DialogKind kind)
        {
            this.parameters = parameters;
            Title = Convert.ToString(parameters.Header ?? string.Empty);
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            MinWidth = 280;

            StackPanel panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new ContentPresenter { Content = parameters.Content, MaxWidth = 520, Margin = new Thickness(0, 0, 0, 12) });
            if (kind == DialogKind.Prompt)
            {
                promptBox = new TextBox { Text = parameters.DefaultPromptResultValue ?? string.Empty, Margin = new Thickness(0, 0, 0, 12) };
                panel.Children.Add(promptBox);
            }

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button { Content = parameters.OkButtonContent ?? "OK", MinWidth = 75, IsDefault = true };
            ok.Click += (sender, e) => { result = true; Close(); };
            buttons.Children.Add(ok);
            if (kind != DialogKind.Alert)
            {
                Button cancel = new Button { Content = parameters.CancelButtonContent ?? "Cancel", MinWidth = 75, IsCancel = true, Margin = new Thickness(8, 0, 0, 0) };
                cancel.Click += (sender, e) => { result = false; Close(); };
                buttons.Children.Add(cancel);
            }

            panel.Children.Add(buttons);
            Content = panel;
        }

        /// <summary>
        /// Shows the dialog the parameters describe and returns once it is closed and its Closed handler has run.
        /// </summary>
        public static void Open(DialogParameters parameters, DialogKind kind)
        {
            DialogWindow window = new DialogWindow(parameters ?? new DialogParameters(), kind);
            Window owner = (parameters?.Owner as Window) ?? (parameters?.Owner != null ? Window.GetWindow(parameters.Owner) : null) ?? Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            window.Loaded += (sender, e) => window.promptBox?.Focus();
            window.ShowDialog();
        }

        /// <summary>
        /// Tells the caller the answer.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            WindowClosedEventArgs args = new WindowClosedEventArgs { DialogResult = result };
            if (promptBox != null && result == true)
            {
                args.PromptResult = promptBox.Text;
            }

            parameters.Closed?.Invoke(this, args);
        }
    }
}
