// Stand-in for the StringFast string builder, over StringBuilder.
using System.Text;

public class StringFast
{
    readonly StringBuilder builder;

    public StringFast(int capacity) { builder = new StringBuilder(capacity); }

    public StringFast Clear() { builder.Clear(); return this; }
    public StringFast Append(string value) { builder.Append(value); return this; }
    public StringFast Append(int value) { builder.Append(value); return this; }
    public StringFast Append(float value) { builder.Append(value); return this; }

    public override string ToString() { return builder.ToString(); }
}
