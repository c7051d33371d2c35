// Stands in for Telerik UI for WPF: the colour palette of the Windows 8 Touch theme.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The colours of the Windows 8 Touch theme. <see cref="Palette"/> is the one instance the
    /// theme reads; setting a colour tells its listeners.
    /// </summary>
    public class Windows8TouchPalette : INotifyPropertyChanged
    {
        private Color mainColor = Colors.White;
        private Color mediumColor = Color.FromRgb(0xCC, 0xCC, 0xCC);
        private Color mainForegroundColor = Colors.Black;
        private Color accentColor = Color.FromRgb(0x25, 0xA0, 0xDA);
        private Color lowColor = Color.FromRgb(0xE9, 0xE9, 0xE9);
        private Color highColor = Color.FromRgb(0x76, 0x76, 0x76);
        private Color effectHighColor = Colors.White;
        private Color effectLowColor = Color.FromRgb(0xE1, 0xE1, 0xE1);

        private Windows8TouchPalette()
        {
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the palette of the theme.
        /// </summary>
        public static Windows8TouchPalette Palette { get; } = new Windows8TouchPalette();

        /// <summary>Gets or sets the background colour.</summary>
        public Color MainColor { get { return mainColor; } set { Set(ref mainColor, value); } }

        /// <summary>Gets or sets the colour of borders and secondary areas.</summary>
        public Color MediumColor { get { return mediumColor; } set { Set(ref mediumColor, value); } }

        /// <summary>Gets or sets the text colour.</summary>
        public Color MainForegroundColor { get { return mainForegroundColor; } set { Set(ref mainForegroundColor, value); } }

        /// <summary>Gets or sets the accent colour.</summary>
        public Color AccentColor { get { return accentColor; } set { Set(ref accentColor, value); } }

        /// <summary>Gets or sets the low-contrast colour.</summary>
        public Color LowColor { get { return lowColor; } set { Set(ref lowColor, value); } }

        /// <summary>Gets or sets the high-contrast colour.</summary>
        public Color HighColor { get { return highColor; } set { Set(ref highColor, value); } }

        /// <summary>Gets or sets the highlight effect colour.</summary>
        public Color EffectHighColor { get { return effectHighColor; } set { Set(ref effectHighColor, value); } }

        /// <summary>Gets or sets the shadow effect colour.</summary>
        public Color EffectLowColor { get { return effectLowColor; } set { Set(ref effectLowColor, value); } }

        private void Set(ref Color field, Color value, [CallerMemberName] string name = null)
        {
            if (field != value)
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
