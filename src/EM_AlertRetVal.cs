/// <summary>What an alert returns to its caller when it closes.</summary>
public enum EM_AlertRetVal
{
    forgo,
}
