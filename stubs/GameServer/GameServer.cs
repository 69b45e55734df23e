// Stand-in for the game server: a loopback TCP listener speaking the client's wire format (2-byte big-endian length, sproto Package header, body), keeping one account and its town from town.json beside it, with the player's state file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Sproto;
using SprotoType;

/// <summary>
/// The plain server stand-in. It answers account creation (id 1: a uid and a new token), login
/// (id 2 and the platform login id 6: refused unless the uid and token match the account), the
/// town load (EServerMsgId.LC_LOAD_TOWN: the town as the player left it, at first the data
/// file's), a pay order (1900: an order id and a payload it remembers), a receipt (1901: pushes
/// PayProductNotify on 1903, code 0 for the receipt of an issued, unused payload of that product,
/// else 2), a gift code (326: 0 for a code added by AddCdkey, once, else 1), the requests that each area answers in the files beside
/// this one (GameServer.Player.cs, .Town.cs, .Battle.cs, .Training.cs, .Heroes.cs, .Events.cs,
/// .War.cs, .Activities.cs, .Keep.cs, .Pay.cs, .Social.cs), and each other request that carries a
/// session with an empty reply. Push sends a message to every connected client.
/// </summary>
public partial class GameServer : IDisposable
{
    public const int CREATE_ID = 1;
    public const int LOGIN_ID = 2;
    public const int PLATFORM_LOGIN_ID = 6;
    public const int SET_TOWN_NAME_ID = 102;
    public const int CLAIM_CDKEY_ID = 326;
    public const int CREATE_PAY_ORDER_ID = 1900;
    public const int PAY_PRODUCT_ID = 1901;
    public const int PAY_PRODUCT_NOTIFY_ID = 1903;

    private readonly object mLock = new object();
    private readonly List<Client> mClients = new List<Client>();
    private readonly List<int> mRequests = new List<int>();
    private readonly int mWantedPort;
    private TcpListener mListener;
    private Thread mAcceptThread;
    private volatile bool mRunning;

    private long mUid;
    private string mToken = string.Empty;
    private bool mHasAccount;
    private bool mFirstLogin = true;
    private string mTownName;
    private long mCastleLevel;
    private long mCastleStyle;
    private readonly List<long[]> mLayout = new List<long[]>();
    private readonly Dictionary<string, string> mPayloads = new Dictionary<string, string>();
    private readonly HashSet<string> mCdkeys = new HashSet<string>();
    private int mOrders;

    private class Client
    {
        public TcpClient Tcp;
        public NetworkStream Stream;
        public readonly object WriteLock = new object();
    }

    private readonly string mStateFile;

