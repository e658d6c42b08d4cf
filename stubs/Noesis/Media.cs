// Stand-in for the NoesisGUI XAML engine: not NoesisGUI itself, only the part of its surface that QuickSize calls,
// written from how the code calls it. It does not render: this file holds the plain values that the code gives to the
// elements (Thickness, Color, brushes, image sources) and keeps them as they are.
using System;

namespace Noesis
{
    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public struct Color : IEquatable<Color>
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }
    }

    public static class Colors
    {
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
        public static Color Black { get { return Color.FromRgb(0, 0, 0); } }
        public static Color Red { get { return Color.FromRgb(255, 0, 0); } }
        public static Color Green { get { return Color.FromRgb(0, 128, 0); } }
    }

    public abstract class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public static class Brushes
    {
        private static readonly SolidColorBrush transparent = new SolidColorBrush(Colors.Transparent);

        public static SolidColorBrush Transparent
        {
            get { return transparent; }
        }
    }

    public abstract class ImageSource
    {
    }

    /// <summary>
    /// An image made from a Unity texture; it keeps the texture
    /// </summary>
    public class TextureSource : ImageSource
    {
        public TextureSource(UnityEngine.Texture2D texture)
        {
            Texture = texture;
        }

        public UnityEngine.Texture2D Texture { get; }
    }
}
