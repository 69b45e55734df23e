/// <summary>
/// Ids of the protobuf-era messages. They share one space with EServerMsgId, ECaslteProtoID,
/// GameApp.EGAME_SC_REQ_WARTAG and the literal ids that the code sends (see EServerMsgId); within
/// a hundred of an area's block, this file takes +70..+89.
/// </summary>
public enum ProtoID
{
    // network 1100-1199 (this file: 1170-1189)

    // world 1200-1299 (this file: 1270-1289)

    // ui 1300-1399 (this file: 1370-1389)

    // battle 1400-1499 (this file: 1470-1489)

    // activities 1500-1699 (this file: 1570-1589, 1670-1689)
    CS_QueryBulletin = 1570,

    // guild 1700-1899 (this file: 1770-1789, 1870-1889)

    // pay 1900-1999 (this file: 1970-1989)
}
