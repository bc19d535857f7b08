/*
 * Writes primitives, arrays, Unity vectors and ISaveTool types to a BinaryWriter as the mirror of
 * LoadTool, so the output holds only the raw values in call order, with no field names or type
 * tags. Array overloads write the elements without a count, so a reader must learn the count
 * another way, for example by writing Length first and then passing it to LoadTool's length
 * overloads. Writing and reading must happen in the same order with matching types.
 */
using UnityEngine;

using System.IO;

public class SaveTool
{
	#region static overloading for Save
	
	public static void Write( BinaryWriter writer, int toWrite )
	{
		writer.Write( toWrite );
	}
	
	public static void Write( BinaryWriter writer, uint toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, long toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, ulong toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, short toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, ushort toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, byte toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, sbyte toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, float toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, double toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, decimal toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, char toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, bool toWrite )
	{
		writer.Write( toWrite );
	}

	/// <summary>
	/// Writes only the raw bytes with no length in front, unlike the string overload.
	/// </summary>
	public static void Write( BinaryWriter writer, byte [] toWrite )
	{
		writer.Write( toWrite );
	}

	/// <summary>
	/// BinaryWriter throws if index and count run past the end of the array.
	/// </summary>
	public static void Write( BinaryWriter writer, byte [] toWrite, int index, int count )
	{
		writer.Write( toWrite, index, count );
	}

	/// <summary>
	/// Chars are encoded with the writer's encoding, so the byte count can differ from the char
	/// count.
	/// </summary>
	public static void Write( BinaryWriter writer, char [] toWrite )
	{
		writer.Write( toWrite );
	}

	public static void Write( BinaryWriter writer, char [] toWrite, int index, int count )
	{
		writer.Write( toWrite, index, count );
	}

	/// <summary>
	/// BinaryWriter puts a 7-bit-encoded length before the string's bytes, and ReadString on the
	/// loading side depends on it.
	/// </summary>
	public static void Write( BinaryWriter writer, string toWrite )
	{
		writer.Write( toWrite );
	}

	/// <summary>
	/// Writes each element as 4 bytes with no count in front, so a 3-element array writes 12 bytes.
	/// A null array writes nothing and returns false, while an empty one writes nothing and returns
	/// true. The other array overloads below work the same way for their types.
	/// </summary>
	public static bool Write( BinaryWriter writer, int [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, uint [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, long [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, ulong [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, short [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, ushort [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, float [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, double [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	public static bool Write( BinaryWriter writer, decimal [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Writes one byte per bool; an empty array writes nothing, and LoadTool's bool reader given
	/// length 0 returns null.
	/// </summary>
	public static bool Write( BinaryWriter writer, bool [] toWrite )
	{
		if( toWrite != null )
		{
			for( int i = 0; i < toWrite.Length; ++i )
			{
				writer.Write( toWrite[ i ] );
			}

			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Writes x and then y as 4-byte floats, 8 bytes per vector.
	/// </summary>
	public static void Write( BinaryWriter writer, Vector2 toWrite )
	{
		writer.Write( toWrite.x );
		writer.Write( toWrite.y );
	}

	public static void Write( BinaryWriter writer, ref Vector2 toWrite )
	{
		writer.Write( toWrite.x );
		writer.Write( toWrite.y );
	}

	public static void Write( BinaryWriter writer, Vector3 toWrite )
	{
		writer.Write( toWrite.x );
		writer.Write( toWrite.y );
		writer.Write( toWrite.z );
	}

	public static void Write( BinaryWriter writer, ref Vector3 toWrite )
	{
		writer.Write( toWrite.x );
		writer.Write( toWrite.y );
		writer.Write( toWrite.z );
	}

	public static void Write( BinaryWriter writer, Vector4 toWrite )
	{
		writer.Write( toWrite.w );
		writer.Write( toWrite.x );
		writer.Write( toWrite.y );
		writer.Write( toWrite.z );
	}	

	/// <summary>
	/// Writes w first and then x, y, z, matching the order of LoadTool's Vector4 reads.
	/// </summary>
	public static void Write( BinaryWriter writer, ref Vector4 toWrite )
	{
		writer.Write( toWrite.w );
		writer.Write( toWrite.x );
		writer.Write( toWrite.y );
		writer.Write( toWrite.z );
	}
	
	
	#endregion static overloading for Save

	public static void WriteStruct<T>( BinaryWriter writer, T toWrite )
		where T : struct, ISaveTool
	{
		toWrite.Write( writer );
	}

	public static void WriteStruct<T>( BinaryWriter writer, ref T toWrite )
		where T : struct, ISaveTool
	{
		toWrite.Write( writer );
	}

	/// <summary>
	/// A null reference is replaced with a new T and that default instance is written, so the
	/// caller's variable is also left pointing at it.
	/// </summary>
	public static void WriteClass<T>( BinaryWriter writer, ref T toWrite )
		where T : class, ISaveTool, new()
	{
		if( toWrite == null )
		{
			toWrite = new T();
		}
		toWrite.Write( writer );
	}
}
