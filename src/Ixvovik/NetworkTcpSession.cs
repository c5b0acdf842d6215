/*
 * A Unity component that owns one NetworkTcp and drives its lifecycle through coroutines.
 * TcpConnect creates the connection with NetCallback as its listener. NetCallback runs on
 * NetworkTcp's threads and only writes _tcpConnectState. TcpConnectUpdate reads that state each
 * frame to mark the session Running, send periodic pings, or tear it down. When _autoReconnect is
 * set, a teardown schedules TcpConnect again after _reconnectTime seconds. Close stops the receive
 * coroutines without touching the socket, and _pvpCommandTime works as a countdown that
 * disconnects when it runs out.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Response;

namespace Ixvovik
{
    /// <summary>
    /// total tcp connect class. provide business call interface.
    /// </summary>
    public class NetworkTcpSession : MonoBehaviour
    {
        #region member 
        private string _serverIp;
        private int _serverPort;
        private string _serverId;
        private int _playerID;
        private bool _autoReconnect;
        private int _reconnectCount;


        //reconnect member
        private float _currReconnectTime;
        /// <summary>
        /// Seconds of frame time that TcpReConnectUpdate adds up before it calls TcpConnect again.
        /// </summary>
        private readonly float _reconnectTime = CommonConstants.ENV_SETTING_TCP_RECONNECT_INTERVAL;

        //Ping
        private float _currPingPackTime;
        /// <summary>
        /// Seconds of Running time between pings.
        /// </summary>
        private readonly float _pingPackTime = CommonConstants.ENV_SETTING_PING_INTERVAL;

        // net work
        private NetworkTcp _tcp;
        /// <summary>
        /// Shared between NetCallback, which runs off the main thread, and the TcpConnectUpdate
        /// coroutine, which acts on it each frame.
        /// </summary>
        private ConnectState _tcpConnectState;

        /// <summary>
        /// Started once and kept through reconnects; only OnDestroy stops it.
        /// </summary>
        private Coroutine _connectCoroutine;
        private Coroutine _receiveCoroutine;
        private Coroutine _receiveGveCoroutine;
        private Coroutine _receiveNotifyCoroutine;
        private string _token = string.Empty;
        private MemoryStream _receiveStream = new MemoryStream();
        /// <summary>
        /// Reused for every ping, so it is emptied before each send.
        /// </summary>
        private MemoryStream _sendStream = new MemoryStream();

        private NetworkMsgDataMapping _msgDataMapping;

        public string Token
        {
            get { return _token; }
        }
        /// <summary>
        /// ping value
        /// </summary>
        private double _currPingTime = 50;
        public double PingValue
        {
            get { return _currPingTime; }
        }
        /// <summary>
        /// get cur tcp conntect state
        /// </summary>
        public bool IsConnect
        {
            // Only true in Running, which TcpConnectUpdate sets on the frame after NetCallback
            // reports Success.
            get { return _tcpConnectState == ConnectState.Running ? true : false; }
        }
        /// <summary>
        /// get server id
        /// </summary>
        public string ServerID
        {
            get { return _serverId; }
        }

        /// <summary>
        /// MinValue means no ping has been sent yet; the first SendPing on a live connection sets
        /// it.
        /// </summary>
        private DateTime _pingTime = DateTime.MinValue;

        /// <summary>
        /// Countdown in seconds; zero or below disables it, and Close and ResetNetworkState set it
        /// to -1.
        /// </summary>
        private float _pvpCommandTime = 0;
        #endregion

        #region unity
        /// <summary>
        /// Closes without notification so no Close state is queued; coroutines started on this
        /// component stop when it is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (_tcp != null)
            {
                _tcp.Close(false);
                _tcp = null;
            }
            if (_connectCoroutine != null)
            {
                StopCoroutine(_connectCoroutine);
                _connectCoroutine = null;
            }

            _msgDataMapping = null;
        }
        #endregion


        /// <summary>
        /// Closes without calling OnCloseSession, so no reconnect is scheduled.
        /// </summary>
        public void DestroySession()
        {
            if (_tcp != null)
            {
                _tcp.Close(false);
                _tcp = null;
            }
        }
        /// <summary>
        /// Closes quietly, then runs OnCloseSession itself, which may schedule a reconnect.
        /// </summary>
        public void DisconnectSession()
        {
            if (_tcp != null)
            {
                _tcp.Close(false);
                _tcp = null;
                OnCloseSession();
            }
        }
        public void DisconnectAndLog()
        {
            if (_tcp != null)
            {
                _tcp.Close(false);
                _tcp = null;
                OnCloseSession();
            }
        }
        public void ResetNetworkState()
        {
            _pvpCommandTime = -1.0f;
        }
        #region tcp setup
        /// <summary>
        /// connect to server
        /// </summary>
        public void TcpConnect()
        {
            // Does nothing while a connection object exists; ReTcpConnect sets _tcp to null first
            // so this check passes.
            if (_tcp == null)
            {
                // Stays Connection until NetCallback reports success or failure.
                SetCurrState(ConnectState.Connection);

                _tcp = new NetworkTcp();
                _tcp.Init(_serverIp, _serverPort, NetCallback);

                Debug.Log(string.Format("connect {0} {1}", _serverIp, _serverPort));
                _tcp.Connect();

                _receiveCoroutine = StartCoroutine(TcpReceiveUpdate());
                _receiveNotifyCoroutine = StartCoroutine(TcpReceiveNotifyUpdata());
                _receiveGveCoroutine = StartCoroutine(TcpReceiveGVEUpdata());
                // The monitor survives reconnects, so it is only started when none is running.
                if (_connectCoroutine == null) _connectCoroutine = StartCoroutine(TcpConnectUpdate());
            }
        }

        /// <summary>
        /// Adds up frame time and calls TcpConnect once. For example, with a 3 s interval at 60 fps
        /// this takes about 180 frames.
        /// </summary>
        private IEnumerator TcpReConnectUpdate()
        {
            while (true)
            {
                _currReconnectTime += Time.deltaTime;

                if (_currReconnectTime >= _reconnectTime)
                {
                    TcpConnect();
                    yield break;
                }

                yield return null;
            }

        }

        /// <summary>
        /// Setting _tcp to null lets TcpConnect's guard pass; the timer is reset so the full
        /// interval elapses again.
        /// </summary>
        private void ReTcpConnect()
        {
            Debug.Log("ReTcpConnect");
            _tcp = null;
            _currReconnectTime = 0.0f;
            StartCoroutine(TcpReConnectUpdate());
        }

        private ConnectState GetCurrState()
        {
            ConnectState state = ConnectState.None;
            state = _tcpConnectState;
            return state;
        }

        private void SetCurrState(ConnectState state)
        {
            _tcpConnectState = state;
        }

        /// <summary>
        /// A per-frame state machine. Success moves to Running. Fail and Close both set None, which
        /// keeps them from being handled twice. Running adds frame time and pings when it reaches
        /// _pingPackTime, e.g. every 300 frames for a 5 s interval at 60 fps.
        /// </summary>
        private IEnumerator TcpConnectUpdate()
        {
            while (true)
            {
                ConnectState state = GetCurrState();
                if (state == ConnectState.Success)
                {
                    Debug.Log("connect success ...");
                    SetCurrState(ConnectState.Running);
                }
                else if (state == ConnectState.Fail)
                {
                    Debug.Log("connect fail ...");
                    SetCurrState(ConnectState.None);
                    // On failure NetworkTcp has already closed itself; this only stops the receive
                    // coroutines.
                    Close();
                    if (_autoReconnect)
                    {
                        ReTcpConnect();
                    }
                }
                else if (state == ConnectState.Close)
                {
                    Debug.Log("tcp close ...");
                    OnCloseSession();
                }
                else if (state == ConnectState.Running)
                {
                    _currPingPackTime += Time.deltaTime;
                    if (_currPingPackTime >= _pingPackTime)
                    {
                        SendPing();
                        _currPingPackTime = 0;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Setting None first stops TcpConnectUpdate from handling the same close again on the next
        /// frame.
        /// </summary>
        private void OnCloseSession()
        {
            SetCurrState(ConnectState.None);
            Close();
            if (_autoReconnect)
            {
                ReTcpConnect();
            }
        }

        /// <summary>
        /// Send and Receive reports are ignored. A successful connect sends one ping at once,
        /// before the state changes to Success.
        /// </summary>
        private void NetCallback(NetworkState state, bool success, byte[] data)
        {
            if (state == NetworkState.Connect)
            {
                if (success)
                {
                    SendPing();
                    SetCurrState(ConnectState.Success);
                }
                else
                {
                    SetCurrState(ConnectState.Fail);
                }
                return;
            }
            else if (state == NetworkState.Close)
            {
                SetCurrState(ConnectState.Close);
            }
        }

        /// <summary>
        /// Leaves the socket and the GVE coroutine alone; that coroutine's loop ends on its own
        /// once _tcp is null.
        /// </summary>
        private void Close()
        {
            _pvpCommandTime = -1.0f;
            if (_receiveCoroutine != null)
            {
                StopCoroutine(_receiveCoroutine);
                _receiveCoroutine = null;
            }

            if (_receiveNotifyCoroutine != null)
            {
                StopCoroutine(_receiveNotifyCoroutine);
                _receiveNotifyCoroutine = null;
            }
        }

        /// <summary>
        /// Uses unscaled time, so the countdown ignores Time.timeScale. When it reaches zero,
        /// DisconnectAndLog sets _tcp to null, which ends this loop.
        /// </summary>
        private IEnumerator TcpReceiveUpdate()
        {
            while (_tcp != null)
            {
                if (_pvpCommandTime > 0)
                {
                    _pvpCommandTime -= Time.unscaledDeltaTime;
                    if (_pvpCommandTime <= 0)
                    {
                        DisconnectAndLog();
                        yield return null;
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Keeps running while a connection object exists and does no work per frame.
        /// </summary>
        private IEnumerator TcpReceiveNotifyUpdata()
        {
            while (_tcp != null)
            {
                yield return null;
            }
        }

        private IEnumerator TcpReceiveGVEUpdata()
        {
            while (_tcp != null)
            {
                yield return null;
            }
        }
        #endregion

        #region realize protocol
        /// <summary>
        /// send ping
        /// </summary>
        private bool SendPing()
        {
            // Sends an empty payload, so the frame is just the two-byte length 0.
            if (_tcp != null)
            {

                _sendStream.Position = 0;
                _sendStream.SetLength(0);

                _sendStream.Position = 0;
                if (_pingTime == DateTime.MinValue)
                {
                    _pingTime = DateTime.Now;
                }
                // GetBuffer exposes the stream's backing array, so the real length is passed
                // separately.
                return _tcp.SendData(_sendStream.GetBuffer(), (int)_sendStream.Length);
            }
            // Reached only when _tcp is null; measures time since the first ping sent.
            if (_pingTime != DateTime.MinValue && (DateTime.Now - _pingTime).TotalSeconds > 20)
            {
                Debug.Log("Ping > 20 Disconnect");
                DisconnectAndLog();
            }
            return false;
        }
        #endregion
    }
}
