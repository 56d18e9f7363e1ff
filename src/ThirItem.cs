public class ThirItem {

  public string Name;
  public string IconSprite;
  public string PropsSprite; // 這個留著只是為了顯示在 UI
  public string[] PartSprite;
  public ColorRes[] ColorPath;
  public string LumpPath;
  public string PosePath;
  public string Composition;
  public string Composition1; // for LegStyleModel
  public bool SingleColor; // 只對 HairModel 跟 EyeModel 有效，如果是 true 的話 ColorPath 有且只有一個 ""
  public EUnlockType UnlockType;
  public int UnlockValue;
    
}
