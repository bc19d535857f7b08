/*
 * Reads primitives, arrays, Unity vectors and ILoadTool types from a BinaryReader, each overload
 * taking the same bytes that its BinaryWriter counterpart in SaveTool writes. Nothing here reads a
 * type tag, so the caller must read fields in the same order and with the same types they were
 * written in. The stream position only moves forward. Array overloads come in two forms: one fills
 * an array the caller has already sized, and the other takes an explicit length and either
 * allocates a new array or reuses the one it was given.
 */
using UnityEngine;

using System.IO;

public class LoadTool
{
	public static void Read( BinaryReader reader, out int toRead )
	{
		toRead = reader.ReadInt32();
	}
	
	public static void Read( BinaryReader reader, out uint toRead )
	{
		toRead = reader.ReadUInt32();
	}

	public static void Read( BinaryReader reader, out long toRead )
	{
		toRead = reader.ReadInt64();
	}

	public static void Read( BinaryReader reader, out ulong toRead )
	{
		toRead = reader.ReadUInt64();
	}

	public static void Read( BinaryReader reader, out short toRead )
	{
		toRead = reader.ReadInt16();
	}

	public static void Read( BinaryReader reader, out ushort toRead )
	{
		toRead = reader.ReadUInt16();
	}

	public static void Read( BinaryReader reader, out byte toRead )
	{
		toRead = reader.ReadByte();
	}

	public static void Read( BinaryReader reader, out sbyte toRead )
	{
		toRead = reader.ReadSByte();
	}

	public static void Read( BinaryReader reader, out float toRead )
	{
		toRead = reader.ReadSingle();
	}

	public static void Read( BinaryReader reader, out double toRead )
	{
		toRead = reader.ReadDouble();
	}

	public static void Read( BinaryReader reader, out decimal toRead )
	{
		toRead = reader.ReadDecimal();
	}

	public static void Read( BinaryReader reader, out char toRead )
	{
		toRead = reader.ReadChar();
	}

	public static void Read( BinaryReader reader, out bool toRead )
	{
		toRead = reader.ReadBoolean();
	}

	/// <summary>
	/// ReadBytes can return fewer than length bytes if the stream ends first, so the result's
	/// Length may be smaller than requested.
	/// </summary>
	public static void Read( BinaryReader reader, out byte[] toRead, int length )
	{
		toRead = reader.ReadBytes( length );
	}

	/// <summary>
	/// ReadChars decodes with the reader's encoding, so the number of bytes it reads depends on
	/// that encoding and not only on length.
	/// </summary>
	public static void Read( BinaryReader reader, out char[] toRead, int length )
	{
		toRead = reader.ReadChars( length );
	}

	public static void Read( BinaryReader reader, out string toRead )
	{
		// ReadString expects the 7-bit-encoded length prefix that BinaryWriter.Write(string) puts
		// before the text.
		toRead = reader.ReadString();
	}

