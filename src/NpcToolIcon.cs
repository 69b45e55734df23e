/*
 * Shows one monster entry as a clickable icon and passes clicks to the mOnlickIcon delegate with
 * itself as argument. Update rebuilds the display every frame: a temporary icon gets the atlas
 * from GameGui.AtlasToGray, a fixed sprite and empty labels, otherwise the atlas is restored and
 * the labels show the monster's number, start time and interval.
 */
using UnityEngine;

public class NpcToolIcon : MonoBehaviour
{
	public UIButton ButtonIcon;
	
	public UISprite BackGround;
	
	public UISprite Face;
	
	public UILabel Number;
	
	public UILabel StartTime;
	
	public UILabel IntervalTime;
	
	public HandfulMonster mMonster;
	
	public bool mIsTemporary;
	
	public OnlickNpcToolIcon mOnlickIcon;
	
	// Use this for initialization
	void Start ()
	{
		ButtonIcon.onClick.Add(new EventDelegate(OnclickIcon));	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mIsTemporary)
		{
			BackGround.atlas = GameGui.AtlasToGray(BackGround.atlas);
			Face.spriteName = "but_x";
			
			Number.text = string.Empty;
			
			StartTime.text = string.Empty;
			
			IntervalTime.text = string.Empty;
		}
		else
		{
			BackGround.atlas = GameGui.AtlasBack(BackGround.atlas);
			// mMonster must be set, through SetMonster or the inspector, before a non-temporary
			// icon updates.
			Face.spriteName = mMonster.mTemplate.ExtendTemplate.Face ;
			
			Number.text = mMonster.mNumbers + string.Empty;
			
			StartTime.text = mMonster.mStartTime + string.Empty;
			
			IntervalTime.text = mMonster.mIntervalTime + string.Empty;
		}
	}
	
	public void SetMonster(HandfulMonster monster)
	{
		this.mMonster = monster;
	}
	
	private void OnclickIcon()
	{
		mOnlickIcon(this);
	}
}
