/*
 * Encrypts and decrypts save-data byte buffers with a reversible bit-level scheme keyed by two
 * built-in strings and the device identifier. EncryptSaveData XORs the buffer with a stream made
 * from RANDOM_KEY. It then runs the two halves through a 16-round Feistel network keyed by the
 * device identifier, and XORs the result with a stream made from APP_KEY. DecryptSaveData undoes
 * these steps in the opposite order. Because the device identifier feeds the round key, a buffer
 * decrypts correctly only where that identifier is the same.
 */
using UnityEngine;
using System;

public class EncryptionLib
{
    // Fill out this public key with the public key given to you by Unity
    static private readonly string APP_KEY = "YOUR_PUBLIC_KEY";
    // Fill out this random key with something random/anything that you want to
    static private readonly string RANDOM_KEY = "YOUR_RANDOM_KEY";

    /// <summary>
    /// Round function F: inverts a copy of key and XORs it with msg, leaving both inputs unchanged;
    /// key and msg must have equal length or BitArray.Xor throws.
    /// </summary>
    static private System.Collections.BitArray RoundFunction(System.Collections.BitArray msg, System.Collections.BitArray key)
    {
        System.Collections.BitArray not = (System.Collections.BitArray)key.Clone();
        not = not.Not();
        return XOR(not, msg);
    }

    static private System.Collections.BitArray XOR(System.Collections.BitArray a, System.Collections.BitArray b)
    {
        // BitArray.Xor overwrites a in place and returns it, so callers pass a clone or a value
        // they no longer need.
        return a.Xor(b);
    }

    /// <summary>
    /// Stretches key to exactly length bits. For a 64-bit key and length 256 the result is key,
    /// inverted key, key, inverted key. For length 160 it is key, then inverted key, then the first
    /// 32 bits of that inverted block.
    /// </summary>
    static private System.Collections.BitArray ExpandKey(System.Collections.BitArray key, int length)
    {
        int originalLength = key.Count;
        if (length < originalLength)
        {
            // Shorter targets truncate the passed BitArray itself; both callers build a fresh one
            // for each call.
            key.Length = length;
            return key;
        }
        System.Collections.BitArray bits = (System.Collections.BitArray)key.Clone();
        while (length - key.Count >= originalLength)
        {
            bits.Not();
            key = Append(key, bits);
        }
        // Tail shorter than a whole key, copied from the start of the last block appended; it is
        // zero-length when length is a multiple of the key size.
        System.Collections.BitArray lastKeyBits = new System.Collections.BitArray(length - key.Count);
        for (int i = 0; i < lastKeyBits.Count; i++)
        {
            lastKeyBits.Set(i, bits.Get(i));
        }
        return Append(key, lastKeyBits);
    }

    /// <summary>
    /// Each round sets left to the old right and right to old left XOR F(old right); the halves are
    /// joined without a final swap, and key must be one half long.
    /// </summary>
    static private System.Collections.BitArray Feistel(System.Collections.BitArray leftComp, System.Collections.BitArray rightComp, System.Collections.BitArray key)
    {
        for (int i = 0; i < 16; i++)
        {
            System.Collections.BitArray newLeft = (System.Collections.BitArray)rightComp.Clone();
            System.Collections.BitArray newRight = XOR(leftComp, RoundFunction(rightComp, key));
            rightComp = newRight;
            leftComp = newLeft;
        }
        return Append(leftComp, rightComp);
    }

    /// <summary>
    /// Runs the same rounds as Feistel and undoes it only because every round uses the same key and
    /// the caller swaps the halves. One round turns (R16, L16) into (R15, L15), so sixteen rounds
    /// end at (R0, L0).
    /// </summary>
    static private System.Collections.BitArray ReverseFeistel(System.Collections.BitArray leftComp, System.Collections.BitArray rightComp, System.Collections.BitArray key)
    {
        for (int i = 0; i < 16; i++)
        {
            System.Collections.BitArray newLeft = (System.Collections.BitArray)rightComp.Clone();
            System.Collections.BitArray newRight = XOR(leftComp, RoundFunction(rightComp, key));
            rightComp = newRight;
            leftComp = newLeft;
        }
        return Append(leftComp, rightComp);
    }

