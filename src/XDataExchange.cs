/*
 * Converts XTable trees to and from Lua table-constructor text. GetString walks a table
 * recursively through WriteTable and WriteValue; it turns nested XTables, dictionaries and other
 * sequences into nested constructors and brackets any key that is not a plain name. GetTable
 * passes the text to the private Reader, a one-pass recursive-descent parser whose only state is
 * the text and a cursor. Grammar errors surface as FormatException or OverflowException, which
 * GetTable turns into null. Writer and reader share two conventions: positional entries become
 * string keys counted from "1", and real numbers always carry a decimal point or exponent.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Text forms of an XTable. Lua writes and reads a Lua table constructor such as
/// { Level = 3, Name = "abc", ["odd key"] = 1.5, Sub = { Flag = true } }.
/// </summary>
public static class XDataExchange
{
    public static class Lua
    {
        /// <summary>
        /// Reads one table constructor, optionally after "return". Keys become strings: names as
        /// written, [1] as "1", and entries without a key count up from "1". Integers read as
        /// long, other numbers as double. Empty or malformed text gives null.
        /// </summary>
        public static XTable GetTable(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            try
            {
                Reader reader = new Reader(text);
                // Whitespace, a byte-order mark and comments are skipped before the optional
                // "return". TryWord will not take "return" out of a longer name such as
                // "returned".
                reader.SkipSpace();
                if (reader.TryWord("return"))
                {
                    reader.SkipSpace();
                }
                if (reader.Peek() != '{')
                {
                    return null;
                }
                XTable table = reader.ReadTable();
                reader.SkipSpace();
                // After the closing brace, only one semicolon plus whitespace or comments may
                // follow; text like "{ } x" gives null rather than a partial table.
                if (reader.Peek() == ';')
                {
                    reader.Next();
                    reader.SkipSpace();
                }
                return reader.AtEnd ? table : null;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                // For example, a hexadecimal literal needing more than 16 digits overflows
                // long.Parse.
                return null;
            }
        }

        /// <summary>
        /// Writes the table as a Lua table constructor that GetTable reads back to the same keys
        /// and values. A null table gives an empty string.
        /// </summary>
        public static string GetString(XTable table)
        {
            if (table == null)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();
            WriteTable(builder, table);
            return builder.ToString();
        }

        /// <summary>
        /// Writes "{}" when no value is non-null, otherwise "{ a = 1, b = 2 }" in the order of
        /// table.Keys. Entries holding null are left out, so { a = null, b = 1 } writes { b = 1 }.
        /// </summary>
        private static void WriteTable(StringBuilder builder, XTable table)
        {
            bool first = true;
            builder.Append('{');
            foreach (string key in table.Keys)
            {
                object value = table[key];
                if (value == null)
                {
                    continue;
                }

                builder.Append(first ? " " : ", ");
                first = false;

                // Keys that are valid names are written bare; anything else, such as "1", "end" or
                // "my key", becomes a quoted string in brackets, e.g. ["1"] = 5.
                if (IsName(key))
                {
                    builder.Append(key);
                }
                else
                {
                    builder.Append('[');
                    WriteString(builder, key);
                    builder.Append(']');
                }
                builder.Append(" = ");
                WriteValue(builder, value);
            }
            builder.Append(first ? "}" : " }");
        }

        /// <summary>
        /// The order of tests matters. string is checked before IEnumerable, because a string is
        /// enumerable and would otherwise be written as a table of characters. Enum is checked
        /// before the integer types, because a boxed enum fails the is-checks for its underlying
        /// type.
        /// </summary>
        private static void WriteValue(StringBuilder builder, object value)
        {
            if (value is XTable)
            {
                WriteTable(builder, (XTable)value);
            }
            else if (value is string)
            {
                WriteString(builder, (string)value);
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is Enum)
            {
                // An enum is written as its underlying number, so it reads back as a long, not as
                // the enum.
                builder.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is float)
            {
                // The text is formatted from the float itself; the value is widened to double only
                // for the NaN and infinity checks. So 0.1f writes as 0.1 rather than the longer
                // digits of the widened double.
                WriteReal(builder, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double || value is decimal)
            {
                // decimal passes through double, so digits beyond double precision are lost.
                double real = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                WriteReal(builder, real, real.ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is sbyte || value is byte || value is short || value is ushort
                || value is int || value is uint || value is long || value is ulong)
            {
                // Integers carry no decimal point, so they read back as long; a ulong above
                // long.MaxValue has no long form and reads back as a double.
                builder.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary)
            {
                // Each dictionary key passes through XTable.ToText to become a string key of a
                // temporary XTable, which is then written like any other table.
                XTable nested = new XTable();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    nested[XTable.ToText(entry.Key)] = entry.Value;
                }
                WriteTable(builder, nested);
            }
            else if (value is IEnumerable)
            {
                XTable nested = new XTable();
                int index = 0;
                // Items are numbered from "1" like positional entries in the reader. The index
                // still advances past null items, which WriteTable then skips, so the list 10,
                // null, 30 writes { ["1"] = 10, ["3"] = 30 }.
                foreach (object item in (IEnumerable)value)
                {
                    ++index;
                    nested[index.ToString(CultureInfo.InvariantCulture)] = item;
                }
                WriteTable(builder, nested);
            }
            else
            {
                // Any other value is written as the quoted result of XTable.ToText.
                WriteString(builder, XTable.ToText(value));
            }
        }

        /// <summary>
        /// NaN is written as 0.0, and infinities as 1e999 or -1e999, literals beyond the double
        /// range. Every other value uses the round-trip text passed in.
        /// </summary>
        private static void WriteReal(StringBuilder builder, double value, string text)
        {
            if (double.IsNaN(value))
            {
                builder.Append("0.0");
                return;
            }
            if (double.IsInfinity(value))
            {
                builder.Append(value > 0 ? "1e999" : "-1e999");
                return;
            }

            // A real number keeps a decimal point, so that it reads back as a double.
            if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0)
            {
                // For example, 100.0 formats as "100" and is written "100.0", while "1E+20"
                // already has an exponent and is kept as is.
                text += ".0";
            }
            builder.Append(text);
        }

        private static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    case '\0': builder.Append("\\0"); break;
                    default:
                        // Other control characters and DEL become three-digit decimal escapes, so
                        // character 1 is written \001. The fixed width keeps a following digit, as
                        // in \0015, from joining the code, because the reader takes up to three
                        // digits. Characters above DEL are written as they are.
                        if (c < ' ' || c == '\x7f')
                        {
                            builder.Append('\\').Append(((int)c).ToString("000", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }

        /// <summary>
        /// Lua keywords. A key equal to one of them is written in brackets, because a bare keyword
        /// cannot stand as a field name.
        /// </summary>
        private static readonly string[] msReservedWords =
        {
            "and", "break", "do", "else", "elseif", "end", "false", "for", "function", "goto", "if",
            "in", "local", "nil", "not", "or", "repeat", "return", "then", "true", "until", "while",
        };

        /// <summary>
        /// True only for a non-empty key made of ASCII letters, digits and underscores that does
        /// not start with a digit and is not a reserved word: "Level_2" passes, while "2x", "é" and
        /// "nil" do not.
        /// </summary>
        private static bool IsName(string key)
        {
            if (key.Length == 0 || char.IsDigit(key[0]))
            {
                return false;
            }
            foreach (char c in key)
            {
                if (!(c == '_' || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')))
                {
                    return false;
                }
            }
            return Array.IndexOf(msReservedWords, key) < 0;
        }

        /// <summary>
        /// Reads the table constructor grammar; any mistake throws FormatException.
        /// </summary>
        private class Reader
        {
            /// <summary>
            /// The whole input; it never changes after construction.
            /// </summary>
            private string mText;

            /// <summary>
            /// Cursor into mText. Every read advances it; IsKeyAssignment moves it back after
            /// looking ahead.
            /// </summary>
            private int mPos;

            public Reader(string text)
            {
                mText = text;
                mPos = 0;
            }

            public bool AtEnd
            {
                get { return mPos >= mText.Length; }
            }

            public char Peek()
            {
                // Returns '\0' past the end instead of throwing. Loops that test Peek then stop or
                // fall through to Next or ReadValue, which throw when the text runs out.
                return mPos < mText.Length ? mText[mPos] : '\0';
            }

            private char PeekAt(int offset)
            {
                return mPos + offset < mText.Length ? mText[mPos + offset] : '\0';
            }

            /// <summary>
            /// Throws FormatException at the end of the text, so an unterminated string or table
            /// fails here.
            /// </summary>
            public char Next()
            {
                if (mPos >= mText.Length)
                {
                    throw new FormatException("unexpected end of table text");
                }
                return mText[mPos++];
            }

            private void Expect(char c)
            {
                if (Next() != c)
                {
                    throw new FormatException("'" + c + "' expected at " + (mPos - 1));
                }
            }

            /// <summary>
            /// Skips whitespace, byte-order marks and comments in any mix. After "--", a long
            /// bracket such as "--[==[" starts a block comment running to the matching "]==]", and
            /// an unclosed one throws. Otherwise the comment runs to the newline, which the next
            /// pass skips as whitespace.
            /// </summary>
            public void SkipSpace()
            {
                while (mPos < mText.Length)
                {
                    char c = mText[mPos];
                    if (char.IsWhiteSpace(c) || c == '\uFEFF')
                    {
                        ++mPos;
                    }
                    else if (c == '-' && PeekAt(1) == '-')
                    {
                        mPos += 2;
                        int level = LongBracketLevel();
                        if (level >= 0)
                        {
                            ReadLongString(level);
                        }
                        else
                        {
                            while (mPos < mText.Length && mText[mPos] != '\n')
                            {
                                ++mPos;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            /// <summary>
            /// Consumes word only when it stands at the cursor and is not followed by a letter,
            /// digit or underscore; otherwise the cursor stays put and false is returned.
            /// </summary>
            public bool TryWord(string word)
            {
                if (string.CompareOrdinal(mText, mPos, word, 0, word.Length) != 0)
                {
                    return false;
                }
                char after = PeekAt(word.Length);
                if (after == '_' || char.IsLetterOrDigit(after))
                {
                    return false;
                }
                mPos += word.Length;
                return true;
            }

            /// <summary>
            /// Each entry takes one of three forms: [expr] = value, name = value, or a bare value
            /// that gets the next positional key. index counts only bare values, so { 10, x = 1, 20
            /// } gives "1" = 10, "x" = 1 and "2" = 20.
            /// </summary>
            public XTable ReadTable()
            {
                XTable table = new XTable();
                long index = 0;

                Expect('{');
                SkipSpace();
                while (Peek() != '}')
                {
                    string key;
                    object value;

                    // A '[' followed by '[' or '=' opens a long string, which is a bare value and
                    // not a bracketed key, so [[a]] is read as a positional entry.
                    if (Peek() == '[' && PeekAt(1) != '[' && PeekAt(1) != '=')
                    {
                        Next();
                        SkipSpace();
                        object keyValue = ReadValue();
                        // nil and table keys are refused; numbers, strings and booleans become
                        // text keys through XTable.ToText.
                        if (keyValue == null || keyValue is XTable)
                        {
                            throw new FormatException("bad key at " + mPos);
                        }
                        key = XTable.ToText(keyValue);
                        SkipSpace();
                        Expect(']');
                        SkipSpace();
                        Expect('=');
                        SkipSpace();
                        value = ReadValue();
                    }
                    else if (IsNameStart(Peek()) && IsKeyAssignment())
                    {
                        // Only a name followed by a single '=' makes a named key. So { true = 1 }
                        // gives the key "true", while { true } takes the positional branch.
                        key = ReadName();
                        SkipSpace();
                        Expect('=');
                        SkipSpace();
                        value = ReadValue();
                    }
                    else
                    {
                        ++index;
                        key = index.ToString(CultureInfo.InvariantCulture);
                        value = ReadValue();
                    }

                    // A nil value leaves the key out, as in Lua.
                    table[key] = value;

                    SkipSpace();
                    // The separator is optional only before '}', and either ',' or ';' is
                    // accepted. A trailing one, as in { 1, 2, }, is fine, while { 1 2 } throws.
                    if (Peek() == ',' || Peek() == ';')
                    {
                        Next();
                        SkipSpace();
                    }
                    else if (Peek() != '}')
                    {
                        throw new FormatException("',' or '}' expected at " + mPos);
                    }
                }
                Expect('}');
                return table;
            }

            /// <summary>
            /// Looks ahead without consuming: it reads the name and spaces, checks for '=' not
            /// followed by '=', then restores mPos. So "x == y" is not taken for an assignment.
            /// </summary>
            private bool IsKeyAssignment()
            {
                int save = mPos;
                ReadName();
                SkipSpace();
                bool assignment = Peek() == '=' && PeekAt(1) != '=';
                mPos = save;
                return assignment;
            }

            private static bool IsNameStart(char c)
            {
                return c == '_' || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
            }

            /// <summary>
            /// Reads a run of letters, digits and underscores. Every caller checks IsNameStart
            /// first, so the name has at least one character.
            /// </summary>
            private string ReadName()
            {
                int start = mPos;
                while (mPos < mText.Length && (IsNameStart(mText[mPos]) || char.IsDigit(mText[mPos])))
                {
                    ++mPos;
                }
                return mText.Substring(start, mPos - start);
            }

            /// <summary>
            /// Dispatches on the first character: '{' gives a table, a quote a quoted string, '[' a
            /// long string, and a sign, '.' or digit a number. The names true, false and nil are
            /// accepted; any other name throws.
            /// </summary>
            private object ReadValue()
            {
                char c = Peek();
                if (c == '{')
                {
                    return ReadTable();
                }
                if (c == '"' || c == '\'')
                {
                    return ReadQuotedString();
                }
                if (c == '[')
                {
                    int level = LongBracketLevel();
                    if (level < 0)
                    {
                        throw new FormatException("bad long string at " + mPos);
                    }
                    return ReadLongString(level);
                }
                if (c == '-' || c == '+' || c == '.' || char.IsDigit(c))
                {
                    return ReadNumber();
                }
                if (IsNameStart(c))
                {
                    string word = ReadName();
                    if (word == "true")
                    {
                        return true;
                    }
                    if (word == "false")
                    {
                        return false;
                    }
                    if (word == "nil")
                    {
                        return null;
                    }
                }
                throw new FormatException("value expected at " + mPos);
            }

            /// <summary>
            /// The sign is taken off first and whitespace after it is skipped, so "- 5" reads as
            /// -5. The digits are parsed unsigned and then negated, which is why NumberStyles.None
            /// is enough.
            /// </summary>
            private object ReadNumber()
            {
                bool negative = false;
                if (Peek() == '-' || Peek() == '+')
                {
                    negative = Next() == '-';
                    SkipSpace();
                }

                // Hexadecimal gives integers only, with no fraction or exponent: "0x1F" gives 31
                // and "-0x10" gives -16. long.Parse reads 16 hex digits as two's complement, so
                // 0xFFFFFFFFFFFFFFFF gives -1, and values needing more digits overflow.
                if (Peek() == '0' && (PeekAt(1) == 'x' || PeekAt(1) == 'X'))
                {
                    mPos += 2;
                    int hexStart = mPos;
                    while (mPos < mText.Length && Uri.IsHexDigit(mText[mPos]))
                    {
                        ++mPos;
                    }
                    if (mPos == hexStart)
                    {
                        throw new FormatException("bad number at " + mPos);
                    }
                    long hex = long.Parse(mText.Substring(hexStart, mPos - hexStart), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                    return negative ? -hex : hex;
                }

                int start = mPos;
                bool real = false;
                // The loop only gathers digits, '.', 'e' and a sign right after the exponent
                // letter, without checking their order. Shapes such as "1.2.3" or "1e" are
                // rejected later by double.TryParse.
                while (mPos < mText.Length)
                {
                    char c = mText[mPos];
                    if (char.IsDigit(c))
                    {
                        ++mPos;
                    }
                    else if (c == '.' || c == 'e' || c == 'E')
                    {
                        real = true;
                        ++mPos;
                        if ((c == 'e' || c == 'E') && (Peek() == '-' || Peek() == '+'))
                        {
                            ++mPos;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                string text = mText.Substring(start, mPos - start);
                // A letter or underscore straight after the number, as in "12abc", is an error
                // rather than the start of another token.
                if (IsNameStart(Peek()))
                {
                    throw new FormatException("bad number at " + mPos);
                }
                if (!real)
                {
                    long integer;
                    // An integer too large for long, such as 99999999999999999999, fails TryParse
                    // and is read instead as the double 1E+20.
                    if (long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out integer))
                    {
                        return negative ? -integer : integer;
                    }
                }

                double number;
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    throw new FormatException("bad number at " + start);
                }
                return negative ? -number : number;
            }

            /// <summary>
            /// Accepts either quote character and decodes escapes. It throws on a raw newline, or
            /// through Next when the text ends before the closing quote.
            /// </summary>
            private string ReadQuotedString()
            {
                char quote = Next();
                StringBuilder builder = new StringBuilder();
                while (true)
                {
                    char c = Next();
                    if (c == quote)
                    {
                        return builder.ToString();
                    }
                    if (c == '\n')
                    {
                        throw new FormatException("unfinished string at " + mPos);
                    }
                    if (c != '\\')
                    {
                        builder.Append(c);
                        continue;
                    }

                    char e = Next();
                    switch (e)
                    {
                        case 'n': builder.Append('\n'); break;
                        case 't': builder.Append('\t'); break;
                        case 'r': builder.Append('\r'); break;
                        case 'a': builder.Append('\a'); break;
                        case 'b': builder.Append('\b'); break;
                        case 'f': builder.Append('\f'); break;
                        case 'v': builder.Append('\v'); break;
                        case '\\': builder.Append('\\'); break;
                        case '"': builder.Append('"'); break;
                        case '\'': builder.Append('\''); break;
                        // A backslash before a real newline continues the string onto the next
                        // line and keeps the newline.
                        case '\n': builder.Append('\n'); break;
                        case 'x':
                            {
                                // Exactly two characters are taken after \x; non-hex ones make
                                // int.Parse throw FormatException.
                                string hex = new string(new char[] { Next(), Next() });
                                builder.Append((char)int.Parse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                                break;
                            }
                        case 'u':
                            {
                                // Hex digits are read up to the closing brace. ConvertFromUtf32
                                // appends two chars, a surrogate pair, for code points above FFFF.
                                Expect('{');
                                int start = mPos;
                                while (Peek() != '}')
                                {
                                    Next();
                                }
                                int code = int.Parse(mText.Substring(start, mPos - start), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                                Expect('}');
                                builder.Append(char.ConvertFromUtf32(code));
                                break;
                            }
                        default:
                            // Up to three decimal digits form one character code, so "\0655" reads
                            // as 'A' followed by '5'.
                            if (char.IsDigit(e))
                            {
                                int code = e - '0';
                                for (int i = 0; i < 2 && char.IsDigit(Peek()); ++i)
                                {
                                    code = code * 10 + (Next() - '0');
                                }
                                builder.Append((char)code);
                            }
                            else
                            {
                                throw new FormatException("bad escape at " + mPos);
                            }
                            break;
                    }
                }
            }

            /// <summary>
            /// The level of a long bracket "[==[" at the current position, or -1 when there is none.
            /// </summary>
            private int LongBracketLevel()
            {
                // Looks ahead without moving the cursor: "[[" gives 0, "[==[" gives 2, and "[=x"
                // or a lone '[' gives -1.
                if (Peek() != '[')
                {
                    return -1;
                }
                int level = 0;
                while (PeekAt(1 + level) == '=')
                {
                    ++level;
                }
                return PeekAt(1 + level) == '[' ? level : -1;
            }

            /// <summary>
            /// Skips the opening bracket, which is level + 2 characters long, and takes everything
            /// up to the first matching closing bracket as written, with no escape processing.
            /// Brackets of other levels stay in the text, so [==[a]]b]==] gives "a]]b".
            /// </summary>
            private string ReadLongString(int level)
            {
                mPos += level + 2;
                string close = "]" + new string('=', level) + "]";
                int end = mText.IndexOf(close, mPos, StringComparison.Ordinal);
                if (end < 0)
                {
                    throw new FormatException("unfinished long string");
                }
                int start = mPos;
                // A newline right after the opening bracket is not part of the string.
                if (start < end && mText[start] == '\r')
                {
                    // Together with the next check, this drops "\r\n", "\n" or "\r" once, so
                    // "[[\r\nabc]]" gives "abc".
                    ++start;
                }
                if (start < end && mText[start] == '\n')
                {
                    ++start;
                }
                // The cursor moves past the whole closing bracket, so reading resumes right after
                // "]==]".
                mPos = end + close.Length;
                return mText.Substring(start, end - start);
            }
        }
    }
}
