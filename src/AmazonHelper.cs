using UnityEngine;

/// <summary>Held by ControlManager for its store and sign-in SDK; nothing in the game calls it yet.</summary>
public class AmazonHelper : MonoBehaviour
{
}
