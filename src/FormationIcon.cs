/*
 * Shows one formation slot with its lock, in-use and incomplete markers, plus a replace marker set
 * by RefreshCopy and a grey or normal look set by SetColor. InitFormation must run first, since
 * RefreshCopy reads the id it stores.
 */
using UnityEngine;

public class FormationIcon : MonoBehaviour
{
    int mFormationId;
    public GameObject Choose;
    public UITexture TextureIcon;
    public GameObject ObjUsed;

    public int FormationId { get { return mFormationId; } }

    public UILocalize LocalizeUnlockTips;
    public GameObject ObjReplace;
    public UILocalize LocalizeExtraTips;
    public UISprite Frame1;
    public UISprite Frame2;

    public void InitFormation(int id)
    {
        mFormationId = id;

        int unlockLevel = GameApp.FormationSystem.UnlockLevel(id);
        FormationUseState useState = GameApp.FormationSystem.UseFormationState(id);
        // The replace marker starts hidden and is shown only by RefreshCopy.
        ObjReplace.SetActive(false);
        if (GameApp.FormationSystem.IsUnlocked(id))
        {
            LocalizeUnlockTips.gameObject.SetActive(false);

            // An unlocked formation shows the extra tip when it is Uncomplete and the used marker
            // when it is Using.
            LocalizeExtraTips.gameObject.SetActive(useState == FormationUseState.Uncomplete);

            ObjUsed.SetActive(useState == FormationUseState.Using);
        }
        else
        {
            LocalizeUnlockTips.gameObject.SetActive(true);
            LocalizeUnlockTips.SetKey("Formation_Condition", unlockLevel.ToString());
            LocalizeExtraTips.gameObject.SetActive(false);
            ObjUsed.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks every unlocked formation other than the chosen one as a replace target and hides its
    /// extra tip. Locked ones and the chosen one are left as they are.
    /// </summary>
    public void RefreshCopy(int chooseID)
    {
        if (!GameApp.FormationSystem.IsUnlocked(mFormationId))
        {
            return;
        }

        if (mFormationId == chooseID)
        {
            return;
        }
        LocalizeExtraTips.gameObject.SetActive(false);
        ObjReplace.SetActive(true);
    }

  public  void SetColor(bool gray)
    {
        if(gray)
        {
   
            TextureIcon.shader = Shader.Find("Castle/GrayShader");
            // Deactivating and reactivating the object runs OnDisable and OnEnable on its
            // components after the shader swap. The same cycle runs in both branches.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            Frame1.atlas = GameGui.AtlasToGray(Frame1.atlas);
            Frame2.atlas = GameGui.AtlasToGray(Frame2.atlas);
        }
        else
        {
            
            TextureIcon.shader = Shader.Find("Unlit/Transparent Colored");
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            Frame1.atlas = GameGui.AtlasBack(Frame1.atlas);
            Frame2.atlas = GameGui.AtlasBack(Frame2.atlas);
        }
    }
}
