/*
 * Passes the joker to the nested controller for visuals and sets the button tooltip from the joker
 * and its stored data.
 */
using UnityEngine;

public class JokerControllerStatsContainer : MonoBehaviour {
    public static bool isHovering = false;
    public JokerController jokerController;
    public MButton button; 

    public void Bind(IJoker joker, IDataStoreJokerStoredData jokerData) {
        jokerController.Bind(joker);
        button.SetTooltip(JokerControllerHandContainer.GetTooltipText(joker, jokerData));
    }
}
