/// <summary>The reward table; DBManager only makes it.</summary>
public class RewardInfoConfig
{
}
