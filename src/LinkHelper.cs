/*
 * Static helpers that each pass one fixed URL constant to Application.OpenURL, which hands it to
 * the platform to open. The component holds no state, so the methods work without an instance.
 */
using UnityEngine;

public class LinkHelper : MonoBehaviour
{
    private static readonly string WISHLIST_LINK = "https://store.example/app/0000000/";
    private static readonly string DISCORD_LINK = "https://chat.example/invite";
    private static readonly string YOUTUBE_LINK = "https://video.example/@game-channel";

    public static void OpenWishlistPage()
    {
        Application.OpenURL(WISHLIST_LINK);
    }
    public static void OpenDiscordLink()
    {
        Application.OpenURL(DISCORD_LINK);
    }
    public static void OpenYoutubeLink()
    {
        Application.OpenURL(YOUTUBE_LINK);
    }
}
