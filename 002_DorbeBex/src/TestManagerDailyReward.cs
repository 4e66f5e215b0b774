using UnityEngine;
using DorbeBex;

public class TestManagerDailyReward : MonoBehaviour
{
    private string lastResult = string.Empty;

    void OnGUI()
    {
        RRDailyReward dailyReward = DorbeBexs.GetInstance().DailyReward;

        if (GUI.Button(new Rect(0, 0, 200, 100), "Consume Reward"))
        {
            int dayIndex;
            RRDailyReward.eConsumeResult result = dailyReward.ConsumeReward(out dayIndex);
            lastResult = "Last Consume: " + result + " (day " + dayIndex + ")";
            RRDebugLog.Log("Daily reward " + lastResult);
        }

        GUI.Label(new Rect(Screen.width - 200, 0, 200, 150), "Has Initial Date: " + dailyReward.HasInitialDate() + "\nReward Available: " + dailyReward.IsRewardAvailable() + "\n" + lastResult);

        if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 150, 200, 150), "Back"))
        {
            Application.LoadLevel("MainTestScene");
        }
    }
}
