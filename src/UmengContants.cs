/// <summary>
/// Holds the string IDs of analytics events the game reports, grouped as main page actions, the
/// coins page video reward and the slide box feature. Each value repeats its constant's name, so
/// the string, not the identifier, is what reaches the analytics calls.
/// </summary>
public class UmengContants
{
	//首页
	public const string MainPage_Viewed = "MainPage_Viewed";//首页打开次数
	public const string MainPage_SpeedCompare_Viewed = "MainPage_SpeedCompare_Viewed";//对比flow的速度
	public const string MainPage_GuideTask_Process = "MainPage_GuideTask_Process";//新手引导任务完成进度
	/// <summary>
	/// Together with the double-claim click and the multi-claim dialog below, this shows how many
	/// offline-reward popups lead to a boosted claim.
	/// </summary>
	public const string MainPage_IdleAwardDialog_Viewed = "MainPage_IdleAwardDialog_Viewed";//离线收益弹窗成功弹出
	public const string MainPage_DoubleIdleAward_Clicked = "MainPage_DoubleIdleAward_Clicked";//离线收益弹窗中双倍领取按钮的点击次数
	public const string MainPage_DoubleDialog_Success = "MainPage_DoubleDialog_Success";//多倍领取弹窗成功弹出
	/// <summary>
	/// Viewed, Clicked and Success form one popup funnel; keep the three IDs consistent when adding
	/// steps.
	/// </summary>
	public const string MainPage_DoubleAccelerate_Viewed = "MainPage_DoubleAccelerate_Viewed";//双倍加速弹窗成功弹出
	public const string MainPage_DoubleAccelerate_Clicked = "MainPage_DoubleAccelerate_Clicked";//弹窗中双倍加速按钮点击的次数
	public const string MainPage_DoubleAccelerate_Success = "MainPage_DoubleAccelerate_Success";//成功双倍加速的次数
	/// <summary>
	/// The miner, elevator and store upgrade IDs differ only by prefix, so per-role upgrade counts
	/// compare directly.
	/// </summary>
	public const string MainPage_MinerLevelUp_Clicked = "MainPage_MinerLevelUp_Clicked";//矿工升级按钮点击次数，，可以附带楼层统计
	public const string MainPage_ElevatorLevelUp_Clicked = "MainPage_ElevatorLevelUp_Clicked";//电梯升级按钮点击次数，，可以附带楼层统计,电梯运维
	public const string MainPage_StoreLevelUp_Clicked = "MainPage_StoreLevelUp_Clicked";//仓库升级按钮点击次数，，可以附带楼层统计
	public const string MainPage_NewLevel_CoinClicked = "MainPage_NewLevel_CoinClicked";//新楼层解锁界面金币解锁点击数
	public const string MainPage_NewLevel_CashClicked = "MainPage_NewLevel_CashClicked";//新楼层解锁界面美元解锁点击数
	public const string MainPage_AccelerateBlockLevel_Clicked = "MainPage_AccelerateBlockLevel_Clicked";//矿石加速解锁弹窗中，进行解锁按钮点击次数
	public const string MainPage_SuperCashBlockLevel_Clicked = "MainPage_SuperCashBlockLevel_Clicked";//现金加成解锁弹窗中，进行解锁按钮点击次数
	public const string MainPage_BlockLevel_Clicked = "MainPage_BlockLevel_Clicked";//地图块解锁弹窗中，进行解锁按钮点击次数，可以按照层数或者地图块ID来统计
	/// <summary>
	/// The three Show events count dialog openings per role; the hire click that follows has a
	/// single shared ID.
	/// </summary>
	public const string MainPage_MinerSuperManager_Show = "MainPage_MinerSuperManager_Show";//成功弹出矿工后勤部界面打开次数
	public const string MainPage_ElevatorSuperManager_Show = "MainPage_ElevatorSuperManager_Show";//成功弹出电梯后勤部界面打开次数
	public const string MainPage_StoreSuperManager_Show = "MainPage_StoreSuperManager_Show";//成功弹出仓库后勤部界面打开次数
	public const string MainPage_HireSuperManager_Clicked = "MainPage_HireSuperManager_Clicked";//弹窗中，雇佣后勤部按钮点击次数
	/// <summary>
	/// Skill clicks use the SMSkill infix and are split by the same three roles as the manager
	/// dialogs.
	/// </summary>
	public const string MainPage_MinerSMSkill_Clicked = "MainPage_MinerSMSkill_Clicked";//矿工后勤部技能点击次数
	public const string MainPage_ElevatorSMSkill_Clicked = "MainPage_ElevatorSMSkill_Clicked";//电梯后勤部技能点击次数
	public const string MainPage_StoreSMSkill_Clicked = "MainPage_StoreSMSkill_Clicked";//仓库后勤部技能点击次数

	//金币报表
	//金币页
	public const string CoinsPage_Video_Ad_Chance = "CoinsPage_Video_Ad_Chance";//	首页看视频获得金币功能入口展示机会
	/// <summary>
	/// The coins page video events run in the order Chance, Viewed, Clicked, Finished, so each
	/// neighbouring pair gives one step's conversion.
	/// </summary>
	public const string CoinsPage_Video_Ad_Viewed = "CoinsPage_Video_Ad_Viewed";//奖励视频广告请求成功并打开的次数，弹窗成功展示
	public const string CoinsPage_Video_Ad_Clicked = "CoinsPage_Video_Ad_Clicked";//	领取奖励视频的按钮的点击次数
	public const string CoinsPage_Video_Ad_Finished = "CoinsPage_Video_Ad_Finished";//	播放完视频领取成功的次数，奖励视频的播放广告播放回调

	//主页滑滑盒子
	public const string MainPage_MinerSpeedUp_Clicked = "MainPage_MinerSpeedUp_Clicked";//	矿工加速按钮点击次数
	/// <summary>
	/// Truck speed-up pairs with the miner speed-up above it as the two boosts listed under the
	/// slide box group.
	/// </summary>
	public const string MainPage_TruckSpeedUp_Clicked = "MainPage_TruckSpeedUp_Clicked";//搬运加速按钮点击次数
	public const string MainPage_SlydeDialog_Viewed = "MainPage_SlydeDialog_Viewed";//	滑滑盒子弹出次数
	public const string MainPage_SlydeButton_Clicked = "MainPage_SlydeButton_Clicked";//	在弹窗上进行滑动的次数
	public const string MainPage_SlydeReward_Show = "MainPage_SlydeReward_Show";//猜奖励面板显示的次数
	public const string MainPage_SlydeAddChance_Clicked = "MainPage_SlydeAddChance_Clicked";//	加机会按钮点击次数
	public const string MainPage_SlydeUseCash_Clicked = "MainPage_SlydeUseCash_Clicked";//使用现金下注按钮的点击次数
	/// <summary>
	/// The slide box video events reuse the same four-step Chance, Viewed, Clicked, Finished naming
	/// as the coins page.
	/// </summary>
	public const string MainPage_SlydeVideo_Ad_Chance = "MainPage_SlydeVideo_Ad_Chance";//看视频加次数功能的入口展示机会
	public const string MainPage_SlydeVideo_Ad_Viewed = "MainPage_SlydeVideo_Ad_Viewed";//看视频奖励弹窗的展示次数
	public const string MainPage_SlydeVideo_Ad_Clicked = "MainPage_SlydeVideo_Ad_Clicked";//领取看视频的奖励的次数
	public const string MainPage_SlydeVideo_Ad_Finished = "MainPage_SlydeVideo_Ad_Finished";//播放完视频领取成功的次数，奖励视频的播放广告播放回调
}