    /// <summary>
    /// Returns a new array with before's bits first; neither input changes.
    /// </summary>
    static public System.Collections.BitArray Prepend(System.Collections.BitArray current, System.Collections.BitArray before)
    {
        bool[] prependedArray = new bool[current.Count + before.Count];
        before.CopyTo(prependedArray, 0);
        current.CopyTo(prependedArray, before.Count);
        return new System.Collections.BitArray(prependedArray);
    }

    static public System.Collections.BitArray Append(System.Collections.BitArray current, System.Collections.BitArray after)
    {
        bool[] appendedArray = new bool[current.Count + after.Count];
        current.CopyTo(appendedArray, 0);
        after.CopyTo(appendedArray, current.Count);
        return new System.Collections.BitArray(appendedArray);
    }

    /// <summary>
    /// Packs bit i into byte i / 8 at position i % 8, lowest bit first, which is the order
    /// BitArray(byte[]) reads, so bytes round-trip. A count not divisible by 8 gets one more byte
    /// with zero high bits: 10 bits give 2 bytes.
    /// </summary>
    static public byte[] ToByteArray(System.Collections.BitArray bits)
    {
        int number_of_bytes = bits.Count / 8;
        if (bits.Count % 8 != 0)
        {
            number_of_bytes++;
        }

        byte[] bytes = new byte[number_of_bytes];
        int byteIndex = 0, bitIndex = 0;

        for (int i = 0; i < bits.Count; i++)
        {
            if (bits[i])
            {
                bytes[byteIndex] |= (byte)(1 << (0 + bitIndex));
            }

            bitIndex++;
            if (bitIndex == 8)
            {
                bitIndex = 0;
                byteIndex++;
            }
        }

        return bytes;
    }

    static public byte[] EncryptSaveData(byte[] byteArray)
    {
        if (byteArray == null)
        {
            return null;
        }

        string uniqueDeviceId = SystemInfo.deviceUniqueIdentifier;
        // If the user isn't running outdated device, then this part of the encryption won't be as strong (IF NOT USING WEBPLAYER)
        ulong AppKeyNum = 0; // This number is not as strong
        ulong deviceID = 0; // This number is pretty strong
        ulong randomID = 0; // This number SHOULD NEVER CHANGE (between same builds)
        // Weights character i by 2 to the power i and sums, so "AB" gives 65 + 66 * 2 = 197.
        for (int i = 0; i < APP_KEY.Length; i++)
        {
            AppKeyNum += APP_KEY[i] * (ulong)Mathf.Pow(2, i);
        }
        try
        {
            // A purely decimal identifier parses directly; any other format throws and falls back
            // to the same character weighting.
            deviceID = System.Convert.ToUInt64(uniqueDeviceId);
        }
        catch (Exception)
        {
            for (int i = 0; i < uniqueDeviceId.Length; i++)
            {
                deviceID += uniqueDeviceId[i] * (ulong)Mathf.Pow(2, i);
            }
        }
        for (int i = 0; i < RANDOM_KEY.Length; i++)
        {
            randomID += RANDOM_KEY[i] * (ulong)Mathf.Pow(2, i);
        }

        // GetBytes gives 8 bytes per ulong, so each key starts as 64 bits.
        byte[] byteStringAppKeyNum = BitConverter.GetBytes(AppKeyNum);
        byte[] byteStringDeviceID = BitConverter.GetBytes(deviceID);
        byte[] byteStringRandomID = BitConverter.GetBytes(randomID);

        System.Collections.BitArray bits = new System.Collections.BitArray(byteArray);
        // Bits come from whole bytes, so the count is even and the halves cover every bit; an
        // empty buffer yields an empty result.
        int halfway = bits.Count / 2;

        System.Collections.BitArray AppKeypadding = ExpandKey(new System.Collections.BitArray(byteStringAppKeyNum), bits.Count);
        // Sized to one half because it is the Feistel round key.
        System.Collections.BitArray UniqueKeypadding = ExpandKey(new System.Collections.BitArray(byteStringDeviceID), halfway);
        System.Collections.BitArray RandomKeypadding = ExpandKey(new System.Collections.BitArray(byteStringRandomID), bits.Count);

        System.Collections.BitArray leftComp = new System.Collections.BitArray(halfway);
        System.Collections.BitArray rightComp = new System.Collections.BitArray(halfway);

        bits = XOR(bits, RandomKeypadding);
        for (int i = 0; i < halfway; i++)
        {
            leftComp.Set(i, bits.Get(i));
            rightComp.Set(i, bits.Get(halfway + i));
        }
        // Halves go in swapped, right then left; DecryptSaveData swaps them the same way so the
        // rounds invert.
        bits = XOR(AppKeypadding, Feistel(rightComp, leftComp, UniqueKeypadding));
        return ToByteArray(bits);
    }

