/// <summary>The games' rule texts by id, from Resources/RuleInfo, in the strings' format.</summary>
public class RuleInfoConfig : StringInfoConfig
{
    public new void F_LoadConfig()
    {
        F_LoadFile("RuleInfo");
    }
}
