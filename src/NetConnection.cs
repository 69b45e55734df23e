using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Sproto;
using UnityEngine;

/// <summary>
/// The game's connection to its server: length-prefixed sproto packages (a Package header and a
/// body), sessions for requests that expect a reply, and the dispatcher that hands each reply and
/// push to the handler registered for its message id.
/// </summary>
/// <remarks>
/// A frame is a 2-byte big-endian length followed by that many bytes: the encoded Package header
/// and, right after it, the encoded body. A request carries type = its id and, when a reply type
/// is registered for that id, a session; a reply carries only the session of its request; a push
/// carries only its type. The socket is read on a background thread and every received package
/// is dispatched on the main thread by Update, which GameApp.Update calls each frame.
/// </remarks>
public class NetConnection
{
    private enum EState
    {
        Closed,
        Connecting,
        Connected,
    }

    private class Received
    {
        public int Id;
        public bool IsReply;
        public SprotoTypeBase Body;
    }

    /// <summary>
    /// Seconds between a lost connection and the next attempt.
    /// </summary>
    public const float RECONNECT_INTERVAL = 3f;

    private const int MAX_FRAME = 0xFFFF;

    private readonly ProtocolFunctionDictionary mProtocol = new ProtocolFunctionDictionary();
    private readonly Dictionary<int, Action<SprotoTypeBase>> mHandlers = new Dictionary<int, Action<SprotoTypeBase>>();

    // Session of each request still waiting for its reply, and the id it went out under.
    private readonly Dictionary<long, int> mSessions = new Dictionary<long, int>();
    private long mNextSession = 1;

    private readonly object mLock = new object();
    private readonly ConcurrentQueue<byte[]> mReceived = new ConcurrentQueue<byte[]>();
    private readonly List<byte[]> mPendingSends = new List<byte[]>();

    private TcpClient mTcp;
    private NetworkStream mStream;
    private volatile EState mState = EState.Closed;
    private int mGeneration;
    private volatile bool mConnectSucceeded;
    private volatile bool mConnectionLost;

    private string mIp;
    private int mPort;
    private bool mRetry;
    private float mReconnectTimeLeft = -1f;

    /// <summary>
    /// Reconnections made since the game started; AccountSystem reports it every 300 seconds.
    /// </summary>
    public static int ReconnectTotal { get; private set; }

    /// <summary>
    /// Id under which the connection's own success reaches its handler, with a body.
    /// </summary>
    public const int CONNECT_SUCCESS_ID = (int)EServerMsgId.CC_CLIENT_CONNECT_SUCCESS;

    public ProtocolFunctionDictionary Protocol
    {
        get { return mProtocol; }
    }

    public string Address
    {
        get { return mIp + ":" + mPort; }
    }

    /// <summary>
    /// Registers the reply to a request sent under this id: its body type and the handler it reaches.
    /// </summary>
    public void Register<TResponse>(int id, Action<SprotoTypeBase> handler) where TResponse : SprotoTypeBase, new()
    {
        mProtocol.SetResponse<TResponse>(id);
        mHandlers[id] = handler;
    }

    /// <summary>
    /// Registers a message the server pushes under this id: its body type and the handler it reaches.
    /// </summary>
    public void RegisterPush<TRequest>(int id, Action<SprotoTypeBase> handler) where TRequest : SprotoTypeBase, new()
    {
        mProtocol.SetRequest<TRequest>(id);
        mHandlers[id] = handler;
    }

    public bool IsConnected()
    {
        return mState == EState.Connected;
    }

    public bool IsConnecting()
    {
        return mState == EState.Connecting;
    }

    /// <summary>
    /// Connects to ip:port in the background; a lost connection is tried again every
    /// RECONNECT_INTERVAL seconds until CloseConnectionWithoutRetry.
    /// </summary>
    public void Connect(string ip, int port)
    {
        Close();
        mIp = ip;
        mPort = port;
        mRetry = true;
        mReconnectTimeLeft = -1f;
        StartConnect();
    }

