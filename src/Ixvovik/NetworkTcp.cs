/*
 * Runs one TCP connection that sends length-prefixed messages and polls for incoming packets on
 * its own thread. Init stores the address and callback and must come before Connect. Connect
 * builds a fresh read buffer and client, starts an asynchronous connect, and starts the read
 * thread straight away; that thread waits until the socket reports Connected. Connect, send,
 * receive and close outcomes all go to the single NetWorkCallback, which may run on the read
 * thread or on asynchronous I/O threads rather than the caller's. Close sets _client to null,
 * which also ends the read loop.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Threading;

namespace Ixvovik
{
    /// <summary>
    /// network call back function
    /// </summary>
    /// <param name="state">net state</param>
    /// <param name="success">success or not</param>
    /// <param name="data">read stream</param>
    public delegate void NetWorkCallback(NetworkState state, bool success, byte[] data);

    public class NetworkTcp
    {

        #region member file

        /// <summary>
        /// Close sets this to null, and OnReceive keeps looping only while it is non-null.
        /// </summary>
        private TcpClient _client;
        private NetworkBuffer _readBuffer;       
        private NetWorkCallback _callback;

        private string _ip;
        private int _port;

        /// <summary>
        /// Passed to NetworkBuffer.Init on every Connect, so each connection starts with an empty
        /// 64 KB buffer.
        /// </summary>
        private readonly int _readBufferSize = 65536;//64k
        private Thread _readThread;
        #endregion

        public NetworkTcp()
        {

        }

        /// <summary>
        /// Only stores settings and opens no socket; Connect reads _ip and _port, so this call must
        /// come first.
        /// </summary>
        public void Init(string ip, int port, NetWorkCallback callback)
        {           
            _callback = callback;
            _ip = ip;
            _port = port;
        }

        public bool IsConnected()
        {
            if (_client != null && _client.Connected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If setup throws, the callback gets Connect=false and the object closes without sending a
        /// Close notification.
        /// </summary>
        public void Connect()
        {
            try
            {
                _readBuffer = new NetworkBuffer();
                _readBuffer.Init(_readBufferSize);

                _client = new TcpClient();
                _client.NoDelay = true;
                _client.Client.NoDelay = true;

                // Returns at once; the result arrives in EndConnectCallback.
                _client.BeginConnect(_ip, _port, EndConnectCallback, null);

                // Starts before the connect finishes; OnReceive sleeps in 10 ms steps until the
                // client reports Connected.
                _readThread = new Thread(OnReceive);
                _readThread.Start();
            }
            catch (Exception)
            {
                Callback(NetworkState.Connect, false);
                Close(false);
                return;
            }
        }

        /// <summary>
        /// Failure paths call Close(false), so the listener sees Connect=false but no Close event.
        /// </summary>
        private void EndConnectCallback(IAsyncResult ar)
        {
            try
            {
                _client.EndConnect(ar);
                if (_client.Connected)
                {
                    Callback(NetworkState.Connect, true);                   
                }
                else
                {
                    Callback(NetworkState.Connect, false);
                    Close(false);
                }
            }
            catch (Exception)
            {
                Callback(NetworkState.Connect, false);
                Close(false);
            }
        }

        /// <summary>
        /// Frames the payload as a two-byte length followed by the data. For dataLen 5 this builds
        /// a 7-byte buffer: bytes 0–1 hold (Int16)5 in BitConverter byte order, then the 5 data
        /// bytes. Lengths above 32767 do not fit the Int16 cast. Returns true once the write has
        /// started, not when it completes, and returns false when there is no connection.
        /// </summary>
        public bool SendData(byte[] data, int dataLen)
        {
            if (_client != null && _client.Connected)
            {
                byte[] length = BitConverter.GetBytes((Int16)dataLen);
                byte[] buffer = new byte[dataLen + 2];
                Buffer.BlockCopy(length, 0, buffer, 0, 2);
                Buffer.BlockCopy(data, 0, buffer, 2, dataLen);

                NetworkStream writeStream = _client.GetStream();
                writeStream.BeginWrite(buffer, 0, dataLen + 2, EndSendCallback, null);
                writeStream.Flush();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A failed write reports Send=false and then closes with notification, so a Close event
        /// follows.
        /// </summary>
        private void EndSendCallback(IAsyncResult ar)
        {
            try
            {
                NetworkStream stream = _client.GetStream();
                stream.EndWrite(ar);
                Callback(NetworkState.Send, true);

            }
            catch (Exception e)
            {
                Callback(NetworkState.Send, false);
                Close(true);
                Debug.Log(string.Format("EndSendCallback err msg={0}", e));
            }
        }

        private void OnReceive()
        {
            try
            {
                while (_client != null)
                {
                    if (_client.Connected)
                    {
                        NetworkStream stream = _client.GetStream();

                        while (stream.DataAvailable)
                        {
                            // Reads at most the free space after _endIndex; ReadEnd then moves the
                            // end mark forward by readLen.
                            int readLen = stream.Read(_readBuffer._buffer, _readBuffer._endIndex, _readBuffer.NoUseOfBufferSize());
                            _readBuffer.ReadEnd(readLen);
                        }
                        // get a complete package
                        byte[] packet;                      
                        // Loops because a single read can hold several complete packets, and each
                        // one gets its own Receive callback.
                        while (_readBuffer.GetPacket(out packet))
                        {
                            Callback(NetworkState.Receive, true, packet);
                        }
                    }
                    // Stops the loop from spinning between polls.
                    Thread.Sleep(10);
                }
                
            }
            catch (Exception e)
            {
                // Any exception in the loop closes with notification and ends the thread.
                Close(true);
                Debug.Log(string.Format("OnReceive err msg={0}", e));
            }

            Debug.Log("thread end");
        }

        private void Callback(NetworkState state, bool success, byte[] data = null)
        {
            if (_callback != null)
            {
                _callback(state, success, data);
            }
        }

        /// <summary>
        /// close network
        /// </summary>
        /// <param name="bNotify">will send a close notify</param>
        public bool Close(bool bNotify)
        {
            // Every step checks for null, so a second call does nothing more.
            if (_client != null)
            {
                _client.Close();
                _client = null;
            }

            if (_readBuffer != null)
            {
                _readBuffer.Close();
                _readBuffer = null;
            }

            // Clearing the callback after the Close notification means it fires at most once and
            // later reports are dropped.
            if (_callback != null && bNotify)
            {
                _callback(NetworkState.Close, true, null);
                _callback = null;
            }

            return false;
        }
    }
}
