/// <summary>Index of a tip prefab in AlertManager.Tips_OftenUse.</summary>
public enum EM_TipsStyle
{
}
