/// <summary>The slot scene's reel and reward root; the bonus views hang under it.</summary>
public class SlotsAndRewardMgr : ViewBase
{
}
