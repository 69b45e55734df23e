/// <summary>
/// Ids of the castle protocol messages. They share one space with EServerMsgId, ProtoID,
/// GameApp.EGAME_SC_REQ_WARTAG and the literal ids that the code sends (see EServerMsgId); within
/// a hundred of an area's block, this file takes +40..+69.
/// </summary>
public enum ECaslteProtoID
{
    // network 1100-1199 (this file: 1140-1169)
    PT_CS_NEWACCOUNT = 1140,
    PT_CS_CHANGENAME = 1141,

    // world 1200-1299 (this file: 1240-1269)

    // ui 1300-1399 (this file: 1340-1369)

    // battle 1400-1499 (this file: 1440-1469)

    // activities 1500-1699 (this file: 1540-1569, 1640-1669)
    PT_CS_CHALLENGE = 1540,
    PT_CS_REWARD_SHARE = 1541,
    PT_CS_SETPAYGIFTPACKAGE = 1542,
    PT_CR_REFESH_VP = 1543,
    PT_CR_ADJUSTVP = 1544,
    PT_CS_TXPROGRESS = 1545,
    PT_SC_CITYFACTOR_CHANGE_CONFIRM = 1546,

    // guild 1700-1899 (this file: 1740-1769, 1840-1869)
    PT_CS_GETLORDWARRESULT = 1740,

    // pay 1900-1999 (this file: 1940-1969)
}
