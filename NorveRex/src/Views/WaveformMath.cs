using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorveRex.Views
{
    /// <summary>
    /// The waveforms of the harmonics and arbitrary generators: one cycle built from harmonics or
    /// from a function, and the harmonic content of a cycle.
    /// </summary>
    public static class WaveformMath
    {
        /// <summary>
        /// Sample n of one cycle: the sum of each harmonic's sine, in percent of the fundamental.
        /// </summary>
        public static double[] BuildWaveform(IEnumerable<HarmonicType> harmonics, int points)
        {
            var terms = new List<Tuple<int, double, double>>();
            foreach (HarmonicType row in harmonics)
            {
                AddTerm(terms, row.OddHSno, row.OddHAmpl, row.OddHPhase);
                AddTerm(terms, row.EvenHSno, row.EvenHAmpl, row.EvenHPhase);
            }

            double[] samples = new double[points];
            for (int i = 0; i < points; i++)
            {
                double angle = 2 * Math.PI * i / points;
                samples[i] = terms.Sum(x => x.Item2 * Math.Sin(x.Item1 * angle + x.Item3 * Math.PI / 180));
            }

            return samples;
        }

        private static void AddTerm(List<Tuple<int, double, double>> terms, string number, string amplitude, string phase)
        {
            int harmonic;
            double amplitudeValue;
            double phaseValue;
            if (int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out harmonic)
                && double.TryParse(amplitude, NumberStyles.Float, CultureInfo.InvariantCulture, out amplitudeValue)
                && amplitudeValue != 0)
            {
                double.TryParse(phase, NumberStyles.Float, CultureInfo.InvariantCulture, out phaseValue);
                terms.Add(Tuple.Create(harmonic, amplitudeValue / 100, phaseValue));
            }
        }

        /// <summary>
        /// One cycle of the named function, with the peak at 1 for the full amplitude.
        /// </summary>
        public static double[] BuildFunction(string function, int points, double percent, double crestFactor, Random random)
        {
            double[] samples = new double[points];
            double exponent = function == "Crest Factor" ? CrestFactorExponent(crestFactor, points) : 1;
            for (int i = 0; i < points; i++)
            {
                double angle = 2 * Math.PI * i / points;
                double sine = Math.Sin(angle);
                switch (function)
                {
                    case "Triangle":
                        samples[i] = (2 / Math.PI) * Math.Asin(sine);
                        break;
                    case "Twelve Step Sine":
                        samples[i] = Math.Sin((Math.Floor(angle / (Math.PI / 6)) + 0.5) * Math.PI / 6);
                        break;
                    case "Noisy Sine":
                        samples[i] = sine + (percent / 100) * (2 * random.NextDouble() - 1);
                        break;
                    case "Clipped Sine":
                        double clip = 1 - percent / 100;
                        samples[i] = Math.Max(-clip, Math.Min(clip, sine));
                        break;
                    case "Crest Factor":
                        samples[i] = Math.Sign(sine) * Math.Pow(Math.Abs(sine), exponent);
                        break;
                    default:
                        samples[i] = (percent / 100) * sine;
                        break;
                }
            }

            return samples;
        }

        /// <summary>
        /// The exponent k for which sign(sin)·|sin|^k has the given peak to RMS ratio: 0 gives a
        /// square wave (1), 1 a sine (1.414), and larger values narrower peaks.
        /// </summary>
        public static double CrestFactorExponent(double crestFactor, int points)
        {
            double low = 0;
            double high = 50;
            for (int iteration = 0; iteration < 60; iteration++)
            {
                double middle = (low + high) / 2;
                double sum = 0;
                for (int i = 0; i < points; i++)
                {
                    sum += Math.Pow(Math.Abs(Math.Sin(2 * Math.PI * i / points)), 2 * middle);
                }

                double rms = Math.Sqrt(sum / points);
                if (1 / rms < crestFactor)
                {
                    low = middle;
                }
                else
                {
                    high = middle;
                }
            }

            return (low + high) / 2;
        }

        /// <summary>
        /// Amplitude (in percent of the fundamental) and phase of harmonics 1 to harmonics of one
        /// cycle, by discrete Fourier transform.
        /// </summary>
        public static List<Tuple<double, double>> Harmonics(double[] samples, int harmonics)
        {
            var result = new List<Tuple<double, double>>();
            double fundamental = 0;
            for (int harmonic = 1; harmonic <= harmonics; harmonic++)
            {
                double sine = 0;
                double cosine = 0;
                for (int i = 0; i < samples.Length; i++)
                {
                    double angle = 2 * Math.PI * harmonic * i / samples.Length;
                    sine += samples[i] * Math.Sin(angle);
                    cosine += samples[i] * Math.Cos(angle);
                }

                double amplitude = 2 * Math.Sqrt(sine * sine + cosine * cosine) / samples.Length;
                if (harmonic == 1)
                {
                    fundamental = amplitude;
                }

                result.Add(Tuple.Create(fundamental > 0 ? 100 * amplitude / fundamental : 0, Math.Atan2(cosine, sine) * 180 / Math.PI));
            }

            return result;
        }

    }
}
