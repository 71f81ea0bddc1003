using UnityEngine;

public static class ColorExtension
{
    public static readonly Color AliceBlue = (Color32)new Color32(240, 248, 255, 255);
    public static readonly Color AntiqueWhite = (Color32)new Color32(250, 235, 215, 255);
    public static readonly Color Aqua = (Color32)new Color32(0, 255, 255, 255);
    public static readonly Color Aquamarine = (Color32)new Color32(127, 255, 212, 255);
    public static readonly Color Azure = (Color32)new Color32(240, 255, 255, 255);
    public static readonly Color Beige = (Color32)new Color32(245, 245, 220, 255);
    public static readonly Color Bisque = (Color32)new Color32(255, 228, 196, 255);
    public static readonly Color Black = (Color32)new Color32(0, 0, 0, 255);
    public static readonly Color BlanchedAlmond = (Color32)new Color32(255, 235, 205, 255);
    public static readonly Color Blue = (Color32)new Color32(0, 0, 255, 255);
    public static readonly Color BlueViolet = (Color32)new Color32(138, 43, 226, 255);
    public static readonly Color Brown = (Color32)new Color32(165, 42, 42, 255);
    public static readonly Color Burlywood = (Color32)new Color32(222, 184, 135, 255);
    public static readonly Color CadetBlue = (Color32)new Color32(95, 158, 160, 255);
    public static readonly Color Chartreuse = (Color32)new Color32(127, 255, 0, 255);
    public static readonly Color Chocolate = (Color32)new Color32(210, 105, 30, 255);
    public static readonly Color Coral = (Color32)new Color32(255, 127, 80, 255);
    public static readonly Color CornflowerBlue = (Color32)new Color32(100, 149, 237, 255);
    public static readonly Color Cornsilk = (Color32)new Color32(255, 248, 220, 255);
    public static readonly Color Crimson = (Color32)new Color32(220, 20, 60, 255);
    public static readonly Color Cyan = (Color32)new Color32(0, 255, 255, 255);
    public static readonly Color DarkBlue = (Color32)new Color32(0, 0, 139, 255);
    public static readonly Color DarkCyan = (Color32)new Color32(0, 139, 139, 255);
    public static readonly Color DarkGoldenrod = (Color32)new Color32(184, 134, 11, 255);
    public static readonly Color DarkGray = (Color32)new Color32(169, 169, 169, 255);
    public static readonly Color DarkGreen = (Color32)new Color32(0, 100, 0, 255);
    public static readonly Color DarkKhaki = (Color32)new Color32(189, 183, 107, 255);
    public static readonly Color DarkMagenta = (Color32)new Color32(139, 0, 139, 255);
    public static readonly Color DarkOliveGreen = (Color32)new Color32(85, 107, 47, 255);
    public static readonly Color DarkOrange = (Color32)new Color32(255, 140, 0, 255);
    public static readonly Color DarkOrchid = (Color32)new Color32(153, 50, 204, 255);
    public static readonly Color DarkRed = (Color32)new Color32(139, 0, 0, 255);
    public static readonly Color DarkSalmon = (Color32)new Color32(233, 150, 122, 255);
    public static readonly Color DarkSeaGreen = (Color32)new Color32(143, 188, 143, 255);
    public static readonly Color DarkSlateBlue = (Color32)new Color32(72, 61, 139, 255);
    public static readonly Color DarkSlateGray = (Color32)new Color32(47, 79, 79, 255);
    public static readonly Color DarkTurquoise = (Color32)new Color32(0, 206, 209, 255);
    public static readonly Color DarkViolet = (Color32)new Color32(148, 0, 211, 255);
    public static readonly Color DeepPink = (Color32)new Color32(255, 20, 147, 255);
    public static readonly Color DeepSkyBlue = (Color32)new Color32(0, 191, 255, 255);
    public static readonly Color DimGray = (Color32)new Color32(105, 105, 105, 255);
    public static readonly Color DodgerBlue = (Color32)new Color32(30, 144, 255, 255);
    public static readonly Color FireBrick = (Color32)new Color32(178, 34, 34, 255);
    public static readonly Color FloralWhite = (Color32)new Color32(255, 250, 240, 255);
    public static readonly Color ForestGreen = (Color32)new Color32(34, 139, 34, 255);
    public static readonly Color Fuchsia = (Color32)new Color32(255, 0, 255, 255);
    public static readonly Color Gainsboro = (Color32)new Color32(220, 220, 220, 255);
    public static readonly Color GhostWhite = (Color32)new Color32(248, 248, 255, 255);
    public static readonly Color Gold = (Color32)new Color32(255, 215, 0, 255);
    public static readonly Color Goldenrod = (Color32)new Color32(218, 165, 32, 255);
    public static readonly Color Gray = (Color32)new Color32(128, 128, 128, 255);
    public static readonly Color Green = (Color32)new Color32(0, 128, 0, 255);
    public static readonly Color GreenYellow = (Color32)new Color32(173, 255, 47, 255);
    public static readonly Color Honeydew = (Color32)new Color32(240, 255, 240, 255);
    public static readonly Color HotPink = (Color32)new Color32(255, 105, 180, 255);
    public static readonly Color IndianRed = (Color32)new Color32(205, 92, 92, 255);
    public static readonly Color Indigo = (Color32)new Color32(75, 0, 130, 255);
    public static readonly Color Ivory = (Color32)new Color32(255, 255, 240, 255);
    public static readonly Color Khaki = (Color32)new Color32(240, 230, 140, 255);
    public static readonly Color Lavender = (Color32)new Color32(230, 230, 250, 255);
    public static readonly Color Lavenderblush = (Color32)new Color32(255, 240, 245, 255);
    public static readonly Color LawnGreen = (Color32)new Color32(124, 252, 0, 255);
    public static readonly Color LemonChiffon = (Color32)new Color32(255, 250, 205, 255);
    public static readonly Color LightBlue = (Color32)new Color32(173, 216, 230, 255);
    public static readonly Color LightCoral = (Color32)new Color32(240, 128, 128, 255);
    public static readonly Color LightCyan = (Color32)new Color32(224, 255, 255, 255);
    public static readonly Color LightGoldenodYellow = (Color32)new Color32(250, 250, 210, 255);
    public static readonly Color LightGray = (Color32)new Color32(211, 211, 211, 255);
    public static readonly Color LightGreen = (Color32)new Color32(144, 238, 144, 255);
    public static readonly Color LightPink = (Color32)new Color32(255, 182, 193, 255);
    public static readonly Color LightSalmon = (Color32)new Color32(255, 160, 122, 255);
    public static readonly Color LightSeaGreen = (Color32)new Color32(32, 178, 170, 255);
    public static readonly Color LightSkyBlue = (Color32)new Color32(135, 206, 250, 255);
    public static readonly Color LightSlateGray = (Color32)new Color32(119, 136, 153, 255);
    public static readonly Color LightSteelBlue = (Color32)new Color32(176, 196, 222, 255);
    public static readonly Color LightYellow = (Color32)new Color32(255, 255, 224, 255);
    public static readonly Color Lime = (Color32)new Color32(0, 255, 0, 255);
    public static readonly Color LimeGreen = (Color32)new Color32(50, 205, 50, 255);
    public static readonly Color Linen = (Color32)new Color32(250, 240, 230, 255);
    public static readonly Color Magenta = (Color32)new Color32(255, 0, 255, 255);
    public static readonly Color Maroon = (Color32)new Color32(128, 0, 0, 255);
    public static readonly Color MediumAquamarine = (Color32)new Color32(102, 205, 170, 255);
    public static readonly Color MediumBlue = (Color32)new Color32(0, 0, 205, 255);
    public static readonly Color MediumOrchid = (Color32)new Color32(186, 85, 211, 255);
    public static readonly Color MediumPurple = (Color32)new Color32(147, 112, 219, 255);
    public static readonly Color MediumSeaGreen = (Color32)new Color32(60, 179, 113, 255);
    public static readonly Color MediumSlateBlue = (Color32)new Color32(123, 104, 238, 255);
    public static readonly Color MediumSpringGreen = (Color32)new Color32(0, 250, 154, 255);
    public static readonly Color MediumTurquoise = (Color32)new Color32(72, 209, 204, 255);
    public static readonly Color MediumVioletRed = (Color32)new Color32(199, 21, 133, 255);
    public static readonly Color MidnightBlue = (Color32)new Color32(25, 25, 112, 255);
    public static readonly Color Mintcream = (Color32)new Color32(245, 255, 250, 255);
    public static readonly Color MistyRose = (Color32)new Color32(255, 228, 225, 255);
    public static readonly Color Moccasin = (Color32)new Color32(255, 228, 181, 255);
    public static readonly Color NavajoWhite = (Color32)new Color32(255, 222, 173, 255);
    public static readonly Color Navy = (Color32)new Color32(0, 0, 128, 255);
    public static readonly Color OldLace = (Color32)new Color32(253, 245, 230, 255);
    public static readonly Color Olive = (Color32)new Color32(128, 128, 0, 255);
    public static readonly Color Olivedrab = (Color32)new Color32(107, 142, 35, 255);
    public static readonly Color Orange = (Color32)new Color32(255, 165, 0, 255);
    public static readonly Color Orangered = (Color32)new Color32(255, 69, 0, 255);
    public static readonly Color Orchid = (Color32)new Color32(218, 112, 214, 255);
    public static readonly Color PaleGoldenrod = (Color32)new Color32(238, 232, 170, 255);
    public static readonly Color PaleGreen = (Color32)new Color32(152, 251, 152, 255);
    public static readonly Color PaleTurquoise = (Color32)new Color32(175, 238, 238, 255);
    public static readonly Color PaleVioletred = (Color32)new Color32(219, 112, 147, 255);
    public static readonly Color PapayaWhip = (Color32)new Color32(255, 239, 213, 255);
    public static readonly Color PeachPuff = (Color32)new Color32(255, 218, 185, 255);
    public static readonly Color Peru = (Color32)new Color32(205, 133, 63, 255);
    public static readonly Color Pink = (Color32)new Color32(255, 192, 203, 255);
    public static readonly Color Plum = (Color32)new Color32(221, 160, 221, 255);
    public static readonly Color PowderBlue = (Color32)new Color32(176, 224, 230, 255);
    public static readonly Color Purple = (Color32)new Color32(128, 0, 128, 255);
    public static readonly Color Red = (Color32)new Color32(255, 0, 0, 255);
    public static readonly Color RosyBrown = (Color32)new Color32(188, 143, 143, 255);
    public static readonly Color RoyalBlue = (Color32)new Color32(65, 105, 225, 255);
    public static readonly Color SaddleBrown = (Color32)new Color32(139, 69, 19, 255);
    public static readonly Color Salmon = (Color32)new Color32(250, 128, 114, 255);
    public static readonly Color SandyBrown = (Color32)new Color32(244, 164, 96, 255);
    public static readonly Color SeaGreen = (Color32)new Color32(46, 139, 87, 255);
    public static readonly Color Seashell = (Color32)new Color32(255, 245, 238, 255);
    public static readonly Color Sienna = (Color32)new Color32(160, 82, 45, 255);
    public static readonly Color Silver = (Color32)new Color32(192, 192, 192, 255);
    public static readonly Color SkyBlue = (Color32)new Color32(135, 206, 235, 255);
    public static readonly Color SlateBlue = (Color32)new Color32(106, 90, 205, 255);
    public static readonly Color SlateGray = (Color32)new Color32(112, 128, 144, 255);
    public static readonly Color Snow = (Color32)new Color32(255, 250, 250, 255);
    public static readonly Color SpringGreen = (Color32)new Color32(0, 255, 127, 255);
    public static readonly Color SteelBlue = (Color32)new Color32(70, 130, 180, 255);
    public static readonly Color Tan = (Color32)new Color32(210, 180, 140, 255);
    public static readonly Color Teal = (Color32)new Color32(0, 128, 128, 255);
    public static readonly Color Thistle = (Color32)new Color32(216, 191, 216, 255);
    public static readonly Color Tomato = (Color32)new Color32(255, 99, 71, 255);
    public static readonly Color Turquoise = (Color32)new Color32(64, 224, 208, 255);
    public static readonly Color Violet = (Color32)new Color32(238, 130, 238, 255);
    public static readonly Color Wheat = (Color32)new Color32(245, 222, 179, 255);
    public static readonly Color White = (Color32)new Color32(255, 255, 255, 255);
    public static readonly Color WhiteSmoke = (Color32)new Color32(245, 245, 245, 255);
    public static readonly Color Yellow = (Color32)new Color32(255, 255, 0, 255);
    public static readonly Color YellowGreen = (Color32)new Color32(154, 205, 50, 255);
    
    // Basic color utilities
    public static Color GetColor(this Color color, int red, int green, int blue)
    {
        return new Color(red / 255f, green / 255f, blue / 255f, 1);
    }

    public static Color GetColor(this Color color, int red, int green, int blue, float alpha)
    {
        return new Color(red / 255f, green / 255f, blue / 255f, alpha);
    }

    public static Color HexToColor(string hex)
    {
        ColorUtility.TryParseHtmlString(hex, out Color color);
        return color;
    }

    public static Color WithAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