    /// <summary>
    /// Closes the connection for good: no reconnect follows and queued sends are dropped.
    /// </summary>
    public void CloseConnectionWithoutRetry()
    {
        mRetry = false;
        mReconnectTimeLeft = -1f;
        Close();
    }

    /// <summary>
    /// Sends a body (or none) under a message id; a registered reply comes back to its handler.
    /// </summary>
    public void Send(SprotoTypeBase body, int id)
    {
        SendBytes(body == null ? null : body.encode(), id);
    }

    /// <summary>
    /// Sends already encoded body bytes under a message id, with a session when a reply type is
    /// registered for it. Before the connection is up, the package waits and goes out on connect.
    /// </summary>
    public void SendBytes(byte[] body, int id)
    {
        SprotoType.Package header = new SprotoType.Package();
        header.type = id;
        if (mProtocol.ResponseType(id) != null)
        {
            long session = mNextSession++;
            header.session = session;
            mSessions[session] = id;
        }

        byte[] frame = BuildFrame(header, body);
        if (frame == null)
        {
            Debug.LogError("NetConnection: package " + id + " is too large to send.");
            return;
        }

        lock (mLock)
        {
            if (mState != EState.Connected)
            {
                mPendingSends.Add(frame);
                return;
            }
        }
        Write(frame);
    }

    /// <summary>
    /// Frames a header and a body: 2-byte big-endian length, then the header, then the body.
    /// Null when the package does not fit the 2-byte length.
    /// </summary>
    public static byte[] BuildFrame(SprotoType.Package header, byte[] body)
    {
        byte[] head = header.encode();
        int bodyLength = body == null ? 0 : body.Length;
        int length = head.Length + bodyLength;
        if (length > MAX_FRAME)
        {
            return null;
        }

        byte[] frame = new byte[2 + length];
        frame[0] = (byte)(length >> 8);
        frame[1] = (byte)(length & 0xFF);
        Array.Copy(head, 0, frame, 2, head.Length);
        if (bodyLength > 0)
        {
            Array.Copy(body, 0, frame, 2 + head.Length, bodyLength);
        }
        return frame;
    }

    /// <summary>
    /// Reads one frame's content (header and body) from a stream; null at the end of the stream.
    /// </summary>
    public static byte[] ReadFrame(System.IO.Stream stream)
    {
        byte[] lengthBytes = ReadExactly(stream, 2);
        if (lengthBytes == null)
        {
            return null;
        }
        int length = (lengthBytes[0] << 8) | lengthBytes[1];
        return ReadExactly(stream, length);
    }

