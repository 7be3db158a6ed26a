using TMPro;
using UnityEngine;

public class GameTimer : MonoBehaviour
{
    public TMP_Text timerText;
    
    // Update is called once per frame
    void Update()
    {
        var elapsedTime = GlobalDataStore.ds.totalElapsedGameTime;
        timerText.text = TimeFormatter.FormatTimeAsColonSeparated(elapsedTime);
    }
}
