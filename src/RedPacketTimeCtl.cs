using UnityEngine;

/// <summary>
/// Counts the red packet as shown once its reward is taken, so the main panel keeps it hidden
/// until the next run's end clears the mark.
/// </summary>
public class RedPacketTimeCtl : MonoBehaviour
{
    public static RedPacketTimeCtl Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowTime()
    {
        MaininterfacePanel.Instance.isHasShowRedPacketBtn = true;
        MaininterfacePanel.Instance.StopCoroutine("FloatGiftAnim");
        MaininterfacePanel.Instance.goRedPacketBtn.SetActive(false);
    }
}