    private static byte[] ReadExactly(System.IO.Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0)
            {
                return null;
            }
            read += n;
        }
        return buffer;
    }

    /// <summary>
    /// Runs on the main thread each frame: reports a finished connect or a lost connection,
    /// dispatches every received package to its handler and schedules reconnects.
    /// </summary>
    public void Update(float elapsed)
    {
        if (mConnectSucceeded)
        {
            mConnectSucceeded = false;
            Debug.Log("NetConnection: connected to " + Address);
            FlushPendingSends();
            SprotoType.Package body = new SprotoType.Package();
            body.type = CONNECT_SUCCESS_ID;
            Dispatch(CONNECT_SUCCESS_ID, body);
        }

        byte[] data;
        while (mReceived.TryDequeue(out data))
        {
            Received received = Decode(data);
            if (received != null)
            {
                Dispatch(received.Id, received.Body);
            }
        }

        if (mConnectionLost)
        {
            mConnectionLost = false;
            Debug.Log("NetConnection: connection to " + Address + " lost.");
            mSessions.Clear();
            if (mRetry)
            {
                mReconnectTimeLeft = RECONNECT_INTERVAL;
            }
        }

        if (mReconnectTimeLeft >= 0f && mState == EState.Closed)
        {
            mReconnectTimeLeft -= elapsed;
            if (mReconnectTimeLeft < 0f && mRetry)
            {
                ReconnectTotal++;
                StartConnect();
            }
        }
    }

    private Received Decode(byte[] data)
    {
        try
        {
            SprotoType.Package header = new SprotoType.Package();
            int offset = (int)header.init(data, 0);

            if (header.HasType)
            {
                int id = (int)header.type;
                return new Received { Id = id, IsReply = false, Body = mProtocol.GenRequest(id, data, offset) };
            }

            int sessionId;
            if (header.HasSession && mSessions.TryGetValue(header.session, out sessionId))
            {
                mSessions.Remove(header.session);
                return new Received { Id = sessionId, IsReply = true, Body = mProtocol.GenResponse(sessionId, data, offset) };
            }

            Debug.LogWarning("NetConnection: package for unknown session " + header.session + " dropped.");
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        return null;
    }

    private void Dispatch(int id, SprotoTypeBase body)
    {
        Action<SprotoTypeBase> handler;
        if (!mHandlers.TryGetValue(id, out handler) || handler == null)
        {
            return;
        }

        try
        {
            handler(body);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    private void StartConnect()
    {
        int generation;
        lock (mLock)
        {
            mGeneration++;
            generation = mGeneration;
            mState = EState.Connecting;
        }

        string ip = mIp;
        int port = mPort;
        Thread thread = new Thread(() => Run(ip, port, generation));
        thread.IsBackground = true;
        thread.Name = "NetConnection";
        thread.Start();
    }

    private void Run(string ip, int port, int generation)
    {
        TcpClient tcp = new TcpClient();
        NetworkStream stream;
        try
        {
            tcp.NoDelay = true;
            tcp.Connect(ip, port);
            stream = tcp.GetStream();
        }
        catch (Exception)
        {
            tcp.Close();
            Lost(generation);
            return;
        }

        lock (mLock)
        {
            if (generation != mGeneration)
            {
                tcp.Close();
                return;
            }
            mTcp = tcp;
            mStream = stream;
            mState = EState.Connected;
            mConnectSucceeded = true;
        }

        try
        {
            while (true)
            {
                byte[] data = ReadFrame(stream);
                if (data == null)
                {
                    break;
                }
                if (generation != mGeneration)
                {
                    return;
                }
                mReceived.Enqueue(data);
            }
        }
        catch (Exception)
        {
        }
        Lost(generation);
    }

    private void Lost(int generation)
    {
        lock (mLock)
        {
            if (generation != mGeneration)
            {
                return;
            }
            CloseSocket();
            mState = EState.Closed;
            mConnectionLost = true;
        }
    }

    private void FlushPendingSends()
    {
        List<byte[]> frames;
        lock (mLock)
        {
            frames = new List<byte[]>(mPendingSends);
            mPendingSends.Clear();
        }
        foreach (byte[] frame in frames)
        {
            Write(frame);
        }
    }

    private void Write(byte[] frame)
    {
        NetworkStream stream;
        int generation;
        lock (mLock)
        {
            stream = mStream;
            generation = mGeneration;
        }
        if (stream == null)
        {
            return;
        }

        try
        {
            stream.Write(frame, 0, frame.Length);
        }
        catch (Exception)
        {
            Lost(generation);
        }
    }

    /// <summary>
    /// Closes the socket now; a retry set by Connect still follows.
    /// </summary>
    public void Close()
    {
        lock (mLock)
        {
            mGeneration++;
            CloseSocket();
            mState = EState.Closed;
            mPendingSends.Clear();
        }
        mSessions.Clear();
    }

    private void CloseSocket()
    {
        if (mStream != null)
        {
            mStream.Close();
            mStream = null;
        }
        if (mTcp != null)
        {
            mTcp.Close();
            mTcp = null;
        }
    }
}