    /// <summary>
    /// A server on 127.0.0.1:port (0 picks any free port, see Port) with the account and town of
    /// dataFile (default: town.json beside this assembly). The created account's token is kept in
    /// stateFile (default: account.state.json beside the data file), so a client that saved its
    /// account logs in with it on the next run.
    /// </summary>
    public GameServer(int port = 0, string dataFile = null, string stateFile = null)
    {
        mWantedPort = port;
        dataFile = dataFile ?? Path.Combine(AppContext.BaseDirectory, "town.json");
        mStateFile = stateFile ?? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "account.state.json");
        LoadData(dataFile);
        LoadState();
    }

    private void LoadState()
    {
        if (!File.Exists(mStateFile))
        {
            return;
        }
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(mStateFile)))
        {
            if (doc.RootElement.GetProperty("uid").GetInt64() == mUid)
            {
                mToken = doc.RootElement.GetProperty("token").GetString();
                mHasAccount = mToken.Length > 0;
                mFirstLogin = false;
            }
        }
    }

    private void SaveState()
    {
        File.WriteAllText(mStateFile, JsonSerializer.Serialize(new Dictionary<string, object>
        {
            { "uid", mUid },
            { "token", mToken },
        }));
    }

    /// <summary>
    /// The port listened on, once started.
    /// </summary>
    public int Port { get; private set; }

    /// <summary>
    /// The account id (given out by the next creation) and its token (empty until created).
    /// </summary>
    public long AccountId
    {
        get { return mUid; }
    }

    public string Token
    {
        get { lock (mLock) { return mToken; } }
    }

    public string TownName
    {
        get { lock (mLock) { return mTownName; } }
    }

    /// <summary>
    /// The ids of the requests received so far, in order.
    /// </summary>
    public List<int> Requests
    {
        get { lock (mLock) { return new List<int>(mRequests); } }
    }

    public int ClientCount
    {
        get { lock (mLock) { return mClients.Count; } }
    }

    public void Start()
    {
        mListener = new TcpListener(IPAddress.Loopback, mWantedPort);
        mListener.Start();
        Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
        mRunning = true;
        mAcceptThread = new Thread(AcceptLoop);
        mAcceptThread.IsBackground = true;
        mAcceptThread.Name = "GameServer accept";
        mAcceptThread.Start();
        StartClock();
        Console.WriteLine("GameServer: listening on 127.0.0.1:" + Port);
    }

    partial void StartClock();
    partial void StopClock();

    public void Stop()
    {
        mRunning = false;
        StopClock();
        if (mListener != null)
        {
            mListener.Stop();
            mListener = null;
        }
        DisconnectAll();
    }

    public void Dispose()
    {
        Stop();
    }

    /// <summary>
    /// Closes every client connection (the client then reconnects on its own).
    /// </summary>
    public void DisconnectAll()
    {
        List<Client> clients;
        lock (mLock)
        {
            clients = new List<Client>(mClients);
            mClients.Clear();
        }
        foreach (Client client in clients)
        {
            client.Tcp.Close();
        }
    }

    /// <summary>
    /// Pushes a message under id to every connected client.
    /// </summary>
    public void Push(int id, SprotoTypeBase body)
    {
        Package header = new Package();
        header.type = id;
        byte[] frame = NetConnection.BuildFrame(header, body == null ? null : body.encode());
        List<Client> clients;
        lock (mLock)
        {
            clients = new List<Client>(mClients);
        }
        foreach (Client client in clients)
        {
            Write(client, frame);
        }
    }

    /// <summary>
    /// The town as the town load sends it: its profile and its layout of buildings by bid.
    /// </summary>
    public town.Town BuildTown()
    {
        town.Town result = new town.Town();
        town.TownProfile profile = new town.TownProfile();
        Dictionary<long, town.BuildingProfile> layout = new Dictionary<long, town.BuildingProfile>();
        lock (mLock)
        {
            FinishUpgrades();
            result.worker_dorms = WorkerDorms();
            profile.name = mTownName;
            profile.castle_level = mCastleLevel;
            profile.castle_style = mCastleStyle;
            profile.medal = Medals();
            profile.castle_theme = new town.TownTheme();
            foreach (long[] b in mLayout)
            {
                town.BuildingProfile bp = new town.BuildingProfile();
                bp.bid = b[0];
                bp.x = b[1];
                bp.y = b[2];
                bp.level = b[3];
                layout[bp.bid] = bp;
            }
        }
        result.profile = profile;
        result.layout = layout;
        FillPlayer(result);
        FillKept(result);
        AddBattleTown(result);
        AddTraining(result);
        AddHeroes(result);
        return result;
    }

    partial void AddBattleTown(town.Town result);

    partial void AddTraining(town.Town result);

    private void LoadData(string file)
    {
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
        {
            JsonElement root = doc.RootElement;
            mUid = root.GetProperty("account").GetProperty("uid").GetInt64();
            JsonElement townData = root.GetProperty("town");
            mTownName = townData.GetProperty("name").GetString();
            mCastleLevel = townData.GetProperty("castle_level").GetInt64();
            mCastleStyle = townData.GetProperty("castle_style").GetInt64();
            foreach (JsonElement b in townData.GetProperty("layout").EnumerateArray())
            {
                mLayout.Add(new long[]
                {
                    b.GetProperty("bid").GetInt64(), b.GetProperty("x").GetInt64(),
                    b.GetProperty("y").GetInt64(), b.GetProperty("level").GetInt64(),
                });
            }
            // Each area reads its part of the data file and registers its answers.
            LoadPlayer(root);
            LoadBattle(root);
            LoadTown(root);
            LoadActivities(root);
            LoadSocial(root);
            LoadPay(root);
            LoadHeroes(root);
            LoadEvents(root);
            LoadTraining(root);
            LoadKept(root);
            LoadWar(root);
        }
    }

    partial void LoadPlayer(JsonElement root);
    partial void LoadBattle(JsonElement root);
    partial void LoadTown(JsonElement root);
    partial void LoadActivities(JsonElement root);
    partial void LoadSocial(JsonElement root);
    partial void LoadPay(JsonElement root);
    partial void Paid(string productId);
    partial void LoadEvents(JsonElement root);
    partial void LoadTraining(JsonElement root);
    partial void LoadKept(JsonElement root);
    partial void LoadWar(JsonElement root);
    partial void FillKept(town.Town result);
    partial void FillPlayer(town.Town result);
    partial void Received(int id, byte[] data, int offset);

    // The answers that the areas register, by request id.
    private readonly Dictionary<int, Func<byte[], int, SprotoTypeBase>> mAnswers = new Dictionary<int, Func<byte[], int, SprotoTypeBase>>();

    private void AcceptLoop()
    {
        while (mRunning)
        {
            TcpClient tcp;
            try
            {
                tcp = mListener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }

            tcp.NoDelay = true;
            Client client = new Client { Tcp = tcp, Stream = tcp.GetStream() };
            lock (mLock)
            {
                mClients.Add(client);
            }
            Thread thread = new Thread(() => ClientLoop(client));
            thread.IsBackground = true;
            thread.Name = "GameServer client";
            thread.Start();
        }
    }

    private void ClientLoop(Client client)
    {
        try
        {
            while (true)
            {
                byte[] data = NetConnection.ReadFrame(client.Stream);
                if (data == null)
                {
                    break;
                }
                HandleRequest(client, data);
            }
        }
        catch (Exception)
        {
        }

        lock (mLock)
        {
            mClients.Remove(client);
        }
        client.Tcp.Close();
    }

    private void HandleRequest(Client client, byte[] data)
    {
        Package header = new Package();
        int offset = (int)header.init(data, 0);
        if (!header.HasType)
        {
            return;
        }

        int id = (int)header.type;
        lock (mLock)
        {
            mRequests.Add(id);
        }
        Received(id, data, offset);

        SprotoTypeBase reply = Answer(id, data, offset);
        if (!header.HasSession)
        {
            return;
        }

        Package replyHeader = new Package();
        replyHeader.session = header.session;
        // An empty reply is an encoded message with no fields.
        byte[] body = reply != null ? reply.encode() : new byte[] { 0, 0 };
        Write(client, NetConnection.BuildFrame(replyHeader, body));
    }

    private SprotoTypeBase Answer(int id, byte[] data, int offset)
    {
        if (id == CREATE_ID)
        {
            Create.response create = new Create.response();
            lock (mLock)
            {
                mHasAccount = true;
                mFirstLogin = true;
                mToken = Guid.NewGuid().ToString("N");
                SaveState();
                create.result = 0;
                create.uid = mUid;
                create.token = mToken;
            }
            return create;
        }

        if (id == LOGIN_ID)
        {
            Login.request request = new Login.request();
            request.init(data, offset);
            Login.response login = new Login.response();
            login.errcode = Accepts(request.uid.ToString(), request.token) ? 0 : -1;
            login.timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            login.war_time = 0;
            return login;
        }

        if (id == PLATFORM_LOGIN_ID)
        {
            PlatformLogin.request request = new PlatformLogin.request();
            request.init(data, offset);
            PlatformLogin.response login = new PlatformLogin.response();
            bool accepted = request.account_type == 0 && Accepts(request.account_id, request.token);
            login.errcode = accepted ? 0 : -1;
            login.timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            login.war_time = 0;
            if (accepted)
            {
                lock (mLock)
                {
                    login.uid = mUid;
                    login.first_login = mFirstLogin ? 1 : 0;
                    mFirstLogin = false;
                }
            }
            return login;
        }

        if (id == (int)EServerMsgId.LC_LOAD_TOWN)
        {
            LoadTown.response load = new LoadTown.response();
            load.town = BuildTown();
            return load;
        }

        if (id == SET_TOWN_NAME_ID)
        {
            SetTownName.request request = new SetTownName.request();
            request.init(data, offset);
            SetTownName.response rename = new SetTownName.response();
            lock (mLock)
            {
                if (request.HasName && request.name.Length > 0)
                {
                    mTownName = request.name;
                    mPlayer["name"] = mTownName;
                    SavePlayer();
                }
            }
            rename.code = 0;
            return rename;
        }

        if (id == CREATE_PAY_ORDER_ID)
        {
            CreatePayOrder.request request = new CreatePayOrder.request();
            request.init(data, offset);
            CreatePayOrder.response order = new CreatePayOrder.response();
            lock (mLock)
            {
                ++mOrders;
                order.order_id = "order." + mOrders;
                order.payload = "payload." + mOrders + "." + Guid.NewGuid().ToString("N");
                mPayloads[order.payload] = request.HasProduct_id ? request.product_id : string.Empty;
            }
            return order;
        }

        if (id == PAY_PRODUCT_ID)
        {
            PayProduct.request request = new PayProduct.request();
            request.init(data, offset);
            PayProductNotify.request notify = new PayProductNotify.request();
            notify.product_id = request.HasProduct_id ? request.product_id : string.Empty;
            notify.code = 2;
            string payload = PayloadOf(request.HasReceipt ? request.receipt : string.Empty);
            lock (mLock)
            {
                string product;
                if (payload != null && mPayloads.TryGetValue(payload, out product) && product == notify.product_id)
                {
                    mPayloads.Remove(payload);
                    notify.code = 0;
                    Paid(notify.product_id);
                }
            }
            Push(PAY_PRODUCT_NOTIFY_ID, notify);
            return null;
        }

        if (id == CLAIM_CDKEY_ID)
        {
            ClaimCdkey.request request = new ClaimCdkey.request();
            request.init(data, offset);
            ClaimCdkey.response claim = new ClaimCdkey.response();
            lock (mLock)
            {
                string cdkey = request.HasCdkey ? request.cdkey : string.Empty;
                claim.code = mCdkeys.Remove(cdkey) ? 0 : 1;
            }
            return claim;
        }

        Func<byte[], int, SprotoTypeBase> answer;
        return mAnswers.TryGetValue(id, out answer) ? answer(data, offset) : null;
    }

    // The developer payload inside a store receipt (Payload.json.developerPayload); null if absent.
    private static string PayloadOf(string receipt)
    {
        try
        {
            using (JsonDocument outer = JsonDocument.Parse(receipt))
            using (JsonDocument android = JsonDocument.Parse(outer.RootElement.GetProperty("Payload").GetString()))
            using (JsonDocument purchase = JsonDocument.Parse(android.RootElement.GetProperty("json").GetString()))
            {
                return purchase.RootElement.GetProperty("developerPayload").GetString();
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Makes a gift code redeemable once (the gift code request answers 0 for it, 1 otherwise).
    /// </summary>
    public void AddCdkey(string cdkey)
    {
        lock (mLock)
        {
            mCdkeys.Add(cdkey);
        }
    }

    private bool Accepts(string accountId, string token)
    {
        lock (mLock)
        {
            return mHasAccount && accountId == mUid.ToString() && !string.IsNullOrEmpty(token) && token == mToken;
        }
    }

    /// <summary>
    /// Gives the account a token without a creation request, as if the client had created it
    /// before (for a client whose account file already holds it).
    /// </summary>
    public void SetAccount(string token)
    {
        lock (mLock)
        {
            mHasAccount = true;
            mToken = token;
            SaveState();
        }
    }

    private void Write(Client client, byte[] frame)
    {
        try
        {
            lock (client.WriteLock)
            {
                client.Stream.Write(frame, 0, frame.Length);
            }
        }
        catch (Exception)
        {
        }
    }
}
