/// <summary>A listener of the event bus (EventManager).</summary>
public interface EventHandler
{
    void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2);
}
