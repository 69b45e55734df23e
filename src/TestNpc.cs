/*
 * Waits for the ResLoader on its own object to finish an asynchronous load, then loads eleven data
 * sheets into their template singletons, and from then on calls test every frame.
 */
using UnityEngine;

public class TestNpc : MonoBehaviour
{
	private ResLoader mResLoader ;
	
	bool mIsLoadFinish ;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The flag makes the sheets load only once; readiness is checked on the local loader,
		// while the files themselves are read through GameApp.ResLoader.
		if(!mIsLoadFinish && mResLoader.Progress == 1)
		{
			UserTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/UserTemplate.datasheet"));
			
			SkillTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/SkillTemplate.datasheet"));
			
			BuildTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/BuildTemplate.datasheet"));
			
			FacilityTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/FacilityTemplate.datasheet"));
			
			MonsterTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/MonsterTemplate.datasheet"));
			
			CastleTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/CastleTemplate.datasheet"));
			
			InvokeFunctionTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/InvokeFunctionTemplate.datasheet"));
			
			ShopTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/ShopTemplate.datasheet"));
			
			AttackTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/AttackTemplate.datasheet"));
			
			MagicTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/MagicTemplate.datasheet"));
				
			TechnologyTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/TechnologyTemplate.datasheet"));
            
			mIsLoadFinish = true;
		}
		
		// Runs on the same frame the sheets load and on every frame after.
		if(mIsLoadFinish)
		{
			test();
		}
	}
	
	private void Init()
	{
		// A ResLoader must sit on the same GameObject; without one GetComponent returns null and
		// the LoadAsyc call below throws.
		mResLoader = this.gameObject.GetComponent<ResLoader>();
		
		mResLoader.LoadAsyc();
	}
	
	private void test()
	{
	}
}
