// Stands in for Telerik Reporting: units, sizes, positions, styles and style rules of report items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Telerik.Reporting.Drawing
{
    /// <summary>
    /// The kinds of <see cref="Unit"/>.
    /// </summary>
    public enum UnitType
    {
        /// <summary>Inches.</summary>
        Inch,

        /// <summary>Centimetres.</summary>
        Cm,

        /// <summary>Typographic points, 72 to the inch.</summary>
        Point,
    }

    /// <summary>
    /// A length in inches, centimetres or points.
    /// </summary>
    public struct Unit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Unit"/> struct.
        /// </summary>
        public Unit(double value, UnitType type)
        {
            Value = value;
            Type = type;
        }

        /// <summary>Gets the number of units.</summary>
        public double Value { get; }

        /// <summary>Gets the kind of unit.</summary>
        public UnitType Type { get; }

        /// <summary>Makes a length in inches.</summary>
        public static Unit Inch(double value)
        {
            return new Unit(value, UnitType.Inch);
        }

        /// <summary>Makes a length in centimetres.</summary>
        public static Unit Cm(double value)
        {
            return new Unit(value, UnitType.Cm);
        }

        /// <summary>Makes a length in points.</summary>
        public static Unit Point(double value)
        {
            return new Unit(value, UnitType.Point);
        }

        /// <summary>
        /// Gets the length in inches.
        /// </summary>
        public double ToInches()
        {
            return Type == UnitType.Cm ? Value / 2.54 : Type == UnitType.Point ? Value / 72 : Value;
        }
    }

    /// <summary>
    /// The width and height of a report item.
    /// </summary>
    public struct SizeU
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeU"/> struct.
        /// </summary>
        public SizeU(Unit width, Unit height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>Gets the width.</summary>
        public Unit Width { get; }

        /// <summary>Gets the height.</summary>
        public Unit Height { get; }
    }

    /// <summary>
    /// The position of a report item in its container.
    /// </summary>
    public struct PointU
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointU"/> struct.
        /// </summary>
        public PointU(Unit x, Unit y)
        {
            X = x;
            Y = y;
        }

        /// <summary>Gets the distance from the left.</summary>
        public Unit X { get; }

        /// <summary>Gets the distance from the top.</summary>
        public Unit Y { get; }
    }

    /// <summary>
    /// The page margins.
    /// </summary>
    public class MarginsU
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarginsU"/> class.
        /// </summary>
        public MarginsU(Unit left, Unit right, Unit top, Unit bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        /// <summary>Gets the left margin.</summary>
        public Unit Left { get; }

        /// <summary>Gets the right margin.</summary>
        public Unit Right { get; }

        /// <summary>Gets the top margin.</summary>
        public Unit Top { get; }

        /// <summary>Gets the bottom margin.</summary>
        public Unit Bottom { get; }
    }

    /// <summary>The kinds of border line.</summary>
    public enum BorderType
    {
        /// <summary>No line.</summary>
        None,

        /// <summary>A solid line.</summary>
        Solid,

        /// <summary>A dashed line.</summary>
        Dashed,

        /// <summary>A dotted line.</summary>
        Dotted,
    }

    /// <summary>The horizontal alignments of text.</summary>
    public enum HorizontalAlign
    {
        /// <summary>Left.</summary>
        Left,

        /// <summary>Centre.</summary>
        Center,

        /// <summary>Right.</summary>
        Right,
    }

    /// <summary>The vertical alignments of text.</summary>
    public enum VerticalAlign
    {
        /// <summary>Top.</summary>
        Top,

        /// <summary>Middle.</summary>
        Middle,

        /// <summary>Bottom.</summary>
        Bottom,
    }

    /// <summary>How a picture fills its box.</summary>
    public enum ImageSizeMode
    {
        /// <summary>Scaled to fit, keeping its proportions.</summary>
        ScaleProportional,

        /// <summary>Stretched to the box.</summary>
        Stretch,
    }

    /// <summary>
    /// A setting given for all four sides, like a border's colour.
    /// </summary>
    /// <typeparam name="T">The type of the setting.</typeparam>
    public class SideSettings<T>
    {
        /// <summary>Gets or sets the setting of every side.</summary>
        public T Default { get; set; }
    }

    /// <summary>
    /// The font of a report item.
    /// </summary>
    public class FontInfo
    {
        /// <summary>Gets or sets the font family name.</summary>
        public string Name { get; set; } = "Arial";

        /// <summary>Gets or sets the size.</summary>
        public Unit Size { get; set; } = Unit.Point(10);

        /// <summary>Gets or sets a value indicating whether the font is bold.</summary>
        public bool Bold { get; set; }
    }

    /// <summary>
    /// The space inside a report item's border.
    /// </summary>
    public class PaddingInfo
    {
        /// <summary>Gets or sets the left padding.</summary>
        public Unit Left { get; set; }

        /// <summary>Gets or sets the right padding.</summary>
        public Unit Right { get; set; }
    }

    /// <summary>
    /// How a report item looks.
    /// </summary>
    public class Style
    {
        /// <summary>Gets or sets the background colour.</summary>
        public Color BackgroundColor { get; set; }

        /// <summary>Gets or sets the text colour.</summary>
        public Color Color { get; set; }

        /// <summary>Gets the border colour.</summary>
        public SideSettings<Color> BorderColor { get; } = new SideSettings<Color>();

        /// <summary>Gets the border line kind.</summary>
        public SideSettings<BorderType> BorderStyle { get; } = new SideSettings<BorderType>();

        /// <summary>Gets the border width.</summary>
        public SideSettings<Unit> BorderWidth { get; } = new SideSettings<Unit>();

        /// <summary>Gets the font.</summary>
        public FontInfo Font { get; } = new FontInfo();

        /// <summary>Gets the padding.</summary>
        public PaddingInfo Padding { get; } = new PaddingInfo();

        /// <summary>Gets or sets the horizontal text alignment.</summary>
        public HorizontalAlign TextAlign { get; set; }

        /// <summary>Gets or sets the vertical text alignment.</summary>
        public VerticalAlign VerticalAlign { get; set; }
    }

    /// <summary>
    /// Chooses the report items a style rule applies to.
    /// </summary>
    public interface ISelector
    {
        /// <summary>
        /// Tells whether the rule applies to the item.
        /// </summary>
        bool Matches(object item);
    }

    /// <summary>
    /// Chooses the report items of a type and its subtypes.
    /// </summary>
    public class TypeSelector : ISelector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypeSelector"/> class.
        /// </summary>
        public TypeSelector(Type type)
        {
            Type = type;
        }

        /// <summary>Gets the type chosen.</summary>
        public Type Type { get; }

        /// <inheritdoc/>
        public bool Matches(object item)
        {
            return item != null && Type.IsInstanceOfType(item);
        }
    }

    /// <summary>
    /// A style applied to the report items its selectors choose.
    /// </summary>
    public class StyleRule
    {
        /// <summary>Gets the selectors.</summary>
        public ReportObjectCollection<ISelector> Selectors { get; } = new ReportObjectCollection<ISelector>();

        /// <summary>Gets the style.</summary>
        public Style Style { get; } = new Style();
    }
}

namespace Telerik.Reporting
{
    /// <summary>
    /// A collection of report objects that can take several at once.
    /// </summary>
    /// <typeparam name="T">The type of the objects.</typeparam>
    public class ReportObjectCollection<T> : Collection<T>
    {
        /// <summary>
        /// Adds the objects in order.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
