/*
 * Collects received bytes and splits them into packets, each a two-byte length followed by that
 * many payload bytes. A caller writes into _buffer from _endIndex, using NoUseOfBufferSize for the
 * free room, then reports the count with ReadEnd, which doubles the array once it fills. GetPacket
 * hands out whole packets from _currIndex and slides leftover bytes to the front once the read
 * point passes half the array.
 */
using UnityEngine;

namespace Ixvovik
{
	public class NetworkBuffer
	{
		public byte[] _buffer;
		public int _currIndex;
		public int _endIndex;

		public void Init(int size)
		{
			_buffer = new byte[size];
			_currIndex = 0;
			_endIndex = 0;
		}

		public void ReadEnd(int numOfRead)
		{
			if(numOfRead > 0)
			{
				_endIndex += numOfRead;
				int curSize = _buffer.Length;
				// 写满自动扩大1倍
				if (_endIndex >= curSize)
				{
					Debug.Log(string.Format("ReadEnd buffer size reset oldsize={0} newSize={1}",curSize,curSize*2));
					byte[] temp = new byte[curSize*2];
					System.Buffer.BlockCopy(_buffer,0,temp,0,curSize);
					_buffer = null;
					_buffer = temp;
				}
			}
		}

		public int NoUseOfBufferSize()
		{
			return _buffer.Length - _endIndex;
		}

		public bool GetPacket(out byte[] data)
		{
			data = null;
			int packNum = _endIndex - _currIndex;
			if (packNum <= 2)
			{
				return false;
			}
            // 获得包字节数
             ushort len = System.BitConverter.ToUInt16(_buffer,_currIndex);
            // Example: _currIndex 0, _endIndex 7 and len 5 give packNum 7, enough for header plus
            // payload, so five bytes are copied and _currIndex moves to 7.
            if (packNum >= len + 2)
            {
                byte[] dataTemp = new byte[len];
				System.Buffer.BlockCopy(_buffer,_currIndex+2,dataTemp,0,len);
				_currIndex += len + 2;
				// 数据放一半以上的时候
				if(_currIndex > _buffer.Length/2)
				{
					// 数据往前移动
					System.Buffer.BlockCopy(_buffer,_currIndex,_buffer,0,_endIndex - _currIndex);
					_endIndex = _endIndex - _currIndex;
					_currIndex = 0;
				}
				data = dataTemp;
				return true;
			}
			return false;
		}

		public void Close()
		{
			_buffer = null;
		}
	}
}
