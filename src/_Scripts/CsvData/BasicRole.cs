namespace _Scripts.CsvData
{
	/// <summary>
	/// 角色ID CSV
	/// </summary>
	public class BasicRole
	{
		/// <summary>
		/// 角色ID
		/// </summary>
		public int id;
		/// <summary>
		/// 资源路径
		/// </summary>
		public string resource;
		/// <summary>
		/// Read from the third CSV column, between resource and unlockType. The field order here
		/// must match the column indices used in loadBasicRole.
		/// </summary>
		public int modelType;
		/// <summary>
		/// Unlock方式(1:金币2:钻石),钻石价格
		/// </summary>
		public int[] unlockType;
		/// <summary>
		/// UnLock解锁需要的通关关卡
		/// </summary>
		public int levelUnlock;
		/// <summary>
		/// VideoUnlock需要解锁的视频次数
		/// </summary>
		public int videoUnlock;
		/// <summary>
		/// UnlockUnlockbychest,距离(类型chest,编识)
		/// </summary>
		public int chestUnlock;
		/// <summary>
		/// 庆祝动作，并发频率为50%%
		/// </summary>
		public int[] cheerAct;
		/// <summary>
		/// 投篮动作类型&权重:动作待定义特殊传球时，所有待配置类型权重总和100，注:当类型为3及4时，使用斜45度、直传球动画并加上位移
		/// </summary>
		public int[] dunkAct;
		/// <summary>
		/// 站立模式:1.正常站立2.跑步摇摆
		/// </summary>
		public int standAct;
		/// <summary>
		/// 颜色组's皮肤搭配需要
		/// </summary>
		public int colorGroup;
		/// <summary>
		/// Value's每个皮肤需要
		/// </summary>
		public int[] colorValue;
	}
}
