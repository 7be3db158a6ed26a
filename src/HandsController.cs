/*
 * Lays out the data store's hands on a grid of pre-placed hand controllers. Bind activates and
 * binds one controller per hand, hides the rest, then scales and positions the active ones in
 * centred rows and columns inside a fixed world-unit area. Bind runs at Start and again whenever
 * upgrades, the data store or the shop status change, and Update ticks the matching controllers
 * every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandsController : MonoBehaviour
{
    public List<CardHandController> handControllers = new();

    public float gridWidthWorldUnits = 75;
    public float gridHeightWorldUnits = 60;
    public float handWidthWorldUnits = 25;
    public float handHeightWorldUnits = 9f;

    public void Bind()
    {
        // Hands beyond the number of controllers are not shown; controllers beyond the number of
        // hands are deactivated.
        int handCount = Mathf.Min(GlobalDataStore.ds.hands.Count, handControllers.Count);
        for (int i = 0; i < handControllers.Count; i++)
        {
            if (i >= handCount)
            {
                handControllers[i].gameObject.SetActive(false);
                continue;
            }

            DataStoreHand dataStoreHand = GlobalDataStore.ds.hands[i];
            handControllers[i].gameObject.SetActive(true);
            handControllers[i].Bind(dataStoreHand);
        }

        // The column count grows with the hand count: 1–3 hands use one column, 4–10 use two, more
        // use three; zero hands still gives one column, so nothing divides by zero. For example, 5
        // hands give 2 columns and CeilToInt(5 / 2) = 3 rows.
        int handColumns = handCount <= 3 ? 1 : handCount <= 10 ? 2 : 3;
        int handRows = Mathf.CeilToInt((float)handCount / handColumns);

        // The scale fits one hand to a column's width: with the defaults and 2 columns, 75 / 2 /
        // 25 = 1.5, so each row is 9 * 1.5 = 13.5 units tall.
        float sizeScale = gridWidthWorldUnits / handColumns / handWidthWorldUnits;
        float colWidth = gridWidthWorldUnits / Mathf.Max(1, handColumns);
        float rowHeight = handHeightWorldUnits * sizeScale;

        for (int handIndex = 0; handIndex < handCount; handIndex++)
        {
            Transform handTransform = handControllers[handIndex].transform;
            handTransform.localScale = Vector3.one * sizeScale;

            int row = handIndex / handColumns;
            int col = handIndex % handColumns;

            // Last row is partially empty if there's not enough handControllers
            int itemsInThisRow = row < handRows - 1 ? handColumns : handCount - (handRows - 1) * handColumns;

            // X position controls by column, aligned at middle
            float xPos = -(itemsInThisRow * colWidth) * 0.5f + colWidth * 0.5f + col * colWidth;

            // Y position controls by rows, aligned at middle
            float yPos = handRows * rowHeight * 0.5f - rowHeight * 0.5f - row * rowHeight;

            // Z position controls by depth, moves towards back full, towards front empty.
            float zPos = Mathf.Lerp(1, -1, (sizeScale - 1f) / 2);

            // Example: with 5 hands in 2 columns of 37.5 units, the fifth hand is alone in row 2,
            // so xPos = -18.75 + 18.75 + 0 = 0, centring it, and yPos = 20.25 - 6.75 - 27 = -13.5.
            // Z is 1 at scale 1, 0.5 at scale 1.5 and -1 at scale 3.
            handTransform.localPosition = new Vector3(xPos, yPos, zPos);
        }
    }

    private void Update()
    {
        // Iterates over the hands, not the controllers, so only controllers with a matching hand
        // tick.
        for (int i = 0; i < GlobalDataStore.ds.hands.Count; i++)
        {
            if (i < handControllers.Count) {
                handControllers[i].Tick();
            }
        }
    }

    private void Start()
    {
        Bind();
        HandsManager.Get().OnUpgradesChanged += Bind;
        GlobalDataStore.OnDataStoreChanged += Bind;
        JokerShopManager.Get().OnShopStatusChanged += Bind;
    }

    private void OnDestroy()
    {
        // Removes the same three handlers so the singleton and static events stop calling Bind on
        // a destroyed object.
        HandsManager.Get().OnUpgradesChanged -= Bind;
        GlobalDataStore.OnDataStoreChanged -= Bind;
        JokerShopManager.Get().OnShopStatusChanged -= Bind;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Draws the grid bounds in the editor so the layout area can be sized visually.
        Gizmos.DrawWireCube(transform.position, new Vector3(gridWidthWorldUnits, gridHeightWorldUnits, 0f));
    }
}
