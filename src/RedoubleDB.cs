/// <summary>The double-up game; it keeps no data until a game is played.</summary>
public class RedoubleDB
{
    public void F_InitData()
    {
    }
}
