using System;
using System.IO;
using System.Net;
using System.Text;

namespace Shellx
{
    public class IPLocation
    {
        public string country = "";
        public string area = "";
    }

    /// <summary>
    /// Reads qqwry.dat: an 8-byte header with the offsets of the first and the last index record,
    /// 7-byte index records (start address, 3-byte record offset) sorted by address, and records
    /// of end address, country and area. Country and area are GBK text ending in 0, or a mode
    /// byte 1 or 2 followed by a 3-byte offset that redirects to them.
    /// </summary>
    public class QQWry
    {
        private const byte REDIRECT_MODE_1 = 1;
        private const byte REDIRECT_MODE_2 = 2;
        private readonly byte[] data;
        private readonly long first_index;
        private readonly long last_index;
        private readonly Encoding gbk;

        public QQWry(string path)
        {
            data = File.ReadAllBytes(path);
            first_index = ReadUInt(0, 4);
            last_index = ReadUInt(4, 4);
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            gbk = Encoding.GetEncoding("GBK");
        }

        /// <summary>
        /// The country and area of the range that holds a dotted IPv4 address.
        /// </summary>
        public IPLocation GetIPLocation(string ip)
        {
            byte[] bytes = IPAddress.Parse(ip).GetAddressBytes();
            long value = ((long)bytes[0] << 24) | ((long)bytes[1] << 16) | ((long)bytes[2] << 8) | bytes[3];
            // The last index record whose start address is not above the address.
            long low = 0;
            long high = (last_index - first_index) / 7;
            while (low < high)
            {
                long middle = (low + high + 1) / 2;
                if (ReadUInt(first_index + middle * 7, 4) <= value)
                {
                    low = middle;
                }
                else
                {
                    high = middle - 1;
                }
            }
            long record = ReadUInt(first_index + low * 7 + 4, 3);
            IPLocation location = new IPLocation();
            if (ReadUInt(record, 4) < value)
            {
                return location;
            }
            long position = record + 4;
            if (data[position] == REDIRECT_MODE_1)
            {
                position = ReadUInt(position + 1, 3);
            }
            long area_position;
            if (data[position] == REDIRECT_MODE_2)
            {
                location.country = ReadString(ReadUInt(position + 1, 3));
                area_position = position + 4;
            }
            else
            {
                location.country = ReadString(position);
                area_position = Array.IndexOf(data, (byte)0, (int)position) + 1;
            }
            location.area = ReadArea(area_position);
            return location;
        }

        private string ReadArea(long position)
        {
            if (data[position] == REDIRECT_MODE_1 || data[position] == REDIRECT_MODE_2)
            {
                long target = ReadUInt(position + 1, 3);
                return target == 0 ? "" : ReadString(target);
            }
            return ReadString(position);
        }

        private string ReadString(long position)
        {
            int end = Array.IndexOf(data, (byte)0, (int)position);
            return gbk.GetString(data, (int)position, end - (int)position);
        }

        private long ReadUInt(long position, int count)
        {
            long value = 0;
            for (int i = count - 1; i >= 0; i--)
            {
                value = (value << 8) | data[position + i];
            }
            return value;
        }
    }
}
