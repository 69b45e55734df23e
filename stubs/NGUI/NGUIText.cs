// Stand-in for NGUI's NGUIText: text settings shared by labels (only the alignment kinds are needed).
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '[')
            {
                int end = text.IndexOf(']', i);
                if (end > i) { i = end; continue; }
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    public static string EncodeColor(UnityEngine.Color c) { return NGUIMath.DecimalToHex24(NGUIMath.ColorToInt(c) >> 8); }
}
