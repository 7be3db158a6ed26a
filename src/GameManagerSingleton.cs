/*
 * Unity component that owns one GameManager. It refreshes that manager's hands at start and
 * whenever the data store or hand upgrades change, and ticks it every frame.
 */
using UnityEngine;

public class GameManagerSingleton : MonoBehaviour {
    private static GameManagerSingleton instance;
    private readonly GameManager gameManager = new GameManager();

    private void Awake() {
        instance = this;
    }

    private void Start() {
        gameManager.UpdateHands(GlobalDataStore.ds);

        GlobalDataStore.OnDataStoreChanged += () => {
            gameManager.UpdateHands(GlobalDataStore.ds);
        };

        HandsManager.Get().OnUpgradesChanged += () => {
            gameManager.UpdateHands(GlobalDataStore.ds);
        };
    }

    private void Update() {
        gameManager.Tick(GlobalDataStore.ds);
    }

    private void OnDestroy() {
        gameManager.SetDestroyed();
    }

    /// <summary>
    /// Reads the instance set in Awake, so a call made before any Awake has run throws a null
    /// reference.
    /// </summary>
    public static GameManager GetGameManager() {
        return instance.gameManager;
    }
}
