/*
 * Stores an object as a run of numbered byte views. A subclass turns each view index into bytes
 * and back, and sets subViewCount, the number of views written. WriteToStream puts the views end
 * to end in one write and returns their positions followed by their lengths, and ReadFromStream
 * takes an array with that layout, seeks to each position and hands the bytes back to the
 * subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Engine.MultiThreading.Storage
{
    internal abstract class StorableItem
    {
        protected int subViewCount;

        protected byte[] buffer;
        
        protected abstract byte[] GetStorableView(int index);
        protected abstract void SetStorableView(int index, byte[] bytes, bool isTrimmed);

        internal virtual long[] WriteToStream(long startPosition, Stream stream)
        {
            List<long> pos = new List<long>();
            List<byte> vals = new List<byte>();
            List<long> lens = new List<long>();
            int i = 0;
            while (i < subViewCount)
            {
                // Each view starts where the previous one ended, so writing "ab" then "xyz" from
                // position 100 gives positions 100 and 102, lengths 2 and 3, and the result [100,
                // 102, 2, 3].
                var position = startPosition + vals.Count;
                var value = GetStorableView(i);
                var length = value.Length;

                vals.AddRange(value);
                pos.Add(position);
                lens.Add(length);

                i++;
            }
            long[] res = new long[pos.Count + lens.Count];
            pos.CopyTo(res);
            lens.CopyTo(res, pos.Count);
            // The positions assume the stream is already at startPosition, since the bytes are
            // written at the current position.
            stream.Write(vals.ToArray(), 0, vals.Count);
            return res;
        }

        internal void ReadFromStream(long[] positions, Stream stream)
        {
            this.ReadFromStream(positions, stream, 0);
        }

        internal void ReadFromStream(long[] positions, Stream stream, int trimLengthInChars)
        {
            // The first half of positions holds the offsets and the second half the lengths,
            // matching WriteToStream's result.
            var positionsCount = positions.Length / 2;

            for (var i = 0; i < positionsCount; i++)
            {
                var position = positions[i];
                var length = positions[positionsCount + i];

                stream.Seek(position, SeekOrigin.Begin);
                var buffer = new byte[length];
                stream.Read(buffer, 0, buffer.Length);

                SetStorableView(i, buffer,false);
            }
        }

        internal string[] ReadParsedItemFromRow(long position, Stream stream)
        {
            lock(stream)
            {
                stream.Seek(position, SeekOrigin.Begin);

                var rawBitesSingleRowFixedSize =buffer;                

                var res = new string[subViewCount];


                long currentPosition = position;
                for (int i = 0; i < subViewCount; i++)
                {
                    var itemBytesLengthWithDelimiter = BitConverter.ToInt32(rawBitesSingleRowFixedSize, sizeof(Int32) + sizeof(long) * 2 * (i + 1));                    
                    var itemBytesLength = BitConverter.ToInt32(rawBitesSingleRowFixedSize, sizeof(Int32) + sizeof(long) * 2 * (i + 1) + sizeof(Int32) + sizeof(long) + sizeof(long));

                    stream.Seek(currentPosition, SeekOrigin.Begin);
                    currentPosition += itemBytesLengthWithDelimiter;

                    var buf = new byte[itemBytesLength];
                    stream.Read(buf, 0, buf.Length);

                    res[i] = Encoding.UTF8.GetString(buf);
                }
                return res;                
            }
        }
    }
}