    static public byte[] DecryptSaveData(byte[] byteArray)
    {
        string uniqueDeviceId = SystemInfo.deviceUniqueIdentifier;

        if (byteArray == null)
        {
            return null;
        }

        // If the user isn't running outdated device, then this part of the encryption won't be as strong (IF NOT USING WEBPLAYER)
        ulong AppKeyNum = 0; // This number is not as strong
        ulong deviceID = 0; // This number is pretty strong
        ulong randomID = 0; // This number SHOULD NEVER CHANGE (between same builds)
        // Key derivation must match EncryptSaveData exactly, or existing buffers will not decrypt.
        for (int i = 0; i < APP_KEY.Length; i++)
        {
            AppKeyNum += APP_KEY[i] * (ulong)Mathf.Pow(2, i);
        }
        try
        {
            deviceID = System.Convert.ToUInt64(uniqueDeviceId);
        }
        catch (Exception)
        {
            for (int i = 0; i < uniqueDeviceId.Length; i++)
            {
                deviceID += uniqueDeviceId[i] * (ulong)Mathf.Pow(2, i);
            }
        }
        for (int i = 0; i < RANDOM_KEY.Length; i++)
        {
            randomID += RANDOM_KEY[i] * (ulong)Mathf.Pow(2, i);
        }

        byte[] byteStringAppKeyNum = BitConverter.GetBytes(AppKeyNum);
        byte[] byteStringDeviceID = BitConverter.GetBytes(deviceID);
        byte[] byteStringRandomID = BitConverter.GetBytes(randomID);

        System.Collections.BitArray bits = new System.Collections.BitArray(byteArray);
        int halfway = bits.Count / 2;

        System.Collections.BitArray AppKeypadding = ExpandKey(new System.Collections.BitArray(byteStringAppKeyNum), bits.Count);
        System.Collections.BitArray UniqueKeypadding = ExpandKey(new System.Collections.BitArray(byteStringDeviceID), halfway);
        System.Collections.BitArray RandomKeypadding = ExpandKey(new System.Collections.BitArray(byteStringRandomID), bits.Count);

        System.Collections.BitArray leftComp = new System.Collections.BitArray(halfway);
        System.Collections.BitArray rightComp = new System.Collections.BitArray(halfway);

        // App-key XOR first and random-key XOR last, the reverse of EncryptSaveData.
        bits = XOR(bits, AppKeypadding);
        for (int i = 0; i < halfway; i++)
        {
            leftComp.Set(i, bits.Get(i));
            rightComp.Set(i, bits.Get(halfway + i));
        }
        bits = XOR(RandomKeypadding, ReverseFeistel(rightComp, leftComp, UniqueKeypadding));
        return ToByteArray(bits);
    }

    /// <summary>
    /// Prepends "0" until the string reaches length, so "101" with 5 becomes "00101"; a longer
    /// string is left unchanged.
    /// </summary>
    static public void PadBitString(ref string bitString, int length)
    {
        while (bitString.Length < length)
        {
            bitString = "0" + bitString;
        }
    }
}
