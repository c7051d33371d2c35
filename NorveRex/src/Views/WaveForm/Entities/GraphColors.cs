using System.Windows.Media;

namespace NorveRex.Views.WaveForm.Entities
{
    /// <summary>
    /// This class stores the colors to be used for different waveforms.
    /// </summary>
    public class GraphColors
    {
        /// <summary>
        /// Gets or sets colors for current.
        /// </summary>
        public SolidColorBrush CurrentColor
        {
            get
            {
                return currentColor;
            }

            set
            {
                currentColor = value;
            }
        }

        /// <summary>
        /// Gets or sets colors for voltage.
        /// </summary>
        public SolidColorBrush VoltageColor
        {
            get
            {
                return voltageColor;
            }

            set
            {
                voltageColor = value;
            }
        }

        /// <summary>
        /// Gets or sets colors for phase A.
        /// </summary>
        public SolidColorBrush PhaseAColor
        {
            get
            {
                return phaseAColor;
            }

            set
            {
                phaseAColor = value;
            }
        }

        /// <summary>
        /// Gets or sets colors for phase B.
        /// </summary>
        public SolidColorBrush PhaseBColor
        {
            get
            {
                return phaseBColor;
            }

            set
            {
                phaseBColor = value;
            }
        }

        /// <summary>
        /// Gets or sets colors for phase C.
        /// </summary>
        public SolidColorBrush PhaseCColor
        {
            get
            {
                return phaseCColor;
            }

            set
            {
                phaseCColor = value;
            }
        }

        /// <summary>
        /// Every brush is set in the constructor, but the setters accept null, so callers reading a
        /// brush cannot assume it is set.
        /// </summary>
        SolidColorBrush currentColor;
        SolidColorBrush voltageColor;
        SolidColorBrush phaseAColor;
        SolidColorBrush phaseBColor;
        SolidColorBrush phaseCColor;
        /// <summary>
        /// The field is reused as scratch by the constructor and holds the phase C colour once
        /// construction ends.
        /// </summary>
        Color color;

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphColors"/> class.
        /// </summary>
        public GraphColors()
        {
            // Current and phase A share one colour, and voltage and phase B share another, but
            // each gets its own brush, so changing one brush's Color leaves its partner unchanged.
            color =  (Color)ColorConverter.ConvertFromString("#FF3B8A00");
            currentColor = new SolidColorBrush(color);
            phaseAColor = new SolidColorBrush(color);

            // The field is overwritten here, which is safe only because the brushes above were
            // already built from the earlier value.
            color = (Color)ColorConverter.ConvertFromString("#FF1BA1E2");
            voltageColor = new SolidColorBrush(color);
            phaseBColor = new SolidColorBrush(color);

            color = (Color)ColorConverter.ConvertFromString("#FFE9510E");
            phaseCColor = new SolidColorBrush(color);
        }
    }
}