	/// <summary>
	/// Fills the array in place, reading one Int32 for each existing slot, so the caller decides
	/// the count; for example, a 3-element array reads 12 bytes. A null array reads nothing, leaves
	/// the stream position unchanged and returns false. The other ref-array overloads without a
	/// length follow the same rule for their types.
	/// </summary>
	public static bool Read( BinaryReader reader, ref int[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadInt32();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref uint[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadUInt32();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref long[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadInt64();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref ulong[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadUInt64();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref short[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadInt16();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref ushort[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadUInt16();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref float[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadSingle();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref double[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadDouble();
			}

			return true;
		}

		return false;
	}

	public static bool Read( BinaryReader reader, ref decimal[] toRead )
	{
		if( toRead != null )
		{
			for( int i = 0; i < toRead.Length; ++i )
			{
				toRead[i] = reader.ReadDecimal();
			}

			return true;
		}

		return false;
	}
	
	public static void Read( BinaryReader reader, Vector2 toRead )
	{
		toRead.x = reader.ReadSingle();
		toRead.y = reader.ReadSingle();
	}

	/// <summary>
	/// Reads x and then y as two 4-byte floats into the caller's variable, 8 bytes in all.
	/// </summary>
	public static void Read( BinaryReader reader, ref Vector2 toRead )
	{
		toRead.x = reader.ReadSingle();
		toRead.y = reader.ReadSingle();
	}

	public static void Read( BinaryReader reader, Vector3 toRead )
	{
		toRead.x = reader.ReadSingle();
		toRead.y = reader.ReadSingle();
		toRead.z = reader.ReadSingle();
	}

	/// <summary>
	/// Same as the Vector2 form with z added, so it reads 12 bytes.
	/// </summary>
	public static void Read( BinaryReader reader, ref Vector3 toRead )
	{
		toRead.x = reader.ReadSingle();
		toRead.y = reader.ReadSingle();
		toRead.z = reader.ReadSingle();
	}

	public static void Read( BinaryReader reader, Vector4 toRead )
	{
		toRead.w = reader.ReadSingle();
		toRead.x = reader.ReadSingle();
		toRead.y = reader.ReadSingle();
		toRead.z = reader.ReadSingle();
	}	

	/// <summary>
	/// Components are read in w, x, y, z order, which is the order SaveTool writes them in, not the
	/// x, y, z, w order of the fields.
	/// </summary>
	public static void Read( BinaryReader reader, ref Vector4 toRead )
	{
		toRead.w = reader.ReadSingle();
		toRead.x = reader.ReadSingle();
		toRead.y = reader.ReadSingle();
		toRead.z = reader.ReadSingle();
	}

	public static void ReadStruct<T>( BinaryReader reader, T toRead )
		where T : struct, ILoadTool
	{
		toRead.Read( reader );
	}

	/// <summary>
	/// The ILoadTool implementation decides what is read; because the struct is passed by ref, its
	/// Read acts on the caller's variable.
	/// </summary>
	public static void ReadStruct<T>( BinaryReader reader, ref T toRead )
		where T : struct, ILoadTool
	{
		toRead.Read( reader );
	}

	/// <summary>
	/// A null reference is replaced with a new T before reading, so the caller's variable always
	/// ends up holding the loaded instance; an existing instance is reused and overwritten by its
	/// own Read.
	/// </summary>
	public static void ReadClass<T>( BinaryReader reader, ref T toRead )
		where T : class, ILoadTool, new()
	{
		if( toRead == null )
		{
			toRead = new T();
		}
		toRead.Read( reader );
	}

	/// <summary>
	/// Reads exactly length booleans. A length of zero reads nothing, sets the array to null and
	/// returns false. An array of the wrong size is replaced and a matching one is reused: a
	/// 4-element array with length 4 is overwritten in place, but with length 6 it is discarded. A
	/// negative length throws when the new array is allocated. The other length overloads below
	/// follow the same steps for their types.
	/// </summary>
	public static bool Read( BinaryReader reader, ref bool[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new bool[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadBoolean();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref short[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new short[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadInt16();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref int[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new int[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadInt32();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref long[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new long[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadInt64();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref ushort[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new ushort[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadUInt16();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref uint[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new uint[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadUInt32();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref ulong[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new ulong[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadUInt64();
		}

		return true;
	}

	public static bool Read( BinaryReader reader, ref float[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new float[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadSingle();
		}

		return true;
	}

	/// <summary>
	/// Each decimal takes 16 bytes in the stream, so length 2 reads 32 bytes.
	/// </summary>
	public static bool Read( BinaryReader reader, ref decimal[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new decimal[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadDecimal();
		}

		return true;
	}

	/// <summary>
	/// Each double takes 8 bytes, so length 5 reads 40 bytes.
	/// </summary>
	public static bool Read( BinaryReader reader, ref double[] toRead, int length )
	{
		if( length == 0 )
		{
			toRead = null;
			return false;
		}

		if( toRead == null || toRead.Length != length )
		{
			toRead = new double[length];
		}

		for( int i = 0; i < length; ++i )
		{
			toRead[i] = reader.ReadDouble();
		}

		return true;
	}
}
