/*
 * Compress scans the input with a hash table that records where each three-byte sequence was last
 * seen. A match that is verified and within range becomes a back reference. All other bytes
 * collect in a pending literal run, which is flushed when it reaches 32 bytes, before each
 * reference, and at the end. Decompress reads the control bytes in turn and either copies literals
 * or copies bytes from its own earlier output. Both methods are static and keep no state between
 * calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// LZF compression (the public LZF format): a run of literals is a control byte 0..31 (count - 1)
/// followed by the bytes; a back reference is a control byte whose top three bits hold the length
/// - 2 (7 meaning an extra length byte follows) and whose low five bits with the next byte give the
/// offset - 1 back into the output.
/// </summary>
public static class CLZF2
{
    const int HashLog = 14;
    /// <summary>
    /// The table has 16384 slots, one for each 14-bit hash.
    /// </summary>
    const int HashSize = 1 << HashLog;
    /// <summary>
    /// A literal run holds 32 bytes at most, because its count - 1 must fit in a control byte of
    /// 0..31.
    /// </summary>
    const int MaxLiteral = 1 << 5;
    /// <summary>
    /// The offset has 13 bits, 5 in the control byte and 8 in the next byte, so back distances run
    /// from 1 to 8192.
    /// </summary>
    const int MaxOffset = 1 << 13;
    /// <summary>
    /// The longest reference is 264 bytes: an extra length byte of 255, plus 7, plus 2.
    /// </summary>
    const int MaxBackReference = (1 << 8) + (1 << 3);

    public static byte[] Compress(byte[] input)
    {
        // Null or empty input compresses to an empty array.
        if (input == null || input.Length == 0)
        {
            return new byte[0];
        }
        List<byte> output = new List<byte>(input.Length + input.Length / 16 + 8);
        int[] table = new int[HashSize];
        for (int i = 0; i < HashSize; i++)
        {
            // -1 marks an empty slot, because position 0 is a real position.
            table[i] = -1;
        }
        int length = input.Length;
        int index = 0;
        List<byte> literals = new List<byte>(MaxLiteral);
        while (index < length)
        {
            int reference = -1;
            // A hash needs three bytes, so the last two input bytes are always sent as literals.
            if (index + 2 < length)
            {
                uint triple = (uint)((input[index] << 16) | (input[index + 1] << 8) | input[index + 2]);
                // The three bytes are multiplied by a constant, and the product's top 14 bits
                // become the slot index.
                int hash = (int)((triple * 2654435761u) >> (32 - HashLog));
                reference = table[hash];
                // The slot always takes the current position, even when the earlier one is
                // rejected below, so it holds the latest occurrence.
                table[hash] = index;
                if (reference >= 0)
                {
                    // The distance is stored minus one. For example, reference 10 and index 20
                    // give 9.
                    int offset = index - reference - 1;
                    // Different triples can share a slot, so the three bytes are compared before a
                    // match is accepted.
                    if (offset >= MaxOffset
                        || input[reference] != input[index]
                        || input[reference + 1] != input[index + 1]
                        || input[reference + 2] != input[index + 2])
                    {
                        reference = -1;
                    }
                }
            }
            if (reference < 0)
            {
                literals.Add(input[index]);
                index++;
                // The run is flushed at 32 bytes, because a longer run would not fit in one
                // literal control byte.
                if (literals.Count == MaxLiteral)
                {
                    FlushLiterals(output, literals);
                }
                continue;
            }
            // Pending literals are written first so that the output keeps input order.
            FlushLiterals(output, literals);
            int matchLength = 3;
            // A match can extend neither past the end of the input nor past 264 bytes.
            int maxLength = Math.Min(MaxBackReference, length - index);
            // Positions covered by the match are not entered in the hash table and are skipped in
            // one step.
            while (matchLength < maxLength && input[reference + matchLength] == input[index + matchLength])
            {
                matchLength++;
            }
            int back = index - reference - 1;
            int encodedLength = matchLength - 2;
            // A 3-byte match gives encodedLength 1, so a reference's control byte is always 32 or
            // more and can't be read as a literal count. For example, a 20-byte match writes top
            // bits 7 and then an extra byte of 11.
            if (encodedLength < 7)
            {
                output.Add((byte)((encodedLength << 5) | (back >> 8)));
            }
            else
            {
                output.Add((byte)((7 << 5) | (back >> 8)));
                output.Add((byte)(encodedLength - 7));
            }
            output.Add((byte)(back & 0xff));
            index += matchLength;
        }
        FlushLiterals(output, literals);
        return output.ToArray();
    }

    static void FlushLiterals(List<byte> output, List<byte> literals)
    {
        if (literals.Count == 0)
        {
            return;
        }
        output.Add((byte)(literals.Count - 1));
        output.AddRange(literals);
        literals.Clear();
    }

    /// <summary>
    /// Expands LZF data. A control byte that runs past the input or points before the start of the
    /// output throws a FormatException.
    /// </summary>
    public static byte[] Decompress(byte[] input)
    {
        // The output list grows as needed, and the capacity is only a first guess.
        List<byte> output = new List<byte>(input.Length * 3);
        int index = 0;
        while (index < input.Length)
        {
            int control = input[index++];
            // A control byte below 32 starts a literal run of control + 1 bytes.
            if (control < MaxLiteral)
            {
                int count = control + 1;
                if (index + count > input.Length)
                {
                    throw new FormatException("LZF literal run past the end of the data");
                }
                for (int i = 0; i < count; i++)
                {
                    output.Add(input[index++]);
                }
            }
            else
            {
                // The top three bits are the length - 2. The value 7 means the next byte adds to
                // it.
                int matchLength = control >> 5;
                if (matchLength == 7)
                {
                    if (index >= input.Length)
                    {
                        throw new FormatException("LZF length byte missing");
                    }
                    matchLength += input[index++];
                }
                matchLength += 2;
                if (index >= input.Length)
                {
                    throw new FormatException("LZF offset byte missing");
                }
                // The offset is built from the control byte's low five bits and the next byte, and
                // is counted back from the current end of the output.
                int reference = output.Count - (((control & 0x1f) << 8) | input[index++]) - 1;
                if (reference < 0)
                {
                    throw new FormatException("LZF back reference before the start");
                }
                // Bytes are copied one at a time from a list that keeps growing, so a reference
                // may overlap what it is writing. For example, offset 0 with length 5 repeats the
                // last byte five times.
                for (int i = 0; i < matchLength; i++)
                {
                    output.Add(output[reference + i]);
                }
            }
        }
        return output.ToArray();
    }
}
