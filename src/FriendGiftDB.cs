/// <summary>Facebook friends' gifts and invitations.</summary>
public class FriendGiftDB
{
    public bool V_IsFBFriendInvited { get; private set; }

    public void F_InitData()
    {
        V_IsFBFriendInvited = false;
    }
}
