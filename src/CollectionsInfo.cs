/// <summary>
/// One behaviour record serialized into the report's collections JSON. BehaviorReport always sends
/// ct as 0, and pi as the base-26 birthday followed by the stored identifier.
/// </summary>
public class CollectionsInfo
{
   /// <summary>
   /// 数据流水号
   /// </summary>
   public int no;
   /// <summary>
   /// 游戏会话 ID
   /// </summary>
   public string si;
   
   /// <summary>
   /// 行为类型   0:结束 1:开始
   /// </summary>
   public int bt;
   /// <summary> 
   /// 行为发生时间
   /// </summary>
   public long ot;
   public int ct;
   /// <summary>
   /// 设备 ID
   /// </summary>
   public string di;
   /// <summary>
   /// 生日+玩家标识
   /// </summary>
   public string pi;
}
