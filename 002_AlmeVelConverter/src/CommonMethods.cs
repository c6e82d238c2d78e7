using System;
using System.IO;
using System.Runtime.InteropServices;

namespace AlmeVel.Converter
{
    /// <summary>
    /// Byte helpers of the LCM conversion.
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// The bytes of the file from the given position to its end.
        /// </summary>
        public static byte[] GetFileData(string filePath, int startPosition)
        {
            byte[] data = File.ReadAllBytes(filePath);
            byte[] result = new byte[data.Length - startPosition];
            Buffer.BlockCopy(data, startPosition, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// Maps the leading bytes onto a structure of the given type.
        /// </summary>
        public static object Pack(byte[] data, Type type)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The bytes of a structure as it is laid out.
        /// </summary>
        public static byte[] Unpack(object structure)
        {
            byte[] data = new byte[Marshal.SizeOf(structure)];
            IntPtr buffer = Marshal.AllocHGlobal(data.Length);
            try
            {
                Marshal.StructureToPtr(structure, buffer, false);
                Marshal.Copy(buffer, data, 0, data.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return data;
        }

        /// <summary>
        /// Assembles four bytes: little-endian for flag 0, big-endian otherwise.
        /// </summary>
        public static void BitShiftingAsPerEndianness(byte endianness, ref uint value, byte[] bytes)
        {
            if (endianness == 0)
            {
                value = (uint)(bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);
            }
            else
            {
                value = (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
            }
        }

        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] result = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, result, 0, first.Length);
            Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
            return result;
        }

        public static byte[] CombinePIDName(byte[] name, byte[] padding)
        {
            return Combine(name, padding);
        }

        public static ushort[] CombinePIDName(ushort[] name, ushort[] padding)
        {
            ushort[] result = new ushort[name.Length + padding.Length];
            name.CopyTo(result, 0);
            padding.CopyTo(result, name.Length);
            return result;
        }

        /// <summary>
        /// Appends the first value as two little-endian bytes.
        /// </summary>
        public static byte[] CombineByteToUInt16(byte[] data, ushort[] value)
        {
            return Combine(data, BitConverter.GetBytes(value[0]));
        }

        /// <summary>
        /// Puts the first value, as two little-endian bytes, before the data.
        /// </summary>
        public static byte[] CombineUInt16ToByte(ushort[] value, byte[] data)
        {
            return Combine(BitConverter.GetBytes(value[0]), data);
        }

        /// <summary>
        /// One byte a character.
        /// </summary>
        public static byte[] ConvertStringToByteArray(string text)
        {
            byte[] result = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                result[i] = (byte)text[i];
            }
            return result;
        }

        public static byte[] ConvertInt32ToByteArray(int value)
        {
            return BitConverter.GetBytes(value);
        }

        public static ushort ConvertTOLittleEndian(ushort value)
        {
            return (ushort)((value << 8) | (value >> 8));
        }
    }
}
