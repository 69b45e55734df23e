/*
 * Holds shared constants: a privacy-consent status enum with values 0 to 3, and three integer zone
 * selectors.
 */
namespace Polymer
{
	public class UPConstant
	{
		public  enum UPAccessPrivacyInfoStatusEnum{
			UPAccessPrivacyInfoStatusUnkown = 0,    // 未定义
			UPAccessPrivacyInfoStatusAccepted = 1,  // 游戏使用者点击同意
			UPAccessPrivacyInfoStatusDefined = 2,   // 游戏使用者点击自定义
			UPAccessPrivacyInfoStatusFailed = 3,    // 游戏使用者点击退出游戏
		}
		
		
		public const int SDKZONE_FOREIGN = 0; // 国外
		public const int SDKZONE_CHINA = 1; // 国内
		public const int SDKZONE_AUTO = 2; // 自动判断
	}
}
