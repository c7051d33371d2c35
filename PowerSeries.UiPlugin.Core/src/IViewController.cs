/*
 * Pairs a named controller with an IView and IViewModel; Init takes both by reference, so it can
 * replace the caller's variables.
 */
namespace PowerSeries.UiPlugin.Core
{
    public interface IViewController
    {
        string Name { get; }
        IView View { get; }
        IViewModel ViewModel { get; }
        void Init(ref IView view, ref IViewModel viewModel);
        void Run();
    }
}
