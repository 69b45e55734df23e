/// <summary>
/// Castle-protocol choice of the pay gift package.
/// </summary>
public class CS_SetPayGiftPackage : MSerialize
{
    public int PayTemplateId;
}
