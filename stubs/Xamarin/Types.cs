// Stand-in for Xamarin.Forms: value types, enums and image sources the app uses.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    public enum StackOrientation { Vertical, Horizontal }
    public enum FlexWrap { NoWrap, Wrap, Reverse }
    public enum FlexJustify { Start, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
    public enum TextAlignment { Start, Center, End }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }
    public enum ListViewSelectionMode { None, Single }
    public enum LayoutAlignment { Start, Center, End, Fill }
    public enum GridUnitType { Absolute, Star, Auto }

    public struct Color
    {
        /// <summary>
        /// The components are stored as given, without the 0 to 1 clamping that Xamarin.Forms
        /// applies.
        /// </summary>
        public Color(double r, double g, double b, double a) { R = r; G = g; B = b; A = a; IsDefault = false; }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault { get; private set; }

        /// <summary>
        /// Default here has every component 0, where Xamarin.Forms gives -1 for each.
        /// </summary>
        public static Color Default => new Color { IsDefault = true };
        public static Color Transparent => new Color(1, 1, 1, 0);
        public static Color Silver => FromHex("#C0C0C0");
        public static Color DarkRed => FromHex("#8B0000");
        public static Color Navy => FromHex("#000080");

        /// <summary>
        /// Only a six-digit form gets an opaque alpha added, and unparsable text throws;
        /// Xamarin.Forms also reads three- and four-digit forms and returns Default for bad input.
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 6)
                hex = "FF" + hex;
            uint argb = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color(((argb >> 16) & 255) / 255.0, ((argb >> 8) & 255) / 255.0, (argb & 255) / 255.0, (argb >> 24) / 255.0);
        }

        /// <summary>
        /// Gives #AARRGGBB text; Xamarin.Forms gives a bracketed list of components.
        /// </summary>
        public override string ToString() => IsDefault ? "Default" : $"#{(int)(A * 255):X2}{(int)(R * 255):X2}{(int)(G * 255):X2}{(int)(B * 255):X2}";
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        public static implicit operator Thickness(double uniform) => new Thickness(uniform);
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type = GridUnitType.Absolute) { Value = value; GridUnitType = type; }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);

        public static implicit operator GridLength(double value) => new GridLength(value);
    }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }

        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }

        public static LayoutOptions Start => new LayoutOptions(LayoutAlignment.Start, false);
        public static LayoutOptions Center => new LayoutOptions(LayoutAlignment.Center, false);
        public static LayoutOptions End => new LayoutOptions(LayoutAlignment.End, false);
        public static LayoutOptions Fill => new LayoutOptions(LayoutAlignment.Fill, false);
        public static LayoutOptions StartAndExpand => new LayoutOptions(LayoutAlignment.Start, true);
        public static LayoutOptions CenterAndExpand => new LayoutOptions(LayoutAlignment.Center, true);
        public static LayoutOptions FillAndExpand => new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public class Keyboard
    {
        private readonly string name;

        private Keyboard(string name) { this.name = name; }

        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");

        public override string ToString() => name;
    }

    public abstract class ImageSource
    {
        public static implicit operator ImageSource(string source)
            => Uri.TryCreate(source, UriKind.Absolute, out Uri uri) && uri.Scheme != "file"
                ? new UriImageSource { Uri = uri }
                : (ImageSource)new FileImageSource { File = source };
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };

        public override string ToString() => File;
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        /// <summary>
        /// Defaults to zero here, where Xamarin.Forms uses one day.
        /// </summary>
        public TimeSpan CacheValidity { get; set; }

        public override string ToString() => Uri?.ToString();
    }
}
