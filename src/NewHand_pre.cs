using UnityEngine;

/// <summary>The novice hand that points at the strip after the player has left it still a while.</summary>
public class NewHand_pre : ViewBase
{
    public float StartTimeGo;
    public bool CanStart;
    public GameObject Main;
    private float m_StartTime = 5f;

    void Update()
    {
        if (CanStart)
        {
            StartTimeGo += Time.deltaTime;
            if (StartTimeGo >= m_StartTime)
            {
                CanStart = false;
                Main.SetActive(true);
            }
        }
    }
}
