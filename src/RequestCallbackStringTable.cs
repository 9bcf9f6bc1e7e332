namespace NetManager
{
    /// <summary>Receives the text of a server reply.</summary>
    public delegate void RequestCallbackStringTable(string xml);
}
