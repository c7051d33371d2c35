/*
 * Defines a parameterless callback type whose invocation returns a WPF Visual.
 */
using System.Windows.Media;

namespace NorveRex.Controls
{
    public delegate Visual CreateContentFunction();
}
