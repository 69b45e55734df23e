using UnityEngine;

/// <summary>
/// The dragon lair (type 11): when clicked, its dragon plays its own animation.
/// </summary>
public class DragonLair : Building
{
    public DragonLair(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }

    public void PlayClickedAnimation()
    {
        if (mGameObject == null)
        {
            return;
        }
        Animation animation = mGameObject.GetComponentInChildren<Animation>();
        if (animation != null)
        {
            animation.Play("Clicked");
        }
    }
}
