/// <summary>
/// Ids of the game server's messages that the code names by enum. The ids of EServerMsgId,
/// ECaslteProtoID, ProtoID and GameApp.EGAME_SC_REQ_WARTAG share one space with the literal ids
/// that the code sends (1, 2, 6, 10, 11, 21, 102, 175, 304, 306-309, 326, 335, 530, 531, 533, 701,
/// 703, 1011, 1020, 2100): every value is distinct from all of them, since a reply is routed by the
/// id its request went out under. Each area numbers from its block; within a hundred, this file
/// takes +00..+39, ECaslteProtoID +40..+69, ProtoID +70..+89, EGAME_SC_REQ_WARTAG +90..+99.
/// </summary>
public enum EServerMsgId
{
    // network 1100-1199 (this file: 1100-1139)
    LC_LOAD_TOWN = 1100,
    LC_DEACTIVATE = 1101,
    LC_DEVICE_LOGIN = 1102,
    LC_ACCOUNT_LOCK = 1103,
    LC_CHAT_MESSAGE = 1104,
    LC_BAN_SPEAK_NOTIFY = 1105,
    CC_CLIENT_CONNECT_SUCCESS = 1139,

    // world 1200-1299 (this file: 1200-1239)
    LC_TOWN_MOVE = 1201,
    LC_TOWN_VISIT = 1202,
    LC_TOWN_SEARCH_ENEMY = 1203,
    LC_TOWN_END_WAR = 1204,
    LC_RECORD_ACTION = 1205,
    LC_TOWN_BUILD = 1230,
    LC_TOWN_UPGRADE = 1231,
    LC_TOWN_COLLECT = 1232,
    LC_TOWN_TRAINING = 1233,
    LC_SUMMON_HERO = 1234,

    // ui 1300-1399 (this file: 1300-1339)
    LC_OOPS_NOTIFY = 1300,
    LC_GM_NOTIFY = 1301,

    // battle 1400-1499 (this file: 1400-1439)
    LC_BATTLE_RESULT = 1430,
    LC_SAVE_REPLAY = 1431,
    LC_QUERY_REPLAY = 1432,
    LC_START_PVE = 1433,

    // activities 1500-1699 (this file: 1500-1539, 1600-1639)
    JC_STARTJIMBATTLETABLE = 1500,
    JC_ENDJIMBATTLETABLE = 1501,
    LC_TOWN_STARTBOSS = 1502,
    LC_TOWN_ENDBOSS = 1503,
    LC_BOSS_DECLARE = 1504,
    LC_BOSS_HP_QUERY = 1505,
    LC_CASTLE_CHALLENGERESULT = 1506,
    LC_CASTLE_CHALLENGEBACK = 1507,
    LC_REFRESH_LEVEL_VP = 1508,
    SC_CHALLENGE_NOTIFY = 1509,
    SC_JIM_NOTIFY = 1510,
    SC_HERO_SAM_NOTIFY = 1511,
    SC_BOSS_NOTIFY = 1512,
    SC_CITYFACTOR_CHANGE_NOTIFY = 1513,
    SC_DAILY_TASK_NOTIFY = 1514,
    LC_LOAD_ACTIVITY = 1515,

    // guild 1700-1899 (this file: 1700-1739, 1800-1839)
    GC_GUILD_LOAD = 1700,
    GC_GUILD_SEARCH = 1701,
    GC_GUILD_RECOMMEND = 1702,
    GC_GUILD_MEMBERS = 1703,
    GC_GUILD_JOIN = 1704,
    GC_GUILD_APPLY_HANDLE = 1705,
    GC_GUILD_APPOINT = 1706,
    GC_GUILD_FIRE = 1707,
    GC_LORDWAR_INFO = 1708,
    GC_LORDWAR_SEARCH = 1709,
    GC_LORDWAR_RESULT = 1710,
    GC_LORDWAR_NOTIFY = 1711,
    GC_GUILD_CHALLENGE_END = 1712,
    GC_FRIEND_HEART = 1713,
    GC_RANK_LIST = 1714,

    // pay 1900-1999 (this file: 1900-1939)
    LC_CREATE_PAY_ORDER = 1900,
    LC_GOOGLE_PAY_PODUCT = 1901,
    LC_ORDER_QUERY = 1902,
    LC_PAY_PRODUCT_NOTIFY = 1903,
    LC_PING = 1904,
    LC_BUY_VIP_POINT = 1930,
    LC_SHOP_BUY = 1931,
}
