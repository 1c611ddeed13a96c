// Stand-in for NGUI's NGUIText: the shared text-layout state a label fills in (UILabel.UpdateNGUIText)
// and the measuring, wrapping and glyph-placing helpers. The font is a plain fixed-pitch one: every
// glyph is half the font size wide and a line is the font size high. Inline codes such as [FF0000],
// [-], [b] take no room when encoding is on.
using System.Text;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    public static int fontSize = 16;
    public static float fontScale = 1f;
    public static Alignment alignment = Alignment.Left;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int regionWidth = 1000000;
    public static int regionHeight = 1000000;
    public static int maxLines = 0;
    public static bool encoding = false;
    public static float spacingX = 0f;
    public static float spacingY = 0f;
    public static float finalSpacingX = 0f;
    public static float finalLineHeight = 0f;

    // Derives the final metrics from the settings above.
    public static void Update()
    {
        finalSpacingX = spacingX * fontScale;
        finalLineHeight = (fontSize + spacingY) * fontScale;
    }

    // NGUI asks the font for the glyphs of the text here; the fixed-pitch font has them all.
    public static void Prepare(string text) { Update(); }

    public static float GetGlyphWidth(int ch, int prev)
    {
        if (ch == '\n') return 0f;
        return fontSize * 0.5f * fontScale;
    }

    // Length of the inline code that starts at index (0 if none).
    public static int SymbolLength(string text, int index)
    {
        if (text == null || index >= text.Length || text[index] != '[') return 0;
        int close = text.IndexOf(']', index);
        if (close < 0) return 0;
        string inner = text.Substring(index + 1, close - index - 1);
        switch (inner)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
            case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
                return inner.Length + 2;
        }
        if (inner.StartsWith("url=")) return inner.Length + 2;
        if ((inner.Length == 6 || inner.Length == 8) && IsHex(inner)) return inner.Length + 2;
        return 0;
    }

    static bool IsHex(string s)
    {
        foreach (char c in s)
            if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
        return true;
    }

    // Width of one line of text (no wrapping).
    static float LineWidth(string text, int start, int end)
    {
        float x = 0f;
        int glyphs = 0;
        for (int i = start; i < end;)
        {
            int n = encoding ? SymbolLength(text, i) : 0;
            if (n > 0) { i += n; continue; }
            x += GetGlyphWidth(text[i], 0);
            ++glyphs;
            ++i;
        }
        return glyphs > 1 ? x + (glyphs - 1) * finalSpacingX : x;
    }

    // The size of the text as printed: its widest line by its number of lines (no wrapping).
    public static Vector2 CalculatePrintedSize(string text)
    {
        Update();
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        float maxX = 0f;
        int lines = 0, start = 0;
        while (true)
        {
            int nl = text.IndexOf('\n', start);
            int end = nl < 0 ? text.Length : nl;
            maxX = Mathf.Max(maxX, LineWidth(text, start, end));
            ++lines;
            if (nl < 0) break;
            start = nl + 1;
        }
        return new Vector2(maxX, lines * fontSize * fontScale + (lines - 1) * spacingY * fontScale);
    }

    public static bool WrapText(string text, out string finalText) { return WrapText(text, out finalText, false); }

    // Breaks lines wider than regionWidth (at the last space, or anywhere for text without spaces) and
    // keeps no more lines than maxLines / regionHeight allow. False if text had to be cut.
    public static bool WrapText(string text, out string finalText, bool keepCharCount)
    {
        Update();
        if (string.IsNullOrEmpty(text)) { finalText = ""; return true; }
        float width = regionWidth;
        float glyph = GetGlyphWidth('M', 0);
        StringBuilder sb = new StringBuilder(text.Length + 8);
        int lines = 1;
        int lineLimit = maxLines > 0 ? maxLines : int.MaxValue;
        if (regionHeight < 1000000 && finalLineHeight > 0f) lineLimit = Mathf.Min(lineLimit, Mathf.Max(1, Mathf.FloorToInt((regionHeight + spacingY * fontScale) / finalLineHeight)));
        float x = 0f;
        int lineStart = 0, lastSpace = -1;
        bool fits = true;
        for (int i = 0; i < text.Length;)
        {
            int n = encoding ? SymbolLength(text, i) : 0;
            if (n > 0) { sb.Append(text, i, n); i += n; continue; }
            char c = text[i];
            if (c == '\n')
            {
                if (lines >= lineLimit) { fits = false; break; }
                sb.Append(c);
                ++lines;
                x = 0f; lineStart = sb.Length; lastSpace = -1;
                ++i;
                continue;
            }
            float w = glyph + (x > 0f ? finalSpacingX : 0f);
            if (x + w > width + 0.01f && x > 0f)
            {
                if (lines >= lineLimit) { fits = false; break; }
                ++lines;
                if (c == ' ')
                {
                    sb.Append('\n');
                    x = 0f; lineStart = sb.Length; lastSpace = -1;
                    ++i;
                    continue;
                }
                if (lastSpace > lineStart)
                {
                    // Break at the last space of the line; the rest moves down.
                    sb[lastSpace] = '\n';
                    lineStart = lastSpace + 1;
                    x = LineWidth(sb.ToString(), lineStart, sb.Length);
                    lastSpace = -1;
                }
                else
                {
                    sb.Append('\n');
                    lineStart = sb.Length;
                    x = 0f;
                }
                w = glyph + (x > 0f ? finalSpacingX : 0f);
            }
            if (c == ' ') lastSpace = sb.Length;
            sb.Append(c);
            x += w;
            ++i;
        }
        finalText = sb.ToString();
        return fits;
    }

    // Each visible character's left and right edge on its line (two vertices, both tagged with the
    // character's index), lines going down from y = 0, aligned within rectWidth.
    public static void PrintCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        Update();
        if (string.IsNullOrEmpty(text)) return;
        float half = fontSize * fontScale * 0.5f;
        float y = 0f, x = 0f;
        int lineVertStart = verts.size;
        for (int i = 0; i < text.Length;)
        {
            int n = encoding ? SymbolLength(text, i) : 0;
            if (n > 0) { i += n; continue; }
            char c = text[i];
            if (c == '\n')
            {
                AlignLine(verts, lineVertStart, x);
                lineVertStart = verts.size;
                x = 0f;
                y += finalLineHeight;
                ++i;
                continue;
            }
            float w = GetGlyphWidth(c, 0);
            verts.Add(new Vector3(x, -y - half, 0f));
            verts.Add(new Vector3(x + w, -y - half, 0f));
            indices.Add(i);
            indices.Add(i);
            x += w + finalSpacingX;
            ++i;
        }
        AlignLine(verts, lineVertStart, x - finalSpacingX);
    }

    static void AlignLine(BetterList<Vector3> verts, int start, float lineWidth)
    {
        float shift = 0f;
        if (alignment == Alignment.Center) shift = Mathf.Round((rectWidth - lineWidth) * 0.5f);
        else if (alignment == Alignment.Right) shift = rectWidth - lineWidth;
        if (shift == 0f || rectWidth >= 1000000) return;
        for (int i = start; i < verts.size; ++i) verts.buffer[i].x += shift;
    }
}
