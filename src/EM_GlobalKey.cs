/// <summary>Key of a global value kept by DBManager.</summary>
public enum EM_GlobalKey
{
}
